// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad is always ready and is watched to the end.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad shown and watched to the end");
            showOptions.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

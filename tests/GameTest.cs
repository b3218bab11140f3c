using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new launch of the player with no prefs; the log is what the game and plug-ins wrote.
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();
    protected GameObject prefabs;

    protected GameTest()
    {
        UnityHost.Quit();
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        Console.SetOut(log);
    }

    public void Dispose() => UnityHost.Quit();

    protected static GameManager Game => GameManager.SharedGameManager;
    protected static int Coins => GameEconomyManager.SharedGameEconomyManager.GetCurrentCoinBalance();
    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    protected static void Run(float seconds) => UnityHost.Run(seconds);

    // Starts from the loader scene and a new game, then loads the named scene, ready to be built.
    protected void Load(string scene)
    {
        LoaderScene.Start();
        Game.StartNewGame();
        SceneManager.LoadScene(scene);
        prefabs = Node("Prefabs", null, false);
    }

    protected static GameObject Node(string name, GameObject parent, bool active = true)
    {
        GameObject node = new GameObject(name, typeof(RectTransform));
        node.SetActive(active);
        if (parent != null)
            node.transform.SetParent(parent.transform, false);
        return node;
    }

    protected static T Add<T>(string name, GameObject parent, bool active = true) where T : Component => Node(name, parent, active).AddComponent<T>();

    // The controller is added and its fields set while root is inactive; then root is activated.
    protected static T Build<T>(GameObject root, object fields, bool active = true) where T : MonoBehaviour
    {
        T controller = root.AddComponent<T>();
        UnityHost.SetFields(controller, fields);
        root.SetActive(active);
        return controller;
    }

    // The text a player sees: the shown Text of that name under the object, or null when hidden.
    protected static string Shown(Component under, string name) => under.GetComponentsInChildren<Text>().FirstOrDefault(text => text.name == name)?.text;

    protected GameObject TopBarPrefab()
    {
        GameObject bar = Node("Top Bar", prefabs, false);
        GameObject cash = Node("Cash Panel", bar, false), coins = Node("Coins Panel", bar, false), quit = Node("Quit Panel", bar, false);
        return Build<GamePlayTopBarPanelController>(bar, new
        {
            availableCashPanel = cash, availableCashText = Add<Text>("Cash", cash),
            availableCoinsPanel = coins, availableCoinsText = Add<Text>("Coins", coins), quitButtonPanel = quit,
        }).gameObject;
    }

    protected static GamePlayTopBarPanelController TopBar(Component canvas) => canvas.GetComponentsInChildren<GamePlayTopBarPanelController>().Single();
}

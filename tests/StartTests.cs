/*
 * Launches through the loader scene and checks that Main Menu follows the loading delay with
 * managers, notifications, music and a banner ready, and that the free coins are granted only
 * once.
 */
using UnityEngine;
using UnityEngine.iOS;
using UnityEngine.SceneManagement;

public class StartTests : GameTest
{
    [Fact]
    public void LoaderSceneReachesMainMenuWithMusicBannerAndTheInitialCoinsGivenOnce()
    {
        SceneManager.LoadScene("GameLoader");
        LoaderScene.Build();
        // Still loading at 1.5 s, and on Main Menu by 2.5 s.
        Run(1.5f);
        Assert.Equal("GameLoader", Scene);
        Run(1f);
        Assert.Equal("Main Menu", Scene);
        Assert.Equal(LoaderScene.InitialFreeCoins, Coins);
        Assert.Equal(5, Game.GetParticipantCount());
        Assert.NotNull(GameStorePurchasingManager.SharedGameStorePurchasingManager);
        Assert.Equal(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound, NotificationServices.enabledNotificationTypes);
        Assert.True(SoundManager.SharedSoundManager.isMusicPlaying);
        Assert.Contains("Banner YOUR_ADMOB_BANNER_UNIT_ID loaded", log.ToString());

        GameEconomyManager.SharedGameEconomyManager.RemoveCoins(20);
        // The relaunch keeps prefs, so the balance stays 20 below the grant and is not refilled.
        UnityHost.Quit();
        LoaderScene.Start();
        Assert.Equal(LoaderScene.InitialFreeCoins - 20, Coins);
    }
}

/*
 * Drives the borrow-money, settings, alert and coin-store screens through their button handlers
 * and checks what their Text objects show, the game's cash and coin balance, and the scene that
 * loads next. BorrowScreens and Settings build each screen by hand under an inactive root, so the
 * controllers receive their references before they wake. The borrow tests share the amount field:
 * BorrowScreens sets it, and the tests read and tap it after Borrow opens that screen. Scenes are
 * read only after Run, which gives a load started by a tap time to finish.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScreenTests : GameTest
{
    /// <summary>
    /// Set by BorrowScreens so tests can tap the amount screen's buttons and read its texts once
    /// Borrow has opened it.
    /// </summary>
    BorrowMoneyAmountDecisionCanvasController amount;

    /// <summary>
    /// Alert template with four texts whose names Shown looks up; it stays inactive under the
    /// prefab holder and is only copied by the code under test.
    /// </summary>
    GameObject AlertPrefab()
    {
        GameObject alert = Node("Alert", prefabs, false);
        return Build<AlertCanvasController>(alert, new
        {
            titleText = Add<Text>("Title", alert), messageText = Add<Text>("Message", alert),
            okButtonText = Add<Text>("OK", alert), cancelButtonText = Add<Text>("Cancel", alert),
        }).gameObject;
    }

    /// <summary>
    /// Loads Borrow Money Decision, then builds the amount canvas inactive, with its alert,
    /// coin-store and top-bar prefabs and 10 cash per coin, and the decision canvas that points at
    /// it; the short Run lets the new controllers update before the tests read them.
    /// </summary>
    BorrowMoneyDecisionCanvasController BorrowScreens()
    {
        Load("Borrow Money Decision");
        GameObject amountCanvas = Node("Amount", null, false), coinStore = Node("Coin Store", prefabs, false);
        // Each borrow option has a cash text and a coins text; the asserted pairs $500/50 and
        // $1,000/100 follow from cashPerCoin 10, and the field names are spelled as the controller
        // declares them.
        amount = Build<BorrowMoneyAmountDecisionCanvasController>(amountCanvas, new
        {
            alertCanvasPrefab = AlertPrefab(), gamePlayTopBarPanelPrefab = TopBarPrefab(), cashPerCoin = 10,
            coinStoreCanvasPrefab = Build<CoinStoreCanvasController>(coinStore, new { gamePlayTopBarPanelPrefab = TopBarPrefab() }).gameObject,
            borrowigAmountOneButtonCashText = Add<Text>("One", amountCanvas), borrowigAmountOneButtonCoinsText = Add<Text>("One Coins", amountCanvas),
            borrowigAmountTwoButtonCashText = Add<Text>("Two", amountCanvas), borrowigAmountTwoButtonCoinsText = Add<Text>("Two Coins", amountCanvas),
            borrowigAmountThreeButtonCashText = Add<Text>("Three", amountCanvas), borrowigAmountThreeButtonCoinsText = Add<Text>("Three Coins", amountCanvas),
        }, false);
        GameObject decision = Node("Decision", null, false);
        // The decision controller is handed the amount root's Canvas component, not its
        // GameObject, so the Canvas is added here.
        BorrowMoneyDecisionCanvasController controller = Build<BorrowMoneyDecisionCanvasController>(decision, new { gamePlayTopBarPanelPrefab = TopBarPrefab(), borrowMoneyAmountDecisionCanvas = amountCanvas.AddComponent<Canvas>() });
        Run(0.02f);
        return controller;
    }

    [Fact]
    public void EachScreensTopBarShowsTheCountsItAsksForAndTheCoinsFollowTheBalance()
    {
        BorrowMoneyDecisionCanvasController decision = BorrowScreens();
        // The decision screen's bar shows cash only: the coins text is hidden (null) and no active
        // Quit Panel is found among its children.
        Assert.Equal(("$1,000", null, false), (Shown(decision, "Cash"), Shown(decision, "Coins"), TopBar(decision).GetComponentsInChildren<Transform>().Any(t => t.name == "Quit Panel")));
        decision.BorrowButtonTapped();
        // The amount screen's bar shows both counts; 50 is the starting coin balance.
        Assert.Equal(("$1,000", "50"), (Shown(amount, "Cash"), Shown(amount, "Coins")));
        // Nothing refreshes the bar after the coins are added, so its text must follow balance
        // changes by itself: 50 + 25 = 75.
        GameEconomyManager.SharedGameEconomyManager.AddCoins(25);
        Assert.Equal("75", Shown(amount, "Coins"));
    }

    [Fact]
    public void ResigningRecordsTheGameOverAndLoadsGameOver()
    {
        BorrowMoneyDecisionCanvasController decision = BorrowScreens();
        // One progress update before resigning makes the recorded best score 1.
        Game.UpdateGameProgress();
        decision.ResignButtonTapped();
        Assert.Equal(1, Game.GetBestScore());
        Run(0.02f);
        Assert.Equal("Game Over", Scene);
    }

    [Fact]
    public void BorrowingTakesTheCoinsAndLendsTheCashOrAsksToBuyCoins()
    {
        BorrowMoneyDecisionCanvasController decision = BorrowScreens();
        // Cash is driven down so the first option shrinks to $155, and at 10 cash per coin its
        // 15.5 coins show as 16.
        Game.BorrowCash(-1055);
        decision.BorrowButtonTapped();
        Assert.Equal(new[] { "$155", "(16 Coins)", "$500", "(50 Coins)", "$1,000", "(100 Coins)" },
            new[] { "One", "One Coins", "Two", "Two Coins", "Three", "Three Coins" }.Select(name => Shown(amount, name)));
        // Option three costs 100 coins but only 50 are held, so an alert offers the store instead
        // of lending.
        amount.BorrowAmountThreeButtonTapped();
        AlertCanvasController alert = Find<AlertCanvasController>();
        // The cancel button reads Buy here, and the store opens only after it is tapped, so cancel
        // is the buying path.
        Assert.Equal(("Coin Store", "You don't have enough coins, Buy Coins?", "Buy"), (Shown(alert, "Title"), Shown(alert, "Message"), Shown(alert, "Cancel")));
        Assert.Null(Find<CoinStoreCanvasController>());
        alert.CancelButtonTapped();
        Assert.Equal("50", Shown(Find<CoinStoreCanvasController>(), "Coins"));
        Run(0.02f);
        Assert.Null(Find<AlertCanvasController>());
        // Option one is affordable: 50 - 16 = 34 coins remain, cash becomes 105, and the game
        // moves on to Select Participant.
        amount.BorrowAmountOneButtonTapped();
        Assert.Equal((34, 105), (Coins, Game.availableCash));
        Run(0.02f);
        Assert.Equal("Select Participant", Scene);
    }

    [Fact]
    public void ClosingTheAmountScreenHidesIt()
    {
        BorrowScreens().BorrowButtonTapped();
        amount.CloseButtonTapped();
        Run(0.02f);
        // Closing deactivates the amount canvas and leaves the scene as it was.
        Assert.False(amount.gameObject.activeSelf);
        Assert.Equal("Borrow Money Decision", Scene);
    }

    /// <summary>
    /// Loads Main Menu and builds the settings canvas inactive; the Remove Ads text sits on its own
    /// button so that button's interactable flag can be checked.
    /// </summary>
    SettingsCanvasController Settings()
    {
        Load("Main Menu");
        GameObject settings = Node("Settings", null, false);
        Text removeAds = Add<Text>("Remove Ads", Add<Button>("Remove Ads Button", settings).gameObject);
        return Build<SettingsCanvasController>(settings, new
        {
            toggleSoundsButtonText = Add<Text>("Sounds", settings), toggleMusicButtonText = Add<Text>("Music", settings),
            toggleNotificatonsButtonText = Add<Text>("Notifications", settings), removeAdsButtonText = removeAds,
            restoreInAppPurchasesButton = Add<Button>("Restore", settings),
        }, false);
    }

    [Fact]
    public void SettingsToggleTheFlagsAndOpenThePages()
    {
        SettingsCanvasController settings = Settings();
        // Set before ShowCanvas, which writes the flags into the three texts.
        Game.isSoundOff = true;
        settings.ShowCanvas();
        Assert.Equal(("OFF", "ON", "ON"), (Shown(settings, "Sounds"), Shown(settings, "Music"), Shown(settings, "Notifications")));
        settings.ToggleSoundsButtonTapped();
        settings.ToggleMusicButtonTapped();
        settings.ToggleNotificatonsButtonTapped();
        Assert.Equal(("ON", "OFF", "OFF"), (Shown(settings, "Sounds"), Shown(settings, "Music"), Shown(settings, "Notifications")));
        // Turning music off also stops the music that was playing.
        Assert.Equal((false, true, true, false), (Game.isSoundOff, Game.isMusicOff, Game.isNotificationOff, SoundManager.SharedSoundManager.isMusicPlaying));
        // Restore is disabled; on this player the store reports restores as unsupported.
        Assert.False(settings.GetComponentsInChildren<Button>().Single(button => button.name == "Restore").interactable);
        // The store declines this purchase, so the button stays usable for another try.
        settings.RemoveAdsButtonTapped(LoaderScene.NoAdsProductId);
        Assert.Contains("Purchase of no_ads failed: PaymentDeclined", log.ToString());
        Assert.True(settings.GetComponentsInChildren<Button>().Single(button => button.name == "Remove Ads Button").interactable);
        settings.MoreGamesButtonTapped();
        settings.MusicCreditButtonTapped();
        // Both pages open in the order tapped, and each open is logged.
        Assert.Matches("Opening https://play.google.com/store/apps/developer.*\n.*Opening https://soundcloud.com/", log.ToString());
        settings.CloseButtonTapped();
        Run(0.02f);
        Assert.False(settings.gameObject.activeSelf);
    }

    [Fact]
    public void AlertShowsItsTextsAndRaisesItsEventsAsItCloses()
    {
        Load("Main Menu");
        AlertCanvasController alert = UnityEngine.Object.Instantiate(AlertPrefab()).GetComponent<AlertCanvasController>();
        List<string> raised = new List<string>();
        // The events are static, so both handlers are removed before the asserts to keep them from
        // reaching later tests.
        AlertCanvasController.OnAlertCancelSelectedDelegate onCancel = () => raised.Add("Cancel");
        AlertCanvasController.OnAlertOkSelectedDelegate onOk = () => raised.Add("OK");
        AlertCanvasController.OnAlertCancelSelected += onCancel;
        AlertCanvasController.OnAlertOkSelected += onOk;
        alert.ShowCanvas("Title", "Message", "Yes", "No");
        // ShowCanvas puts its four strings into the title, message, OK and cancel texts in that
        // order.
        Assert.Equal(new[] { "Title", "Message", "Yes", "No" }, new[] { "Title", "Message", "OK", "Cancel" }.Select(name => Shown(alert, name)));
        alert.OkButtonTapped();
        Run(0.02f);
        Assert.False(alert.gameObject.activeSelf);
        alert.ShowCanvas("Title", "Message", "Yes", "No");
        // Showing the canvas again after it closed checks that it can be reused; raised must read
        // OK, then Cancel.
        alert.CancelButtonTapped();
        AlertCanvasController.OnAlertCancelSelected -= onCancel;
        AlertCanvasController.OnAlertOkSelected -= onOk;
        Assert.Equal(new[] { "OK", "Cancel" }, raised);
    }

    /// <summary>
    /// Calls the purchasing manager as the store would on a completed purchase, with a bare product
    /// carrying the given id.
    /// </summary>
    static void CompletePurchase(string productId) => GameStorePurchasingManager.SharedGameStorePurchasingManager.ProcessPurchase(
        new UnityEngine.Purchasing.PurchaseEventArgs(new UnityEngine.Purchasing.Product(new UnityEngine.Purchasing.ProductDefinition(productId, default))));

    [Fact]
    public void CoinStorePurchaseIsDeclinedButACompletedOneAddsTheCoinsItsBarShows()
    {
        BorrowScreens().BorrowButtonTapped();
        amount.BorrowAmountThreeButtonTapped();
        Find<AlertCanvasController>().CancelButtonTapped();
        CoinStoreCanvasController coinStore = Find<CoinStoreCanvasController>();
        // Tapping Buy only starts a purchase, which the store declines, so the balance stays at
        // 50.
        coinStore.BuyButtonTapped("coins_500");
        Assert.Equal((50, "50"), (Coins, Shown(coinStore, "Coins")));
        CompletePurchase("coins_500");
        // Completion adds 500 coins, and the store's bar shows 550 at once.
        Assert.Equal((550, "550"), (Coins, Shown(coinStore, "Coins")));
        coinStore.CloseButtonTapped();
        Run(0.02f);
        Assert.Null(Find<CoinStoreCanvasController>());
    }

    [Fact]
    public void CompletedNoAdsPurchaseRemovesTheBannerForGood()
    {
        SettingsCanvasController settings = Settings();
        settings.ShowCanvas();
        CompletePurchase(LoaderScene.NoAdsProductId);
        Assert.True(Game.HasPurchasedNoAdsProduct());
        // Completing no_ads destroys the banner at once and disables the Remove Ads button.
        Assert.Contains("Banner YOUR_ADMOB_BANNER_UNIT_ID destroyed", log.ToString());
        Assert.Equal("Ads Removed", Shown(settings, "Remove Ads"));
        Assert.False(settings.GetComponentsInChildren<Button>().Single(button => button.name == "Remove Ads Button").interactable);
        // Quit ends this launch without clearing prefs, and the log is emptied so only the next
        // launch is checked; no banner appears there because the purchase was kept.
        UnityHost.Quit();
        log.GetStringBuilder().Clear();
        LoaderScene.Start();
        Assert.DoesNotContain("Banner", log.ToString());
    }
}

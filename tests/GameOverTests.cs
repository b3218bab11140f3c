/*
 * Checks the Game Over screen and the Free Gift wheel from start to finish. Each test rebuilds the
 * scene through Screen: it loads the scene, lets a setup delegate shape the game state,
 * hand-builds both canvases and their controllers, then runs one frame. The tests then call the
 * controllers' button methods and advance host time with Run, reading texts through the shared
 * helpers Shown and Coins. Scheduled notifications are kept in a static list that nothing here
 * clears, so tests count against a baseline taken before they act.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.iOS;
using UnityEngine.UI;

public class GameOverTests : GameTest
{
    readonly int[] prizes = { 10, 20, 30, 40, 50, 60, 70, 80 };
    const string Luck = " Better luck next time Mr President.";
    GameOverCanvasController over;
    FreeGiftCanvasController gift;
    SpinningWheelController wheel;
    Button giftButton, earnButton;
    Image badge;

    // The Game Over scene: its canvas and the inactive Free Gift canvas with the wheel.
    void Screen(Action setup = null)
    {
        // Setup runs after the scene load but before any controller exists, so the state it leaves
        // (moves, a game over, a stored pref) is what the screen reads on its first frame.
        Load("Game Over");
        setup?.Invoke();
        GameObject root = Node("Game Over Canvas", null, false), best = Node("Best Panel", root), earn = Node("Earn Panel", root);
        GameObject giftRoot = Node("Free Gift Canvas", null, false), won = Node("Won Box", Node("Won Panel", giftRoot));
        // Eight sectors make each one 45 degrees wide, which the claim test uses to map the final
        // angle to a prize.
        wheel = Build<SpinningWheelController>(Node("Wheel", giftRoot), new { numberOfSectors = 8 });
        Text giftText = Add<Text>("Free Gift", root);
        giftText.text = "Free Gift";
        over = Build<GameOverCanvasController>(root, new
        {
            mainPanel = Node("Main Panel", root), gamePlayTopBarPanelPrefab = TopBarPrefab(), currentScoreValueText = Add<Text>("Weeks", root),
            newHighScoreAlertImage = badge = Add<Image>("New Best", root), bestScoreValueText = Add<Text>("Best", best),
            gameOverReasonText = Add<Text>("Reason", root), freeGiftText = giftText, freeGiftButton = giftButton = Add<Button>("Free Gift Button", root),
            earnCoinsText = Add<Text>("Earn Coins", earn), earnCoinsButton = earnButton = Add<Button>("Earn Coins Button", earn),
            coinsToBeGiveForWatchingAdvertisement = 20, freeGiftCanvas = giftRoot.AddComponent<Canvas>(),
        });
        gift = Build<FreeGiftCanvasController>(giftRoot, new
        {
            mainPanel = Node("Main Panel", giftRoot), gamePlayTopBarPanelPrefab = TopBarPrefab(), spinningWheelController = wheel,
            spinningWheelRotationSpeed = 300f, spinningWheelRotationDuration = 2f, numberOfCoinsWonText = Add<Text>("Won", won),
            claimGiftButton = Add<Button>("Claim", giftRoot), closeButtonText = Add<Text>("Close", Node("Close Button", giftRoot)),
            gameOverCanvasController = over, spinningWheelSectionFreeGiftCoins = prizes,
        }, false);
        // Run(0.02f) is exactly one frame: the loop stops at now + 0.01, so a single 0.02 step
        // passes it.
        Run(0.02f);
    }

    /// <summary>
    /// The list behind this count keeps growing across tests, so tests compare it with a count
    /// taken earlier rather than with zero.
    /// </summary>
    static int Notes => NotificationServices.scheduledLocalNotifications.Length;

    [Fact]
    public void GameOverShowsReasonWeeksNewBestTopBarAndFreeGiftEarnsAdCoinsAndGoesToMainMenu()
    {
        Screen(() => { for (int i = 0; i < 3; i++) Game.UpdateGameProgress(); Game.GameOver(); });
        // Three moves, then GameOver with no failed event or overthrow, give the resign reason;
        // with a fresh best, Best is expected null while the New Best badge is active.
        Assert.Equal(("You resigned." + Luck, "3 Weeks", null, true), (Shown(over, "Reason"), Shown(over, "Weeks"), Shown(over, "Best"), badge.gameObject.activeInHierarchy));
        Assert.Equal(("$1,000", "50", "Free Gift", true), (Shown(over, "Cash"), Shown(over, "Coins"), Shown(over, "Free Gift"), giftButton.enabled));
        // the ad plug-in reports a skipped ad: nothing is earned
        typeof(GameOverCanvasController).GetMethod("HandleAdvertisementShowResult", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(over, new object[] { ShowResult.Skipped });
        Assert.Equal((50, ""), (Coins, Shown(over, "Earn Coins")));
        over.EarnCoinsButtonTapped();
        // Starting from 50 coins, the 20 from coinsToBeGiveForWatchingAdvertisement give 70, and
        // the button is disabled after the one reward.
        Assert.Equal(("20 coins earned", 70, "70", false), (Shown(over, "Earn Coins"), Coins, Shown(over, "Coins"), earnButton.enabled));
        over.MainMenuButtonTapped();
        // Straight after the tap the scene is unchanged; the switch to Main Menu only shows after
        // one more frame.
        Assert.Equal("Game Over", Scene);
        Run(0.02f);
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void ReasonIsTheFailedEventBeforeAnOverthrowThenTheOverthrowThenAllJailedAndAnUnbeatenBestIsShown()
    {
        // Sets the Priest to -1, the last step of a sentence, runs a sentence update, then sets
        // him to 20; the test expects this to count as the Priest overthrowing the player.
        void Overthrow()
        {
            ParticipantProgressValuePair priest = Game.GetParticipant("Priest").participantProgressValuePair;
            priest.currentValue = -1;
            Game.UpdateJaillSentences();
            priest.currentValue = 20;
        }
        Screen(() =>
        {
            UnityHost.SetFields(Game, new { participantEvents = new[] { new ParticipantEvent { participantName = "Banker", eventFailedDescription = "The banks failed.", eventConditions = new EventCondition[0] } } });
            Game.GetNewParticipantEvents();
            Overthrow();
            Game.UpdateGameProgress();
            Game.GameOver();
        });
        // A failed Banker event takes priority over the overthrow that also happened, so its
        // failed description is the reason.
        Assert.Equal("The banks failed." + Luck, Shown(over, "Reason"));
        Screen(() => { Overthrow(); Game.GameOver(); });
        // The first game in this test reached 1 week, so this 0-week game shows the best as 1
        // Weeks and hides the New Best badge.
        Assert.Equal(("Priest has overthrown you." + Luck, "1 Weeks", false), (Shown(over, "Reason"), Shown(over, "Best"), badge.gameObject.activeInHierarchy));
        // There is no GameOver call here; having every participant at -1 is enough to give the
        // all-jailed reason.
        Screen(() => { foreach (string name in LoaderScene.ParticipantNames) Game.GetParticipant(name).participantProgressValuePair.currentValue = -1; });
        Assert.Equal("All the participants are in the jail." + Luck, Shown(over, "Reason"));
    }

    [Fact]
    public void ClaimedFreeGiftSpinsTheWheelGivesItsSectorCoinsAndSchedulesTheNextGiftInFiveHours()
    {
        Screen();
        int notes = Notes;
        over.FreeGiftButtonTapped();
        Assert.Equal(("Close", null), (Shown(gift, "Close"), Shown(gift, "Won")));
        gift.ClaimGiftButtonTapped();
        Assert.Null(Shown(gift, "Close"));
        // The spin is set to last 2 seconds; Run(3f) is 150 frames (the loop ends at 2.99 s),
        // which leaves a margin for the wheel to stop.
        Run(3f);
        float z = wheel.transform.eulerAngles.z;
        // Each of the 8 sectors covers 45 degrees, so an angle of 100 gives index 2 and a prize of
        // 30.
        int won = prizes[(int)(z / 45)];
        Assert.NotEqual(0f, z);
        Assert.Equal((won.ToString("N0"), 50 + won, (50 + won).ToString("N0"), "Continue"), (Shown(gift, "Won"), Coins, Shown(gift, "Coins"), Shown(gift, "Close")));
        // A few seconds pass between the claim and this check, so the countdown reads 4:59:5x
        // rather than 5:00:00.
        Assert.StartsWith("Next Free Gift in 4:59:5", Shown(over, "Free Gift"));
        Assert.False(giftButton.enabled);
        LocalNotification note = NotificationServices.scheduledLocalNotifications.Skip(notes).Single();
        Assert.Equal(("Free Gift", "Your Free Gift is ready!"), (note.alertAction, note.alertBody));
        // The fire date follows the real clock and is five hours ahead, within 5 seconds either
        // way.
        Assert.InRange((note.fireDate - DateTime.Now.AddHours(5)).TotalSeconds, -5, 5);
        gift.CloseButtonTapped();
        Run(0.02f);
        Assert.False(gift.gameObject.activeSelf);
    }

    [Fact]
    public void WheelStoppedAt359DegreesGivesTheLastSectorAndSchedulesNothingWithNotificationsOff()
    {
        Screen();
        Game.isNotificationOff = true;
        int notes = Notes;
        // a wheel that stops while no one listens raises nothing
        Build<SpinningWheelController>(Node("Unheard Wheel", null, false), new { numberOfSectors = 8 }).StartRotation(0, 1);
        Run(0.04f);
        over.FreeGiftButtonTapped();
        // 359 / 45 = 7.97, so the index is 7, the last sector, worth 80; coins become 50 + 80 =
        // 130, and with notifications off the count stays at the baseline.
        wheel.transform.eulerAngles = new Vector3(0, 0, 359f);
        wheel.StartRotation(0, 1);
        Run(0.02f);
        Assert.Equal(("80", 130, notes), (Shown(gift, "Won"), Coins, Notes));
    }

    [Fact]
    public void StoredNextGiftTimeCountsDownWithTheButtonDisabledThenShowsFreeGiftEnabledOncePassed()
    {
        // The next gift time is stored as DateTime ticks one second ahead, through ZPlayerPrefs,
        // under the key the screen reads.
        Screen(() => ZPlayerPrefs.SetString("NextFreeGiftGivenTimeStampTicksKey", DateTime.Now.AddSeconds(1).Ticks.ToString()));
        // Less than a second remains, so the countdown shows 0:00:00 while the button stays
        // disabled.
        Assert.Equal(("Next Free Gift in 0:00:00", false), (Shown(over, "Free Gift"), giftButton.enabled));
        // The countdown runs on the real clock, not host time, so the test sleeps 1.1 s of wall
        // time before the frame that refreshes the text.
        Thread.Sleep(1100);
        Run(0.02f);
        Assert.Equal(("Free Gift", true), (Shown(over, "Free Gift"), giftButton.enabled));
    }
}

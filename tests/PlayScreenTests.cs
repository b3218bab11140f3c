/*
 * Builds the Select Participant and Participant Results screens by hand, sets participants'
 * progress, moods, events and jail terms through GameManager, and checks the buttons, sprites,
 * marks, rewards, sounds and scene changes that follow over simulated time. Select and Results
 * create the controllers and keep the alert, Continue button and result panels in fields that the
 * tests read afterwards. The helpers report what is visible by object and sprite names, so the
 * sprites made by S carry short names that the assertions compare. The times passed to Run are set
 * against the 0.5 s delays and durations given in Results.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayScreenTests : GameTest
{
    /// <summary>
    /// Participant order for the buttons and for Results(Names); the asserted button list runs
    /// General, Banker, Priest, Journalist, Worker.
    /// </summary>
    static readonly string[] Names = LoaderScene.ParticipantNames;
    /// <summary>
    /// Reward compares the text color with these to label a reward green or red.
    /// </summary>
    static readonly Color Green = new Color(0, 1, 0), Red = new Color(1, 0, 0);
    GameObject alert;
    Button cont;
    ParticipantResultPanelController[] panels;

    static Sprite S(string name) => new Sprite { name = name };
    static SoundManager Sound => SoundManager.SharedSoundManager;

    /// <summary>
    /// Each value is written to currentValue in turn; with two values a result panel starts from
    /// the first and animates to the second, as General's 14 marks growing to 17.
    /// </summary>
    static void Set(string name, params int[] values)
    {
        foreach (int value in values)
            Game.GetParticipant(name).participantProgressValuePair.currentValue = value;
    }

    /// <summary>
    /// Gives the sprite name of the first active image with that name, "blank" when it has no
    /// sprite, or null when there is no such active image.
    /// </summary>
    static string Seen(Component under, string name) => under.GetComponentsInChildren<Image>().Where(i => i.name == name).Select(i => i.sprite?.name ?? "blank").FirstOrDefault();
    static string[] Visible(Component under) => under.GetComponentsInChildren<Transform>().Select(t => t.name).ToArray();
    /// <summary>
    /// One character per enabled mark, because every mark sprite here has a one-letter name;
    /// "nnnnnn" means six marks with the normal sprite.
    /// </summary>
    static string Marks(Component panel) => string.Concat(panel.GetComponentsInChildren<Image>().Where(i => i.name == "Mark" && i.enabled).Select(i => i.sprite.name));

    static string Reward(Component panel)
    {
        Text text = panel.GetComponentsInChildren<Text>().FirstOrDefault(t => t.name == "Result");
        // Null while the result text is inactive; otherwise the text plus its color, as in "+60
        // green".
        return text == null ? null : text.text + (text.color.Equals(Red) ? " red" : text.color.Equals(Green) ? " green" : " ?");
    }

    /// <summary>
    /// Builds an inactive event alert and one panel per participant, each with a button, an event
    /// image and a disabled image that holds the jail countdown, then activates the select canvas
    /// with them.
    /// </summary>
    SelectParticipantCanvasController Select()
    {
        GameObject root = Node("Select Participant", null, false);
        alert = Node("Event Alert", null, false);
        Build<ParticipantEventAlertCanvasController>(alert, new { headerText = Add<Text>("Header", alert), eventImage = Add<Image>("Picture", alert) }, false);
        var buttons = Names.Select(name =>
        {
            GameObject panel = Node(name, root);
            Button button = Add<Button>("Button", panel);
            button.gameObject.AddComponent<Image>();
            Image disabled = Add<Image>("Disabled", panel), countdown = Add<Image>("Countdown Panel", disabled.gameObject);
            return Build<ParticipantButtonPanelController>(panel, new
            {
                participantName = name, participantButton = button, participantNameText = Add<Text>("Name", panel), eventImage = Add<Image>("Event", panel),
                disabledImage = disabled, jailCountdownPanelImage = countdown, jailedCountdownText = Add<Text>("Countdown", countdown.gameObject),
            });
        }).ToArray();
        return Build<SelectParticipantCanvasController>(root, new
        {
            mainPanel = root, gamePlayTopBarPanelPrefab = TopBarPrefab(), participantButtonPanelControllers = buttons, participantDisabledImage = S("disabled"),
            jailBarsImage = S("bars"), participantEventAlertCanvas = alert.AddComponent<Canvas>(),
        });
    }

    /// <summary>
    /// Each panel gets 20 mark images, a hidden result text and the mood sprites; the 0.5 s delay,
    /// animation and pause values set how long the timed assertions must run, and calling it with
    /// no names builds no panels.
    /// </summary>
    ParticipantResultsCanvasController Results(params string[] names)
    {
        GameObject root = Node("Participant Results", null, false);
        panels = names.Select(name =>
        {
            GameObject panel = Node(name, root);
            return Build<ParticipantResultPanelController>(panel, new
            {
                participantName = name, eventImage = Add<Image>("Event", panel), participantImage = Add<Image>("Picture", panel), jailBarsImage = Add<Image>("Jail", panel),
                participantNameText = Add<Text>("Name", panel), participantResultText = Add<Text>("Result", panel, false), participantResultTextPositiveColor = Green,
                participantResultTextNegativeColor = Red, participantResultTextAnimationDuration = 0.5f, participantResultTextAnimationFinishPauseDuration = 0.5f,
                progressImages = Enumerable.Range(0, 20).Select(i => Add<Image>("Mark", panel)).ToArray(),
                normalMoodProgressImageMinimumSprite = S("m"), normalMoodProgressImageNormalSprite = S("n"), normalMoodProgressImageMaximumSprite = S("x"),
                angryMoodProgressImageNormalSprite = S("a"), angryMoodProgressImageMaximumSprite = S("A"),
            });
        }).ToArray();
        return Build<ParticipantResultsCanvasController>(root, new
        {
            mainPanel = root, gamePlayTopBarPanelPrefab = TopBarPrefab(), continueButton = cont = Add<Button>("Continue", root),
            participantOneResultPanelControllers = panels, participantOneResultPanelAnimationDelay = 0.5f,
        });
    }

    [Fact]
    public void SelectParticipantAlertsTheFirstNewEventShowsEachButtonAndOpensNormalDecision()
    {
        Load("Select Participant");
        // Priest's answer sends him to jail, and updating the sentences starts the term shown as
        // countdown 3.
        Game.AnswerJudgementMinimumDecisionQuestion("Priest", true);
        Game.UpdateJaillSentences();
        foreach (string name in new[] { "Worker", "Banker", "General" })
        {
            Game.currentParticipantName = name;
            // Banker gets the only No answer and ends up with the Bank Run event asserted below.
            Game.AnswerCurrentParticipantCurrentNormalQuestion(name != "Banker");
            Game.UpdateGameProgress();
        }
        var canvas = Select();
        // The first new event is alerted, with the Bank Run header and picture and its sound in
        // place of the music.
        Run(0.02f);
        Assert.Equal(("Bank Run", "Bank Run Alert"), (Shown(alert.transform, "Header"), Seen(alert.transform, "Picture")));
        Assert.False(Sound.isMusicPlaying);
        Assert.Equal("Bank Run", Sound.soundSource.clip.name);
        Assert.Equal(("$650", null), (Shown(TopBar(canvas), "Cash"), Shown(TopBar(canvas), "Coins")));
        Assert.Contains("Quit Panel", Visible(TopBar(canvas)));
        // For each button: name, button sprite, event background, disabled or jail-bars sprite,
        // countdown; General is disabled and Priest is jailed for 3.
        Assert.Equal(new[] { "General:General,,disabled,", "Banker:Banker,Bank Run Background,,", "Priest:Priest,,bars,3", "Journalist:Journalist,Scandal Background,,", "Worker:Worker,,," },
            canvas.GetComponentsInChildren<ParticipantButtonPanelController>().Select(b => $"{Shown(b, "Name")}:{Seen(b, "Button")},{Seen(b, "Event")},{Seen(b, "Disabled")},{Shown(b, "Countdown")}"));
        // The music resumes within a second while the alert stays up; the alert is gone by three
        // seconds.
        Run(1f);
        Assert.True(Sound.isMusicPlaying);
        Assert.NotNull(Shown(alert.transform, "Header"));
        Run(2f);
        Assert.Null(Shown(alert.transform, "Header"));
        // Taps on Priest (3) and General (1) change neither the scene nor the current participant;
        // buttons count from 1, so Worker is 5.
        canvas.ParticipantButtonTapped(3);
        canvas.ParticipantButtonTapped(1);
        Run(0.1f);
        Assert.Equal(("Select Participant", "General"), (Scene, Game.currentParticipantName));
        canvas.ParticipantButtonTapped(5);
        // The tap has started the change, but the scene switches only after Run.
        Assert.Equal("Select Participant", Scene);
        Run(0.02f);
        Assert.Equal(("Normal Decision", "Worker"), (Scene, Game.currentParticipantName));

        // Second round: four participants answered, Worker's next question read once, then the
        // scene and its canvas rebuilt.
        Game.StartNewGame();
        foreach (string name in Names.Take(4))
            Game.AnswerJudgementMinimumDecisionQuestion(name, true);
        Game.currentParticipantName = "Worker";
        string heard = Game.GetCurrentParticipantNextNormalQuestion();
        SceneManager.LoadScene("Select Participant");
        prefabs = Node("Prefabs", null, false);
        canvas = Select();
        Run(0.02f);
        canvas.ParticipantButtonTapped(5);
        Run(0.02f);
        Assert.Equal(("Normal Decision", "Worker"), (Scene, Game.currentParticipantName));
        // Opening Worker again gives a different next question from the one read before.
        Assert.NotEqual(heard, Game.GetCurrentParticipantNextNormalQuestion());
    }

    [Fact]
    public void QuitOnSelectParticipantAndOnResultsLoadsMainMenu()
    {
        Load("Select Participant");
        var select = Select();
        Run(0.02f);
        // The top bar's Quit button loads Main Menu from both screens.
        TopBar(select).QuitButtonTapped();
        Run(0.02f);
        Assert.Equal("Main Menu", Scene);
        // The scene is switched directly, with a new prefab holder, because Load would start a new
        // game.
        SceneManager.LoadScene("Participant Results");
        prefabs = Node("Prefabs", null, false);
        var results = Results();
        Run(0.02f);
        TopBar(results).QuitButtonTapped();
        Run(0.02f);
        Assert.Equal("Main Menu", Scene);
    }

    [Fact]
    public void ParticipantResultsAnimateProgressShowRewardsThenContinueToGameProgress()
    {
        Load("Participant Results");
        // General goes 14 to 17 and Banker 6 to 4, Priest is jailed, and Journalist and Worker are
        // left at 10.
        Set("General", 14, 17);
        Set("Banker", 6, 4);
        Game.AnswerJudgementMinimumDecisionQuestion("Priest", true);
        Set("Journalist", 10);
        Set("Worker", 10);
        var canvas = Results(Names);
        Run(0.02f);
        // The first frame draws the starting values: 14 and 6 normal marks, and none for the
        // jailed Priest.
        Assert.Equal((new string('n', 14), "nnnnnn", ""), (Marks(panels[0]), Marks(panels[1]), Marks(panels[2])));
        Assert.Equal(("General", "General", null), (Shown(panels[0], "Name"), Seen(panels[0], "Picture"), Reward(panels[0])));
        Assert.DoesNotContain("Jail", Visible(panels[0]));
        Assert.DoesNotContain("Event", Visible(panels[0]));
        Assert.Contains("Jail", Visible(panels[2]));
        // The jailed panel shows its reward and jail bars at once, without waiting for the
        // animation.
        Assert.Equal("-100 red", Reward(panels[2]));
        Assert.Equal("$900", Shown(TopBar(canvas), "Cash"));
        // By 3.4 s General has gained three maximum marks and its +60; a second later Banker has
        // dropped to four minimum marks with -40, and each reward hides as the next one starts.
        Run(3.4f);
        Assert.Equal((new string('n', 14) + "xxx", "+60 green", null), (Marks(panels[0]), Reward(panels[0]), Reward(panels[1])));
        Assert.Equal("Positive Points", Sound.soundSource.clip.name);
        Run(1f);
        Assert.Equal(("mmmm", "-40 red", null), (Marks(panels[1]), Reward(panels[1]), Reward(panels[0])));
        Assert.Equal("Negative Points", Sound.soundSource.clip.name);
        // Continue stays disabled until every panel has finished.
        Assert.False(cont.interactable);
        Run(1.6f);
        Assert.True(cont.interactable);
        Assert.Equal("$820", Shown(TopBar(canvas), "Cash"));
        canvas.ContinueButtonTapped();
        Run(0.02f);
        Assert.Equal("Game Progress", Scene);
    }

    [Fact]
    public void ResultPanelsUseTheEventAndBadMoodSprites()
    {
        Load("Participant Results");
        // The event gives Banker a background and its own mark sprites, starting at 6.
        Game.GetParticipant("Banker").StartEvent(new ParticipantEvent { startingResultValue = 6, participantBackgroundImage = S("bg"), nomalImage = S("e"), warningImage = S("w") });
        Set("Banker", 4);
        // Setting -1 and updating sentences puts Priest in a bad mood, so his marks use the angry
        // sprites.
        Set("Priest", -1);
        Game.UpdateJaillSentences();
        Set("Priest", 13, 16);
        var canvas = Results("Banker", "Priest");
        Run(0.02f);
        Assert.Equal(("bg", "eeeeee", new string('a', 13)), (Seen(panels[0], "Event"), Marks(panels[0]), Marks(panels[1])));
        // After the animations, Banker's four marks use the event's warning sprite and Priest's 16
        // the angry maximum sprite.
        Run(8.5f);
        Assert.Equal(("wwww", new string('A', 16)), (Marks(panels[0]), Marks(panels[1])));
        Assert.Equal("$640", Shown(TopBar(canvas), "Cash"));
    }

    /// <summary>
    /// An event or a bad mood ends the game at either progress; a good mood leads to the judgement
    /// warning at both 0 and 20.
    /// </summary>
    [Theory]
    [InlineData("event", 0, "Game Over")]
    [InlineData("bad", 20, "Game Over")]
    [InlineData("good", 0, "Judgement Decision Warning Canvas")]
    [InlineData("good", 20, "Judgement Decision Warning Canvas")]
    public void ContinueEndsTheGameOrCallsForJudgement(string mood, int progress, string scene)
    {
        Load("Participant Results");
        // Two progress updates make the best score 2 when the game ends; otherwise it stays 0.
        Game.UpdateGameProgress();
        Game.UpdateGameProgress();
        if (mood == "event")
            Game.GetParticipant("Priest").StartEvent(new ParticipantEvent());
        if (mood == "bad")
        {
            Set("Priest", -1);
            Game.UpdateJaillSentences();
        }
        Set("Priest", progress);
        var canvas = Results();
        // With no panels, 1.1 s is enough for Continue to become usable.
        Run(1.1f);
        Assert.True(cont.interactable);
        canvas.ContinueButtonTapped();
        Run(0.02f);
        Assert.Equal((scene, scene == "Game Over" ? 2 : 0), (Scene, Game.GetBestScore()));
    }
}

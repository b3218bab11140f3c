/*
 * Exercises the game rules directly on Game and its Participant objects: question order and
 * columns, cash costs, judgement and jail, weekly rewards, events and their conditions, best
 * scores, settings and sounds. Small helpers build events and conditions and swap them onto Game
 * through UnityHost.SetFields. Other helpers read the question CSV resources directly, to compare
 * what the game serves against the files. Tests of persistence call UnityHost.Quit and then
 * LoaderScene.Start again, so only what was saved to prefs carries into the second launch.
 */
using UnityEngine;
using UnityEngine.UI;
using static ArithmeticComparisonOperators;

public class GameRulesTests : GameTest
{
    static readonly string[] Names = LoaderScene.ParticipantNames;
    static Participant P(string name) => Game.GetParticipant(name);
    static int Progress(string name) => P(name).participantProgressValuePair.currentValue;
    static List<ParticipantEvent> New() => Game.GetNewParticipantEvents();
    /// <summary>
    /// SetFields overwrites Game's participantEvents, so only the events passed here can start.
    /// </summary>
    static void Events(params ParticipantEvent[] events) => UnityHost.SetFields(Game, new { participantEvents = events });
    /// <summary>
    /// Every event built here sets its participant to 5 on start and ends when progress reaches 8;
    /// any decides whether it may start while another event is running.
    /// </summary>
    static ParticipantEvent Ev(string name, bool any, params EventCondition[] conditions) =>
        new ParticipantEvent { participantName = name, canActivateIfAnEventAlreadyExists = any, startingResultValue = 5, endingingResultValue = 8, eventConditions = conditions };
    static EventCondition If(string name, ArithmeticComparisonOperators op, int value, bool good = true) =>
        new EventCondition { participantName = name, comparisonOperator = op, participantCurrentResult = value, onIsOnGoodMood = good };
    /// <summary>
    /// Keys each row of a participant's question CSV by its first column, the question; the columns
    /// after it are yes and no values, two per participant in Names order.
    /// </summary>
    static Dictionary<string, string[]> Rows(string name) =>
        Resources.Load<TextAsset>("Data/" + name.ToLower() + "_normal_question_database").text.Split('\n').Select(l => l.Split(',')).ToDictionary(c => c[0]);
    static AdviceValuePair Advice(string name) => Game.GetAdviceValuesForCurrentNormalQuestion(name);
    static string Ask(string name) { Game.currentParticipantName = name; return Game.GetCurrentParticipantNextNormalQuestion(); }
    /// <summary>
    /// Returns the participant's progress after reacting to a yes answer worth yes.
    /// </summary>
    static int React(Participant p, int yes) { p.ReactToNormalQuestionAnswer(new AdviceValuePair { yesValue = yes }, true); return p.participantProgressValuePair.currentValue; }
    static void Times(int n, Action action) { while (n-- > 0) action(); }
    static void Moves(int n) => Times(n, Game.UpdateGameProgress);
    /// <summary>
    /// Jails the participant, then runs four sentence updates, which releases them in a bad mood.
    /// </summary>
    static void Bad(string name) { P(name).ReactToJudgementDecisionQuestionAnswer(true, 0, 3); Times(4, P(name).UpdateJaillSentence); }
    static bool Music => SoundManager.SharedSoundManager.isMusicPlaying;
    /// <summary>
    /// A fresh launch followed by a new game, the starting point for most rule tests.
    /// </summary>
    static void Start() { LoaderScene.Start(); Game.StartNewGame(); }

    [Fact]
    public void NewGameShufflesQuestionsAndResetsCashParticipantsAndEventTimers()
    {
        LoaderScene.Start();
        ParticipantEvent e = Ev("Banker", false);
        e.lastDeactivatedOnMoveCount = 7;
        Events(e);
        P("Banker").StartEvent(e);
        Bad("Worker");
        Moves(2);
        Game.StartNewGame();
        // StartNewGame must reset cash to 1000, moves to 0, the current participant, and each
        // event's last-deactivation move (7 here) back to 0.
        Assert.Equal((1000, 0, (string)null, 0), (Game.availableCash, Game.gameProgress, Game.currentParticipantName, e.lastDeactivatedOnMoveCount));
        Assert.All(Names, n => Assert.Equal((10, true, (ParticipantEvent)null), (Progress(n), P(n).isOnGoodMood, P(n).participantEvent)));
        // Three asks per participant cover each whole file; the order must differ from the file's
        // while holding the same questions, so a shuffle happened and nothing was lost.
        string[] asked = Names.SelectMany(n => new[] { Ask(n), Ask(n), Ask(n) }).ToArray(), file = Names.SelectMany(n => Rows(n).Keys).ToArray();
        Assert.NotEqual(file, asked);
        Assert.Equal(file.Order(), asked.Order());
    }

    [Fact]
    public void HearingGivesTheNextQuestionInTurnWithEveryonesReactions()
    {
        Load("Select Participant");
        List<string> asked = new List<string>();
        for (int i = 0; i < 4; i++)
        {
            string[] row = Rows("Banker")[Ask("Banker")];
            asked.Add(row[0]);
            Assert.Equal(row.Skip(1), Names.SelectMany(n => new[] { $"{Advice(n).yesValue}", $"{Advice(n).noValue}" }));
        }
        // Four asks over three rows give three distinct questions, and the fourth repeats the
        // first, so the cursor wraps.
        Assert.Equal((3, asked[0]), (asked.Distinct().Count(), asked[3]));
    }

    [Fact]
    public void AnsweringPaysAndMovesEveryoneByTheirReaction()
    {
        Start();
        foreach (bool yes in new[] { true, false })
        {
            Ask("Worker");
            // Expected positions are computed before answering, from each participant's advice for
            // the chosen answer.
            int[] expected = Names.Select(n => Progress(n) + (yes ? Advice(n).yesValue : Advice(n).noValue)).ToArray();
            Game.AnswerCurrentParticipantCurrentNormalQuestion(yes);
            Assert.Equal(expected, Names.Select(Progress));
        }
        // Two answers take cash from 1000 down to 850.
        Assert.Equal(850, Game.availableCash);
    }

    [Fact]
    public void AdviceIsPaidAndThePanelShowsEachSignInItsColour()
    {
        Load("Normal Decision");
        Color plus = new Color(0, 1, 0), zero = new Color(0, 0, 1), minus = new Color(1, 0, 0);
        GameObject root = Node("Advice", null, false);
        Text yes = Add<Text>("Yes", root), no = Add<Text>("No", root);
        Image image = Add<Image>("Image", root);
        ParticipantAdvicePanelController panel = Build<ParticipantAdvicePanelController>(root, new
        {
            participantImage = image, participantNameText = Add<Text>("Name", root), yesAdviceValueText = yes, noAdviceValueText = no,
            plusAdviceColor = plus, zeroAdviceColor = zero, minusAdviceColor = minus,
        });
        // Questions come in turn, so the loop keeps asking until this row comes up.
        while (Ask("General") != "Shall we raise the army's budget?") { }
        Game.AdviceShown();
        // Showing advice costs 50: 1000 - 50 = 950.
        Assert.Equal(950, Game.availableCash);
        panel.SetParticipant(P("General"));
        panel.SetAdviceValues(Advice("General"));
        Assert.Equal(("General", "General", "+3", plus, "-2", minus), (Shown(panel, "Name"), image.sprite.name, yes.text, yes.color, no.text, no.color));
        panel.SetAdviceValues(Advice("Priest"));
        // On this question the Priest's advice is 0 both ways, so both texts use the zero colour.
        Assert.Equal(("0", zero, "0", zero), (yes.text, yes.color, no.text, no.color));
    }

    static void Judge(bool max, string name, string question, int afterNo)
    {
        Start();
        foreach (bool yes in new[] { false, true })
        {
            // Resetting to the bound (0 or 20) makes this participant the one the judgement picks.
            P(name).Reset(max ? 20 : 0);
            Assert.True(max ? Game.DoesParticipantWithJudgementMaximumDecisionExists() : Game.DoesParticipantWithJudgementMinimumDecisionExists());
            Assert.Equal(name, max ? Game.GetParticipantWithJudgementMaximumDecision() : Game.GetParticipantWithJudgementMinimumDecision());
            Assert.Equal(question, max ? Game.GetJudgementMaximumDecisionQuestion(name) : Game.GetJudgementMinimumDecisionQuestion(name));
            (max ? (Action<string, bool>)Game.AnswerJudgementMaximumDecisionQuestion : Game.AnswerJudgementMinimumDecisionQuestion)(name, yes);
            // Yes jails at -4; No moves the participant 5 back toward the middle (0 to 5, 20 to
            // 15). Cash carries over between the two rounds: 950 after No, then 850 after Yes.
            Assert.Equal(yes ? (-4, true, 850) : (afterNo, false, 950), (Progress(name), P(name).isJailed, Game.availableCash));
        }
    }

    [Fact]
    public void JudgementAtMinimumJailsOrRaises() => Judge(false, "Priest", "The Priest preached against you. Shall we jail him?", 5);

    [Fact]
    public void JudgementAtMaximumJailsOrLowers() => Judge(true, "General", "The General grew too powerful. Shall we jail him?", 15);

    [Fact]
    public void WeeklyRewardsAreAddedToTheCash()
    {
        Start();
        P("General").Reset(15);
        P("Banker").Reset(5);
        // The rewards are added to cash: 1000 + 20 - 50 = 970.
        Assert.Equal(new[] { 20, -50, 0, 0, 0 }, Names.Select(Game.UpdateParticipantProgressCashReward));
        Assert.Equal(970, Game.availableCash);
    }

    [Fact]
    public void JailedServeTheirSentenceAndLeaveInABadMood()
    {
        Start();
        Game.AnswerJudgementMinimumDecisionQuestion("Banker", true);
        Game.AnswerJudgementMaximumDecisionQuestion("Worker", true);
        // A sentence counts from -4 up to -1 over three updates, and both participants are listed
        // as jailed each time.
        Times(3, () => { Assert.Equal(new[] { "Banker", "Worker" }, Game.GetJailedParticipants()); Game.UpdateJaillSentences(); });
        Assert.Equal(-1, Progress("Banker"));
        Game.UpdateJaillSentences();
        Assert.Empty(Game.GetJailedParticipants());
        // The fourth update releases the Banker at 6 in a bad mood.
        Assert.Equal((6, false), (Progress("Banker"), P("Banker").isOnGoodMood));
    }

    [Fact]
    public void EventsStartOnTheirConditionsFailAndEnd()
    {
        Start();
        // The event can start only when the General is above 12, and no sooner than after one
        // move.
        ParticipantEvent e = Ev("Banker", false, If("General", GreaterThan, 12));
        e.minimumMovesBeforeEventStart = 1;
        Events(e);
        P("General").Reset(13);
        // The General is at 13, but no move has been made yet.
        Assert.Empty(New());
        Moves(1);
        Assert.Equal(new[] { e }, New());
        // Starting sets the Banker to the event's starting value of 5.
        Assert.Equal((5, e), (Progress("Banker"), P("Banker").participantEvent));
        Assert.Empty(Game.GetFailedParticipantEvents());
        // Adding 3 reaches the ending value of 8, which ends the event; progress is then expected
        // at 10.
        Assert.Equal((10, null), (React(P("Banker"), 3), P("Banker").participantEvent));
        // With no reactivation gap set, the ended event starts again at once.
        Assert.Equal(new[] { e }, New());
        React(P("Banker"), -5);
        // Taking 5 from 5 puts the Banker at 0, which fails the event.
        Assert.Equal(new[] { e }, Game.GetFailedParticipantEvents());
    }

    [Fact]
    public void AnEndedEventWaitsItsReactivationGap()
    {
        Start();
        ParticipantEvent e = Ev("Banker", false);
        e.minimumMovesBeforeReactivation = 2;
        Events(e);
        Moves(3);
        Assert.Equal(new[] { e }, New());
        React(P("Banker"), 3);
        // The event ends during move 3, so 3 is recorded.
        Assert.Equal(3, e.lastDeactivatedOnMoveCount);
        // Moves 3 and 4 fall inside the gap of 2; from move 5 (3 + 2) the event may start again.
        Times(2, () => { Assert.Empty(New()); Moves(1); });
        Assert.Equal(new[] { e }, New());
    }

    [Fact]
    public void GameOverKeepsABeatenBestScore()
    {
        Start();
        Moves(3);
        Game.GameOver();
        // Three moves beat the earlier best, so the best becomes 3.
        Assert.Equal((3, true), (Game.GetBestScore(), Game.GetDidLastGameAchievedBestScore()));
        // Quit saves prefs and destroys every object, so the next LoaderScene.Start is a new
        // launch that must read the best back.
        UnityHost.Quit();
        LoaderScene.Start();
        Assert.Equal(3, Game.GetBestScore());
    }

    [Fact]
    public void CashRunsOutThenIsBorrowedAndWeeksCount()
    {
        Start();
        // Each shown advice costs 50: after 19 there are 50 left, still enough; the 20th leaves 0.
        Times(19, Game.AdviceShown);
        Assert.True(Game.CanPlayerAffordNextNormalQuestion());
        Game.AdviceShown();
        Assert.False(Game.CanPlayerAffordNextNormalQuestion());
        Game.BorrowCash(150);
        // Borrowing from 0 gives 150, which is enough again.
        Assert.Equal((150, true), (Game.availableCash, Game.CanPlayerAffordNextNormalQuestion()));
        Moves(2);
        Assert.Equal(2, Game.gameProgress);
    }

    [Fact]
    public void SettingsFlagsAreKeptAndMusicFollowsItsFlag()
    {
        LoaderScene.Start();
        Game.isSoundOff = Game.isMusicOff = Game.isNotificationOff = true;
        // The music stops as soon as its flag is set.
        Assert.False(Music);
        UnityHost.Quit();
        LoaderScene.Start();
        // All three flags survive a relaunch, and the music stays off.
        Assert.Equal((true, true, true, false), (Game.isSoundOff, Game.isMusicOff, Game.isNotificationOff, Music));
        Game.isMusicOff = false;
        Assert.True(Music);
    }

    [Fact]
    public void SoundsHonourTheFlagAndEventSoundsPauseTheMusic()
    {
        LoaderScene.Start();
        SoundManager sounds = SoundManager.SharedSoundManager;
        Game.PlayButtonSound();
        Assert.Equal(("Button", true), (sounds.soundSource.clip.name, sounds.soundSource.isPlaying));
        Game.isSoundOff = true;
        Game.PlayGameOverSound();
        Assert.Equal("Button", sounds.soundSource.clip.name);
        Game.isSoundOff = false;
        // 44100 samples at 44100 Hz make a one-second clip; playing it pauses the music.
        Game.PlayEventSound(AudioClip.Create("Event", 44100, 1, 44100, false));
        Assert.Equal(("Event", false), (sounds.soundSource.clip.name, Music));
        // At 0.9 s the clip is still playing, so the music stays paused; by 1.1 s it has ended and
        // the music resumes.
        Run(0.9f);
        Assert.False(Music);
        Run(0.2f);
        Assert.True(Music);
    }

    [Fact]
    public void ParticipantReactsByMoodWithinRangeAndCostsByState()
    {
        Start();
        Participant p = P("Priest"), b = P("Banker");
        int Reward(Participant x) => Game.UpdateParticipantProgressCashReward(x.participantName);
        // From 10, Priest +3 gives 13 and +9 is capped at 20; Banker -12 stops at 0, then +5 gives
        // 5, at a cost of 10.
        Assert.Equal((13, 20, 0, 0, -10), (React(p, 3), React(p, 9), React(b, -12), React(b, 5), Reward(b)));
        b.ReactToJudgementDecisionQuestionAnswer(true, 0, 3);
        // Once jailed, the Banker stays at -4 whatever the reaction, and costs 100.
        Assert.Equal((-4, -100), (React(b, 5), Reward(b)));
        Bad("Priest");
        // In a bad mood a +2 reaction lowers progress to 4, at a cost of 40.
        Assert.Equal((4, -40), (React(p, 2), Reward(p)));
        // In a bad mood -30 pushes progress to the cap of 20, the maximum bad mood, at a cost of
        // 400.
        Assert.Equal((20, -400, true), (React(p, -30), Reward(p), p.isOnMaximumBadMood));
        Assert.Equal(new[] { "Priest" }, Game.GetMaximumBadMoodParticipants());
        Assert.Equal((6, true), (React(p, 25), p.isOnGoodMood));
    }

    [Fact]
    public void EventConditionsMoodAndJoiningRulesAndAnUnbeatenBest()
    {
        Start();
        ParticipantEvent lt = Ev("Banker", true, If("General", LessThan, 5)), eq = Ev("Priest", true, If("General", Equal, 7)),
            gt = Ev("Journalist", true, If("General", GreaterThan, 12)), bad = Ev("Worker", false, If("Priest", Equal, 6, false));
        Events(lt, eq, gt, bad);
        // The General's values straddle each bound: 4 starts lt, 5 and 12 start nothing because
        // the comparisons are strict, 7 starts eq, and 13 starts gt; the Priest at 6 in a good
        // mood never meets bad's bad-mood condition.
        foreach (var (value, started) in new[] { (4, lt), (5, null), (7, eq), (12, null), (13, gt) })
        {
            Game.StartNewGame();
            P("General").Reset(value);
            P("Priest").Reset(6);
            Assert.Equal(started == null ? new ParticipantEvent[0] : new[] { started }, New());
        }
        Bad("Priest");
        // The Priest now meets bad's condition, but gt from the last round is still running and
        // bad may not start alongside another event.
        Assert.Empty(New());
        P("Journalist").Reset(10);
        P("Journalist").ReactToJudgementDecisionQuestionAnswer(true, 0, 3);
        Assert.Equal(new[] { bad }, New());
        P("General").Reset(4);
        // lt may start alongside the running bad event because it is allowed to join.
        Assert.Equal(new[] { lt }, New());
        Times(2, () => { Game.StartNewGame(); Moves(2); Game.GameOver(); });
        // The first game sets the best to 2; the second only equals it, so the best is not counted
        // as beaten.
        Assert.Equal((2, false), (Game.GetBestScore(), Game.GetDidLastGameAchievedBestScore()));
        Game.StartNewGame();
        P("General").Reset(13);
        Bad("Priest");
        // Both gt and bad meet their conditions, yet only gt is expected: once gt starts, bad may
        // not join.
        Assert.Equal(new[] { gt }, New());
    }

    [Fact]
    public void QuestionColumnsPerParticipantCursorsWrapShuffleResets()
    {
        QuestionDataBase db = new QuestionDataBase(), other = new QuestionDataBase();
        db.LoadQuestionDataBase(Names.ToList());
        other.LoadQuestionDataBase(Names.ToList());
        string[][] rows = Rows("Priest").Values.ToArray();
        QuestionRecord[] asked = Enumerable.Range(0, 4).Select(_ => db.GetNextNormalQuestion("Priest")).ToArray();
        // Four Priest asks return the file's rows in order, then the first row again.
        Assert.Equal(rows.Select(r => r[0]).Append(rows[0][0]), asked.Select(q => q.question));
        // The columns after the question pair up into yes and no values per participant, in Names
        // order.
        Assert.Equal(Names.Zip(rows[0].Skip(1).Chunk(2), (n, v) => $"{n}{v[0]}{v[1]}"), asked[0].participantReactions.Select(r => $"{r.participantName}{r.valueIfYes}{r.valueIfNo}"));
        // Each participant has its own cursor: the Worker starts at its first row even though the
        // Priest was asked four times.
        Assert.Equal(Rows("Worker").Keys.First(), db.GetNextNormalQuestion("Worker").question);
        // Seeding identically before each shuffle must give both databases the same order.
        Random.InitState(5);
        db.ShuffleNormalQuestions();
        Random.InitState(5);
        other.ShuffleNormalQuestions();
        Assert.Equal(Times3(other), Times3(db));
        string[] Times3(QuestionDataBase q) => new[] { q.GetNextNormalQuestion("Priest").question, q.GetNextNormalQuestion("Priest").question, q.GetNextNormalQuestion("Priest").question };
    }
}

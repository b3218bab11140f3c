/*
 * Builds in code the objects of the loader scene. A hidden "Prefabs" root holds configured
 * GameManager, GameEconomyManager, SoundManager and GameStorePurchasingManager objects, and a
 * GameLoader object is handed those four as its prefabs. Each object gets its values through
 * UnityHost.SetFields, and the loader's object is switched on only after everything is set. Start
 * loads the "GameLoader" scene, calls Build and runs frames until the loader has moved on to "Main
 * Menu".
 */
using UnityEngine;

// Unity's part for the loader scene: the prefabs GameLoader names and the GameLoader object, built
// as Unity loads them (inactive, components added, fields set, then activated).
public static class LoaderScene
{
    /// <summary>
    /// Build turns each name into one participant record, in this order, with a sprite of the same
    /// name; the events and conditions in Build use these same five spellings.
    /// </summary>
    public static readonly string[] ParticipantNames = { "General", "Banker", "Priest", "Journalist", "Worker" };
    public const int InitialFreeCoins = 50;
    public const string NoAdsProductId = "no_ads";
    /// <summary>
    /// Paired by index with the amounts { 100, 500 } given to the store manager in Build.
    /// ProcessPurchase finds an id's index here and credits the amount at that index, so both
    /// arrays must keep the same length and order.
    /// </summary>
    public static readonly string[] CoinsProductIds = { "coins_100", "coins_500" };

    // A prefab is an object under an inactive root, so it never wakes itself.
    public static T Prefab<T>(GameObject prefabs, string name) where T : Component
    {
        // The parent is set before the component is added. The constructor sets wasActive, and
        // AddComponent wakes a MonoBehaviour whenever wasActive is set, so swapping these lines
        // would wake the component while the object is still an active root.
        GameObject prefab = new GameObject(name);
        prefab.transform.SetParent(prefabs.transform);
        return prefab.AddComponent<T>();
    }

    /// <summary>
    /// Every clip is 44100 samples at 44100 Hz, so its length is 44100 / 44100 = 1 second; a
    /// non-looping source playing it stops reporting isPlaying one second after Play.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    /// <summary>
    /// Every event gets the same minimumMovesBeforeReactivation 3, startingResultValue 6 and
    /// endingingResultValue 12. Its four sprites and its clip are named after the event, e.g. "Bank
    /// Run Alert" and "Bank Run".
    /// </summary>
    static ParticipantEvent Event(string participantName, string eventName, string eventDescription, string eventFailedDescription,
        int minimumMovesBeforeEventStart, bool canActivateIfAnEventAlreadyExists, params EventCondition[] eventConditions) => new ParticipantEvent
    {
        participantName = participantName, eventName = eventName, eventDescription = eventDescription, eventFailedDescription = eventFailedDescription,
        alertBackgroundImage = new Sprite { name = eventName + " Alert" }, participantBackgroundImage = new Sprite { name = eventName + " Background" },
        nomalImage = new Sprite { name = eventName + " Normal" }, warningImage = new Sprite { name = eventName + " Warning" }, eventSoundClip = Clip(eventName),
        minimumMovesBeforeEventStart = minimumMovesBeforeEventStart, minimumMovesBeforeReactivation = 3, startingResultValue = 6, endingingResultValue = 12,
        canActivateIfAnEventAlreadyExists = canActivateIfAnEventAlreadyExists, eventConditions = eventConditions,
    };

    /// <summary>
    /// For example, If("Banker", LessThan, 15) stores "Banker", LessThan and 15; Event's params
    /// list takes any number of these.
    /// </summary>
    static EventCondition If(string participantName, ArithmeticComparisonOperators comparisonOperator, int participantCurrentResult) =>
        new EventCondition { participantName = participantName, comparisonOperator = comparisonOperator, participantCurrentResult = participantCurrentResult };

    public static GameLoader Build()
    {
        GameObject prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        GameManager gameManager = Prefab<GameManager>(prefabs, "GameManager");
        UnityHost.SetFields(gameManager, new
        {
            guiAnimSystemPrefab = Prefab<GUIAnimSystem>(prefabs, "GUIAnimSystem").gameObject,
            freeGiftIntervalInMinutes = 300,
            gameMusicClip = Clip("Game Music"),
            buttonSoundClip = Clip("Button"),
            EmergencyMeetingSoundClip = Clip("Emergency Meeting"),
            CalendarPageChangingSoundClip = Clip("Calendar Page"),
            GameOverSoundClip = Clip("Game Over"),
            FreeGiftPanelEntranceSoundClip = Clip("Free Gift Entrance"),
            SpinningWheelSoundClip = Clip("Spinning Wheel"),
            CoinsEarnedSoundClip = Clip("Coins Earned"),
            ParticipantResultsIncreasingSoundClip = Clip("Results Increasing"),
            ParticipantResultsDecreasingSoundClip = Clip("Results Decreasing"),
            ParticipantPositivePointsSoundClip = Clip("Positive Points"),
            ParticipantNegativePointsSoundClip = Clip("Negative Points"),
            participantRecords = ParticipantNames.Select(name => new ParticipantRecord { participantName = name, participantImage = new Sprite { name = name } }).ToArray(),
            _participantInitialProgress = 10,
            cashToBeGivenWhenStartingNewGame = 1000,
            costPerNormalQuestionYesAnswer = 100,
            costPerNormalQuestionNoAnswer = 50,
            costPerAdvice = 50,
            costPerJudgementQuestionYesAnswer = 100,
            costPerJudgementQuestionNoAnswer = 50,
            lenghtOfJailSentence = 3,
            incrementOfProgressForJudgementMinimumNoDecision = 5,
            reductionOfProgressForJudgementMaximumNoDecision = 5,
            _participantUnhappyEndingProgressCount = 5,
            _participantHappyStartingProgressCount = 15,
            costPerJailedParticipant = 100,
            costPerBadMoodParticipantProgressPoint = 10,
            costPerExtremeBadMoodParticipantProgressPoint = 20,
            costPerParticipantUnhappyProgressPoint = 10,
            benifitPerParticipantHappyProgressPoint = 20,
            participantEvents = new[]
            {
                Event("General", "Military Coup", "The army is restless: raise the General's spirits before he marches.", "The army seized power.", 6, false,
                    If("General", ArithmeticComparisonOperators.GreaterThan, 12)),
                Event("Banker", "Bank Run", "The people are taking their savings out of the banks.", "The banks collapsed.", 2, false,
                    If("Banker", ArithmeticComparisonOperators.LessThan, 15)),
                Event("Priest", "Holy Pilgrimage", "The faithful are marching to the capital.", "The pilgrims turned against you.", 4, true,
                    If("Priest", ArithmeticComparisonOperators.GreaterThan, 5), If("Worker", ArithmeticComparisonOperators.GreaterThan, 5)),
                Event("Journalist", "Scandal", "The papers print a scandal about your ministers.", "The scandal brought your government down.", 3, true,
                    If("Journalist", ArithmeticComparisonOperators.LessThan, 12)),
                Event("Worker", "General Strike", "The factories stand still.", "The strike brought the country to a halt.", 5, false,
                    If("Worker", ArithmeticComparisonOperators.LessThan, 8), If("Banker", ArithmeticComparisonOperators.GreaterThan, 12)),
            },
        });

        GameEconomyManager gameEconomyManager = Prefab<GameEconomyManager>(prefabs, "GameEconomyManager");
        UnityHost.SetFields(gameEconomyManager, new { numberOfFreeCoinsGivenInitially = InitialFreeCoins });

        SoundManager soundManager = Prefab<SoundManager>(prefabs, "SoundManager");
        AudioSource musicSource = soundManager.gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        // Both AudioSources sit on one object. Only the music source loops, which keeps its
        // isPlaying true past the 1-second clip length; pitch is bounded between 0.95 and 1.05.
        UnityHost.SetFields(soundManager, new { musicSource, soundSource = soundManager.gameObject.AddComponent<AudioSource>(), lowPitchRange = 0.95f, highPitchRange = 1.05f });

        GameStorePurchasingManager storeManager = Prefab<GameStorePurchasingManager>(prefabs, "GameStorePurchasingManager");
        UnityHost.SetFields(storeManager, new { noAdsProductId = NoAdsProductId, coinsProductIds = CoinsProductIds, coinsProductCoins = new[] { 100, 500 } });

        GameObject loaderObject = new GameObject("GameLoader");
        // The object is off while GameLoader is added and its fields are set, so every prefab
        // field is in place before the object becomes active.
        loaderObject.SetActive(false);
        GameLoader gameLoader = loaderObject.AddComponent<GameLoader>();
        UnityHost.SetFields(gameLoader, new
        {
            gameManagerPrefab = gameManager.gameObject,
            gameEconomyManagerPrefab = gameEconomyManager.gameObject,
            gameStorePurchasingManagerPrefab = storeManager.gameObject,
            soundManagerPrefab = soundManager.gameObject,
            launchScreenDisplayDuration = 2f,
        });
        loaderObject.SetActive(true);
        return gameLoader;
    }

    // Loads the loader scene and runs frames until GameLoader has loaded "Main Menu".
    public static void Start()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameLoader");
        Build();
        // Stops once the active scene is "Main Menu", or after 100 calls of UnityHost.Run(0.1f).
        // Nothing signals the second case, so callers read the scene name themselves, as Program
        // does.
        for (int i = 0; i < 100 && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Main Menu"; i++)
            UnityHost.Run(0.1f);
    }
}

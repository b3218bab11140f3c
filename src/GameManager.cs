/*
 * Acts as the one persistent game controller that keeps the round state, the shared economy values
 * and the player settings across scene loads. Awake builds a participant map and a reusable advice
 * table from the serialized records and loads the question database. After that, screens call
 * StartNewGame, then ask for or answer questions; each answer spends cash and passes the stored
 * yes/no values to every participant. Between moves, the progress counter, jail sentences and
 * event checks are advanced. The same instance also gates every sound on the saved settings and
 * shows or removes the ad banner depending on the stored purchase flag.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using System;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set only by the first instance to run Awake; any later copy destroys itself, so callers can
	/// always read the manager through this property.
	/// </summary>
	public static GameManager SharedGameManager
	{
		get;
		private set;
	} 

	#region Member Variables

	private const string BEST_SCORE_KEY = "BestScoreKey";
	private const string HAS_PURCHASED_NO_ADS_PRODUCT_KEY = "HasPurchasedNoAdsProductKey";
	[SerializeField]private GameObject guiAnimSystemPrefab;
	private bool _isSoundOff;
	private bool _isMusicOff;
	private bool _isNotificationOff;
	private int _availableCash;
	/// <summary>
	/// Free gift interval in minutes; the gift countdown on the game-over screen uses its own fixed
	/// interval instead of this value.
	/// </summary>
	[SerializeField]private int freeGiftIntervalInMinutes;

	[SerializeField]private AudioClip gameMusicClip;
	[SerializeField]private AudioClip buttonSoundClip;
	[SerializeField]private AudioClip EmergencyMeetingSoundClip;
	[SerializeField]private AudioClip CalendarPageChangingSoundClip;
	[SerializeField]private AudioClip GameOverSoundClip;
	[SerializeField]private AudioClip FreeGiftPanelEntranceSoundClip;
	[SerializeField]private AudioClip SpinningWheelSoundClip;
	[SerializeField]private AudioClip CoinsEarnedSoundClip;
	[SerializeField]private AudioClip ParticipantResultsIncreasingSoundClip;
	[SerializeField]private AudioClip ParticipantResultsDecreasingSoundClip;
	[SerializeField]private AudioClip ParticipantPositivePointsSoundClip;
	[SerializeField]private AudioClip ParticipantNegativePointsSoundClip;

	[SerializeField]private ParticipantRecord[] participantRecords;
	[SerializeField]private int _participantInitialProgress;
	[SerializeField]private int cashToBeGivenWhenStartingNewGame;
	[SerializeField]private int costPerNormalQuestionYesAnswer;
	[SerializeField]private int costPerNormalQuestionNoAnswer;
	[SerializeField]private int costPerAdvice;
	[SerializeField]private int costPerJudgementQuestionYesAnswer;
	[SerializeField]private int costPerJudgementQuestionNoAnswer;
	[SerializeField]private int lenghtOfJailSentence;
	[SerializeField]private int incrementOfProgressForJudgementMinimumNoDecision;
	[SerializeField]private int reductionOfProgressForJudgementMaximumNoDecision;
	[SerializeField]private int _participantUnhappyEndingProgressCount;
	[SerializeField]private int _participantHappyStartingProgressCount;
	[SerializeField]private int costPerJailedParticipant;
	[SerializeField]private int costPerBadMoodParticipantProgressPoint;
	[SerializeField]private int costPerExtremeBadMoodParticipantProgressPoint;
	[SerializeField]private int costPerParticipantUnhappyProgressPoint;
	[SerializeField]private int benifitPerParticipantHappyProgressPoint;
	[SerializeField]private ParticipantEvent[] participantEvents;

	private string _currentParticipantName;
	private NormalQuestionRecord currentNormalQuestionRecord;
	private int _gameProgress;
	private bool didLastGameAchievedBestScore;
	private QuestionDataBase questionDataBase;
	/// <summary>
	/// Keyed by participant name; every lookup by name elsewhere throws if the name is not one of
	/// the configured records.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, Participant> participants;
	private BannerView adMoBannerView;
	#endregion

	#region Properties
	public bool isSoundOff
	{
		get
		{
			return _isSoundOff;
		}
		set
		{
			_isSoundOff = value;
			// Each setter writes to PlayerPrefs and saves at once, so the choice survives a
			// restart without a separate save call.
			if (_isSoundOff)
			{
				PlayerPrefs.SetInt("IsSoundOff", 1);
			}
			else
			{
				PlayerPrefs.SetInt("IsSoundOff", 0);
			}
			PlayerPrefs.Save();
		}
	}

	public bool isMusicOff
	{
		get
		{
			return _isMusicOff;
		}
		set
		{
			// The field is assigned before PlayGameMusic is called, because PlayGameMusic checks
			// isMusicOff and would stay silent if it still held the old value.
			_isMusicOff = value;
			if (_isMusicOff)
			{
				PlayerPrefs.SetInt("IsMusicOff", 1);
				if (SoundManager.SharedSoundManager.isMusicPlaying)
				{
					SoundManager.SharedSoundManager.StopMusic();
				}
			}
			else
			{
				PlayerPrefs.SetInt("IsMusicOff", 0);
				PlayGameMusic();
			}
			PlayerPrefs.Save();
		}
	}

	public bool isNotificationOff
	{
		get
		{
			return _isNotificationOff;
		}
		set
		{
			_isNotificationOff = value;
			if (_isNotificationOff)
			{
				PlayerPrefs.SetInt("IsNotificationOff", 1);
			}
			else
			{
				PlayerPrefs.SetInt("IsNotificationOff", 0);
			}
			PlayerPrefs.Save();
		}
	}

	public int availableCash
	{
		get
		{
			return _availableCash;
		}
		private set
		{
			_availableCash = value;
		}
	}

	public int participantInitialProgress
	{
		get
		{
			return _participantInitialProgress;
		}
	}

	public int participantUnhappyEndingProgressCount
	{
		get
		{
			return _participantUnhappyEndingProgressCount;
		}
	}

	public int participantHappyStartingProgressCount
	{
		get
		{
			return _participantHappyStartingProgressCount;
		}
	}

	public string currentParticipantName
	{
		get
		{
			return _currentParticipantName;
		}
		// Any non-null name draws the next question for that participant straight away; setting
		// null only clears the name.
		set
		{
			_currentParticipantName = value;
			if (_currentParticipantName != null)
			{
				SetCurrentNormalQuestionRecord();
			}
		}
	}

	public int gameProgress
	{
		get
		{
			return _gameProgress;
		}
		private set
		{
			_gameProgress = value;
		}
	}
	#endregion
	
	#region MonoBehaviour Methods
	void Awake ()
	{
		// The first instance becomes the shared one and survives scene loads; an instance met
		// later, such as the one in a reloaded scene, is destroyed.
		if (SharedGameManager == null)
		{
			SharedGameManager = this;
			DontDestroyOnLoad (gameObject);

			GameObject guiAnimSystemGameObject = Instantiate (guiAnimSystemPrefab);
			guiAnimSystemGameObject.transform.SetParent (transform);
			GUIAnimSystem.Instance.m_AutoAnimation = false;

			// The fields are assigned directly rather than through the properties, so loading does
			// not save the prefs again or start and stop music. A missing key reads as 0, which
			// means the setting is on.
			_isSoundOff = PlayerPrefs.GetInt ("IsSoundOff") == 1;
			_isMusicOff = PlayerPrefs.GetInt ("IsMusicOff") == 1;
			_isNotificationOff = PlayerPrefs.GetInt ("IsNotificationOff") == 1;

			participants = new System.Collections.Generic.Dictionary<string, Participant> ();
			for (int i = 0; i < participantRecords.Length; i++)
			{
				string participantName = participantRecords [i].participantName;
				Participant p = new Participant (participantName);
				p.participantImage = participantRecords [i].participantImage;
				// Dictionary.Add throws if two records share a name, so participant names must be
				// unique.
				participants.Add (participantName, p);
			}
			currentNormalQuestionRecord = new NormalQuestionRecord ();
			currentNormalQuestionRecord.participantAdviceValuePairs = new System.Collections.Generic.Dictionary<string, AdviceValuePair> ();
			for (int i = 0; i < participantRecords.Length; i++)
			{
				// Every participant gets a slot that starts as null;
				// SetCurrentNormalQuestionRecord later overwrites only the slots it has reactions
				// for.
				currentNormalQuestionRecord.participantAdviceValuePairs.Add (participantRecords [i].participantName, null);
			}

			questionDataBase = new QuestionDataBase ();
			System.Collections.Generic.List<string> participantNames = new System.Collections.Generic.List<string> ();
			for (int i = 0; i < participantRecords.Length; i++)
			{
				participantNames.Add (participantRecords [i].participantName);
			}
			questionDataBase.LoadQuestionDataBase (participantNames);
		}
		else if (this != SharedGameManager)
		{
			Destroy (gameObject);
		}
	}

	void OnEnable ()
	{
		GameStorePurchasingManager.OnNoAdsProductPurchased += OnNoAdsProductPurchased;
	}

	void OnDisable ()
	{
		GameStorePurchasingManager.OnNoAdsProductPurchased -= OnNoAdsProductPurchased;
	}
	#endregion

	#region Custom Methods

	/// <summary>
	/// Resets the round: reshuffles questions, refills cash, clears the current participant, resets
	/// the week counter, sets every participant back to the starting progress, and zeroes each
	/// event's last deactivation move so its reactivation delay counts from week 0.
	/// </summary>
	public void StartNewGame ()
	{
		questionDataBase.ShuffleNormalQuestions ();
		availableCash = cashToBeGivenWhenStartingNewGame;
		currentParticipantName = null;
		gameProgress = 0;
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
			kVP.Value.Reset (participantInitialProgress);

		for (int i = 0; i < participantEvents.Length; i++)
			participantEvents [i].lastDeactivatedOnMoveCount = 0;
	}

	public Participant GetParticipant (string participantName)
	{
		return participants [participantName];
	}

	public int GetParticipantCount ()
	{
		return participants.Count;
	}





	/// <summary>
	/// Copies the question text and, for each participant reaction, a new yes/no value pair into
	/// the shared record. A participant with no reaction in this question keeps whatever pair it
	/// had before.
	/// </summary>
	void SetCurrentNormalQuestionRecord ()
	{
		QuestionRecord questionRecord = questionDataBase.GetNextNormalQuestion (currentParticipantName);
		currentNormalQuestionRecord.question = questionRecord.question;
		System.Collections.Generic.List<ParticipantReaction> participantReactions = questionRecord.participantReactions;
		for (int i = 0; i < participantReactions.Count; i++)
		{
			ParticipantReaction participantReaction = participantReactions [i];
			AdviceValuePair pair = new AdviceValuePair ();
			pair.yesValue = participantReaction.valueIfYes;
			pair.noValue = participantReaction.valueIfNo;
			currentNormalQuestionRecord.participantAdviceValuePairs [participantReaction.participantName] = pair;
		}
	}

	public string GetCurrentParticipantNextNormalQuestion ()
	{
		return currentNormalQuestionRecord.question;
	}

	/// <summary>
	/// Charges the yes or no cost first, then lets every participant, not just the current one,
	/// react using its stored pair for this question.
	/// </summary>
	public void AnswerCurrentParticipantCurrentNormalQuestion (bool isYesAnswered)
	{
		if (isYesAnswered)
		{
			availableCash -= costPerNormalQuestionYesAnswer;
		}
		else
		{
			availableCash -= costPerNormalQuestionNoAnswer;
		}

		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			kVP.Value.ReactToNormalQuestionAnswer (currentNormalQuestionRecord.participantAdviceValuePairs [kVP.Value.participantName], isYesAnswered);
		}
	}

	public void AdviceShown ()
	{
		availableCash -= costPerAdvice;
	}

	public AdviceValuePair GetAdviceValuesForCurrentNormalQuestion (string participantName)
	{
		return currentNormalQuestionRecord.participantAdviceValuePairs [participantName];
	}

	public bool DoesParticipantWithJudgementMinimumDecisionExists ()
	{
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			if (kVP.Value.isOnJudgementMinimumDecision)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Picks one of the flagged participants at random. Call it only after
	/// DoesParticipantWithJudgementMinimumDecisionExists returns true: with no match,
	/// Random.Range(0, 0) gives 0 and indexing the empty list throws.
	/// </summary>
	public string GetParticipantWithJudgementMinimumDecision ()
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string> ();
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			if (kVP.Value.isOnJudgementMinimumDecision)
			{
				list.Add (kVP.Value.participantName);
			}
		}
		return list [UnityEngine.Random.Range (0, list.Count)];
	}

	public string GetJudgementMinimumDecisionQuestion (string participantName)
	{
		return questionDataBase.GetNextJudgmentMinimumQuestion (participantName).question;
	}

	public void AnswerJudgementMinimumDecisionQuestion (string participantName, bool isYesAnswered)
	{
		AnswerJudgementDecisionQuestion (participantName, isYesAnswered, incrementOfProgressForJudgementMinimumNoDecision);
	}

	public bool DoesParticipantWithJudgementMaximumDecisionExists ()
	{
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			if (kVP.Value.isOnJudgementMaximumDecision)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule as the minimum case: with no flagged participant, the empty list is indexed at 0
	/// and throws.
	/// </summary>
	public string GetParticipantWithJudgementMaximumDecision ()
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string> ();
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			if (kVP.Value.isOnJudgementMaximumDecision)
			{
				list.Add (kVP.Value.participantName);
			}
		}
		return list [UnityEngine.Random.Range (0, list.Count)];
	}

	public string GetJudgementMaximumDecisionQuestion (string participantName)
	{
		return questionDataBase.GetNextJudgmentMaximumQuestion (participantName).question;
	}

	public void AnswerJudgementMaximumDecisionQuestion (string participantName, bool isYesAnswered)
	{
		// The configured reduction is negated so the shared handler can always add it. For
		// example, a reduction of 3 is passed as -3.
		AnswerJudgementDecisionQuestion (participantName, isYesAnswered, reductionOfProgressForJudgementMaximumNoDecision * -1);
	}

	/// <summary>
	/// Charges the yes or no judgement cost, then hands the answer, the signed progress adjustment
	/// and the jail length to the named participant.
	/// </summary>
	void AnswerJudgementDecisionQuestion (string participantName, bool isYesAnswered, int progressAdjustmentForJudgementDecision)
	{
		if (isYesAnswered)
		{
			availableCash -= costPerJudgementQuestionYesAnswer;
		}
		else
		{
			availableCash -= costPerJudgementQuestionNoAnswer;
		}
		participants [participantName].ReactToJudgementDecisionQuestionAnswer (isYesAnswered, progressAdjustmentForJudgementDecision, lenghtOfJailSentence);
	}

	/// <summary>
	/// The participant works out the amount from the five rates; it is added to cash as is, so a
	/// negative amount lowers cash.
	/// </summary>
	public int UpdateParticipantProgressCashReward (string participantName)
	{
		int cashReward = participants [participantName].GetParticipantProgressCashReward (benifitPerParticipantHappyProgressPoint, costPerParticipantUnhappyProgressPoint, costPerBadMoodParticipantProgressPoint, costPerExtremeBadMoodParticipantProgressPoint, costPerJailedParticipant);
		availableCash += cashReward;
		return cashReward;
	}

	public System.Collections.Generic.List<string> GetJailedParticipants ()
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string> ();
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			if (kVP.Value.isJailed)
				list.Add (kVP.Value.participantName);
		}
		return list;
	}

	/// <summary>
	/// Only checks that cash is above zero, not that it covers a question's cost. For example, 1
	/// cash passes even if a yes answer costs 5, and cash can then drop below zero.
	/// </summary>
	public bool CanPlayerAffordNextNormalQuestion ()
	{
		if (availableCash > 0)
			return true;

		return false;
	}

	#region Economy Calculations

	public int GetCashToBeGivenWhenStartingNewGame ()
	{
		return cashToBeGivenWhenStartingNewGame;
	}

	public int GetCostPerNormalQuestionYesAnswer ()
	{
		return costPerNormalQuestionYesAnswer;
	}

	public int GetCostPerNormalQuestionNoAnswer ()
	{
		return costPerNormalQuestionNoAnswer;
	}

	public int GetCostPerAdvice ()
	{
		return costPerAdvice;
	}

	public int GetCostPerJudgementQuestionYesAnswer ()
	{
		return costPerJudgementQuestionYesAnswer;
	}

	public int GetCostPerJudgementQuestionNoAnswer ()
	{
		return costPerJudgementQuestionNoAnswer;
	}

	/// <summary>
	/// Adds the amount with no limit or repayment tracking; a negative argument removes cash.
	/// </summary>
	public void BorrowCash (int borrowigAmount)
	{
		availableCash += borrowigAmount;
	}
	#endregion

	public void UpdateGameProgress ()
	{
		gameProgress++;
	}

	public void UpdateJaillSentences ()
	{
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			if (kVP.Value.isJailed)
			{
				kVP.Value.UpdateJaillSentence ();
			}
		}
	}

	public int GetBestScore ()
	{
		return ZPlayerPrefs.GetInt (BEST_SCORE_KEY);
	}

	/// <summary>
	/// Only a strictly higher week count replaces the stored best, so tying the best counts as not
	/// achieved. The flag is read later by the game-over screen.
	/// </summary>
	public void GameOver ()
	{
		if (gameProgress > GetBestScore ())
		{
			ZPlayerPrefs.SetInt (BEST_SCORE_KEY, gameProgress);
			ZPlayerPrefs.Save ();
			didLastGameAchievedBestScore = true;
		}
		else
		{
			didLastGameAchievedBestScore = false;
		}
	}

	public bool GetDidLastGameAchievedBestScore ()
	{
		return didLastGameAchievedBestScore;
	}

	/// <summary>
	/// Returns the events that start on this move and starts them on their participants. Events are
	/// checked in the configured array order, skipping any whose participant is jailed or already
	/// has an event. Once any event exists, whether from before or started earlier in this pass,
	/// only events marked canActivateIfAnEventAlreadyExists may start. An event also needs
	/// gameProgress to be at least its start minimum and at least its last deactivation move plus
	/// its reactivation delay. For example, last deactivated at 8 with a delay of 4 needs week 12
	/// or later.
	/// </summary>
	public System.Collections.Generic.List<ParticipantEvent> GetNewParticipantEvents ()
	{
		System.Collections.Generic.List<ParticipantEvent> list = new System.Collections.Generic.List<ParticipantEvent> ();

		bool doAnyEventsAlreadyExist = false;
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			ParticipantEvent pE = kVP.Value.participantEvent;
			if (pE != null)
			{
				doAnyEventsAlreadyExist = true;
				break;
			}
		}

		foreach (ParticipantEvent pE in participantEvents)
		{
			Participant participant = participants [pE.participantName];
			if (participant.isJailed == false)
			{
				ParticipantEvent currentEvent = participant.participantEvent;
				if (currentEvent == null)
				{
					if ((doAnyEventsAlreadyExist == false) || (doAnyEventsAlreadyExist && pE.canActivateIfAnEventAlreadyExists))
					{
						if ((gameProgress >= pE.minimumMovesBeforeEventStart) && (gameProgress >= (pE.lastDeactivatedOnMoveCount + pE.minimumMovesBeforeReactivation)))
						{
							// Counts the conditions that hold. A condition holds only if the
							// participant's good-mood state equals the condition's flag and the
							// current value passes the comparison. Any operator other than
							// LessThan or GreaterThan is treated as equality. Example: GreaterThan
							// 3 with a current value of 5 counts.
							int count = 0;
							foreach (EventCondition eC in pE.eventConditions)
							{
								Participant conditionParticipant = participants [eC.participantName];
								if (eC.onIsOnGoodMood == conditionParticipant.isOnGoodMood)
								{
									ParticipantProgressValuePair pP = conditionParticipant.participantProgressValuePair;
									if (eC.comparisonOperator == ArithmeticComparisonOperators.LessThan)
									{
										if (pP.currentValue < eC.participantCurrentResult)
										{
											count++;
										}
									}
									else if (eC.comparisonOperator == ArithmeticComparisonOperators.GreaterThan)
									{
										if (pP.currentValue > eC.participantCurrentResult)
										{
											count++;
										}
									}
									else
									{
										if (pP.currentValue == eC.participantCurrentResult)
										{
											count++;
										}
									}
								}
							}
							// Every condition must hold; an event with an empty condition array
							// matches (0 == 0) and starts as soon as the move gates pass.
							if (count == pE.eventConditions.Length)
							{
								participant.StartEvent (pE);
								doAnyEventsAlreadyExist = true;
								list.Add (pE);
							}
						}
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Collects the current event of each participant flagged as failed, in dictionary order; the
	/// game-over screen uses the first entry as the reason.
	/// </summary>
	public System.Collections.Generic.List<ParticipantEvent> GetFailedParticipantEvents ()
	{
		System.Collections.Generic.List<ParticipantEvent> list = new System.Collections.Generic.List<ParticipantEvent> ();
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			if (kVP.Value.isCurrentParticipantEventFailed)
				list.Add (kVP.Value.participantEvent);
		}
		return list;
	}

	public System.Collections.Generic.List<string> GetMaximumBadMoodParticipants ()
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string> ();
		foreach (System.Collections.Generic.KeyValuePair<string, Participant> kVP in participants)
		{
			if (kVP.Value.isOnMaximumBadMood)
				list.Add (kVP.Value.participantName);
		}
		return list;
	}
	#endregion

	#region Sound Methods
	public void PlayGameMusic ()
	{
		if (isMusicOff == false)
		{
			SoundManager.SharedSoundManager.PlayMusic (gameMusicClip);
		}
	}

	public void PauseGameMusic ()
	{
		if (isMusicOff == false)
		{
			SoundManager.SharedSoundManager.PauseMusic ();
		}
	}

	public void UnPauseGameMusic ()
	{
		if (isMusicOff == false)
		{
			SoundManager.SharedSoundManager.UnPauseMusic ();
		}
	}

	public void PlayButtonSound ()
	{
		PlaySoundClip (false, buttonSoundClip);
	}

	/// <summary>
	/// Music is paused for the length of the clip and resumed through Invoke, which finds the
	/// method by its name string, so renaming UnPauseGameMusic breaks the resume.
	/// </summary>
	public void PlayEmergencyMeetingSound ()
	{
		PauseGameMusic ();
		float clipLength = EmergencyMeetingSoundClip.length;
		PlaySoundClip (false, EmergencyMeetingSoundClip);
		Invoke ("UnPauseGameMusic", clipLength);
	}

	public void PlayEventSound (AudioClip soundClip)
	{
		PauseGameMusic ();
		float clipLength = soundClip.length;
		PlaySoundClip (false, soundClip);
		Invoke ("UnPauseGameMusic", clipLength);
	}

	public void PlayCalendarPageChangingSound ()
	{
		PlaySoundClip (false, CalendarPageChangingSoundClip);
	}

	public void PlayGameOverSound ()
	{
		PlaySoundClip (false, GameOverSoundClip);
	}

	/// <summary>
	/// The one sound played with a random pitch.
	/// </summary>
	public void PlayFreeGiftPanelEntranceSound ()
	{
		PlaySoundClip (true, FreeGiftPanelEntranceSoundClip);
	}

	public void PlaySpinningWheelSound ()
	{
		PlaySoundClip (false, SpinningWheelSoundClip);
	}

	public void PlayCoinsEarnedSound ()
	{
		PlaySoundClip (false, CoinsEarnedSoundClip);
	}

	public void PlayParticipantResultsIncreasingSound ()
	{
		PlaySoundClip (false, ParticipantResultsIncreasingSoundClip);
	}

	public void PlayParticipantResultsDecreasingSound ()
	{
		PlaySoundClip (false, ParticipantResultsDecreasingSoundClip);
	}

	public void PlayParticipantPositivePointsSound ()
	{
		PlaySoundClip (false, ParticipantPositivePointsSoundClip);
	}

	public void PlayParticipantNegativePointsSound ()
	{
		PlaySoundClip (false, ParticipantNegativePointsSoundClip);
	}

	/// <summary>
	/// Every sound effect goes through here, so the sound-off setting silences all of them; music
	/// is gated separately by isMusicOff.
	/// </summary>
	private void PlaySoundClip (bool randomizePitch, AudioClip audioClip)
	{
		if (isSoundOff == false)
		{
			SoundManager.SharedSoundManager.PlaySound (randomizePitch, audioClip);
		}
	}
	#endregion

	#region NoAds Purchasing and AdMob Banner
	/// <summary>
	/// Any stored value of 1 or more counts as purchased; values below 1 do not.
	/// </summary>
	public bool HasPurchasedNoAdsProduct ()
	{
		int hasPurchased = ZPlayerPrefs.GetInt (HAS_PURCHASED_NO_ADS_PRODUCT_KEY);
		if (hasPurchased < 1)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Creates and loads a new bottom banner on each call when the flag is not set; the reference
	/// to the previous banner is replaced.
	/// </summary>
	public void ShowAdMobBanner ()
	{
		if (HasPurchasedNoAdsProduct () == false)
		{
			SetupAdMobBanner ();
		}
	}

	void SetupAdMobBanner ()
	{
		string adMobUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
	
		adMoBannerView = new BannerView (adMobUnitId, AdSize.Banner, AdPosition.Bottom);

		AdRequest request = new AdRequest.Builder().Build();
		adMoBannerView.LoadAd (request);
	}

	/// <summary>
	/// Raised through the store manager's event while this object is enabled. It saves the flag so
	/// later ShowAdMobBanner calls do nothing, and it removes the banner if one was created in this
	/// session.
	/// </summary>
	void OnNoAdsProductPurchased ()
	{
		ZPlayerPrefs.SetInt (HAS_PURCHASED_NO_ADS_PRODUCT_KEY, 1);
		ZPlayerPrefs.Save ();
		if (adMoBannerView != null)
		{
			adMoBannerView.Destroy ();
		}
	}
	#endregion
}

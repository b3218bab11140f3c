/*
 * Runs the game-over screen: it explains why the round ended, shows the score against the best,
 * and offers coin rewards. Start reads the round result from the shared GameManager, builds a top
 * bar to show coins and cash, and loads the saved time of the next free gift. Update then
 * refreshes that countdown on every frame and enables the free-gift button once the time has
 * passed. Claiming a gift or finishing a rewarded ad adds coins through the economy manager.
 * Claiming a gift also stores a new time stamp and can schedule a local notification.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.iOS;

public class GameOverCanvasController : MonoBehaviour
{
	private const string NEXT_FREE_GIFT_TIME_STAMP_TICKS = "NextFreeGiftGivenTimeStampTicksKey";
	[SerializeField]private GameObject mainPanel;
	private GEAnim mainPanelMoveAnimation;
	[SerializeField]private GameObject alertCanvasPrefab;
	[SerializeField]private GameObject gamePlayTopBarPanelPrefab;
	private GamePlayTopBarPanelController gamePlayTopBarPanelController;
	[SerializeField]private Text currentScoreValueText;
	[SerializeField]private Image newHighScoreAlertImage;
	[SerializeField]private Text bestScoreValueText;
	[SerializeField]private Text gameOverReasonText;

	[SerializeField]private Text freeGiftText;
	[SerializeField]private Button freeGiftButton;
	[SerializeField]private Text earnCoinsText;
	[SerializeField]private Button earnCoinsButton;
	[SerializeField]private int coinsToBeGiveForWatchingAdvertisement;
	[SerializeField]private Canvas freeGiftCanvas;
	private FreeGiftCanvasController freeGiftCanvasController;
	/// <summary>
	/// Local clock time in ticks when the next free gift becomes available; 0 means none is
	/// pending.
	/// </summary>
	private long nextFreeGiftTimeStampTicks;

	#region MonoBehaviour Methods
	void Start ()
	{
		// The reason is chosen in priority order: the first failed event, then the first
		// participant at maximum bad mood, then all participants jailed, and resignation
		// otherwise.
		List<ParticipantEvent> failedParticipantEvents = GameManager.SharedGameManager.GetFailedParticipantEvents ();
		string reason;
		if (failedParticipantEvents.Count > 0)
		{
			reason = failedParticipantEvents [0].eventFailedDescription;
		}
		else
		{
			List<string> maximumBadMoodParticipants = GameManager.SharedGameManager.GetMaximumBadMoodParticipants ();
			if (maximumBadMoodParticipants.Count > 0)
			{
				reason = maximumBadMoodParticipants [0] + " has overthrown you.";
			}
			else
			{
				List<string> jailedParticipants = GameManager.SharedGameManager.GetJailedParticipants ();
				if (jailedParticipants.Count == GameManager.SharedGameManager.GetParticipantCount ())
				{
					reason = "All the participants are in the jail.";
				}
				else
				{
					reason = "You resigned.";
				}
			}
		}
		gameOverReasonText.text = reason + " Better luck next time Mr President.";
		currentScoreValueText.text = GameManager.SharedGameManager.gameProgress.ToString () + " Weeks";
		if (GameManager.SharedGameManager.GetDidLastGameAchievedBestScore () == true)
		{
			// On a new best, the whole best-score row (the text's parent) is hidden and the alert
			// is shown instead.
			bestScoreValueText.transform.parent.gameObject.SetActive (false);
			newHighScoreAlertImage.gameObject.SetActive (true);
		}
		else
		{
			newHighScoreAlertImage.gameObject.SetActive (false);
			bestScoreValueText.text = GameManager.SharedGameManager.GetBestScore ().ToString () + " Weeks";
		}

		GameObject gamePlayTopBarPanel = Instantiate (gamePlayTopBarPanelPrefab);
		// Passing false keeps the prefab's local layout under this canvas instead of keeping its
		// world position.
		gamePlayTopBarPanel.transform.SetParent (transform, false);
		gamePlayTopBarPanelController = gamePlayTopBarPanel.GetComponent<GamePlayTopBarPanelController> ();
		gamePlayTopBarPanelController.ShowAvailableCoinsPanel ();
		gamePlayTopBarPanelController.ShowAvailableCashPanel ();

		freeGiftCanvasController = freeGiftCanvas.GetComponent<FreeGiftCanvasController> ();

		nextFreeGiftTimeStampTicks = GetNextFreeGiftTimeStampTicks ();

		// With no ad ready, the earn-coins row is hidden and the gift panel sound comes 1 second
		// sooner (2.5 s instead of 3.5 s).
		if (Advertisement.IsReady () == false)
		{
			earnCoinsText.gameObject.transform.parent.gameObject.SetActive (false);
			Invoke ("PlayFreeGiftPanelEntranceSound", 2.5f);
		}
		else
		{
			Invoke ("PlayFreeGiftPanelEntranceSound", 3.5f);
		}

		GameManager.SharedGameManager.PlayGameOverSound ();
		GUIAnimSystem.Instance.MoveIn (transform, true);
	}

	void Update ()
	{
		UpdateFreeGiftCountDown ();
	}
	#endregion

	#region OnClick Listeners
	public void FreeGiftButtonTapped ()
	{
		GameManager.SharedGameManager.PlayButtonSound ();
		freeGiftCanvasController.ShowCanvas ();
	}

	public void EarnCoinsButtonTapped ()
	{
		if (Advertisement.IsReady ())
		{
			GameManager.SharedGameManager.PlayButtonSound ();
			ShowOptions showOptions = new ShowOptions { resultCallback = HandleAdvertisementShowResult };
			Advertisement.Show (null, showOptions);
			// The button is disabled so the ad cannot be started again while it is showing.
			earnCoinsButton.enabled = false;
		}
	}

	public void MainMenuButtonTapped ()
	{
		GameManager.SharedGameManager.PlayButtonSound ();
		ShowNextScene ("Main Menu");
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Adds the coins and stores a new time 5 hours ahead. It reloads that value into the field so
	/// the countdown starts on the next frame, and it refreshes the coin display.
	/// </summary>
	public void FreeGiftClaimed (int coinsToBeGivenAsfreeGift)
	{
		GameEconomyManager.SharedGameEconomyManager.AddCoins (coinsToBeGivenAsfreeGift);
		SetNextFreeGiftTimeStamp ();
		nextFreeGiftTimeStampTicks = GetNextFreeGiftTimeStampTicks ();
		freeGiftButton.enabled = false;
		gamePlayTopBarPanelController.RefreshAvailableCoinsCount ();

		if (GameManager.SharedGameManager.isNotificationOff == false)
		{
			DateTime fireDateTime = new DateTime (nextFreeGiftTimeStampTicks);
			ScheduleLocalNotification (fireDateTime, "Free Gift", "Your Free Gift is ready!");
		}
	}
	#endregion

	#region Custom Methods
	void ShowNextScene (string levelName)
	{
		StartCoroutine (MoveOutMainPanel (levelName));
	}

	/// <summary>
	/// Starts the move-out animation and waits one frame before loading the scene.
	/// </summary>
	IEnumerator MoveOutMainPanel (string nextLevelName)
	{
		GUIAnimSystem.Instance.MoveOut (transform, true);
		yield return null;

		SceneManager.LoadScene (nextLevelName);
	}

	void HandleAdvertisementShowResult (ShowResult result)
	{
		// Only a fully watched ad pays out; skipped or failed results leave coins and the button
		// unchanged.
		if (result == ShowResult.Finished)
		{
			GameEconomyManager.SharedGameEconomyManager.AddCoins (coinsToBeGiveForWatchingAdvertisement);
			GameManager.SharedGameManager.PlayCoinsEarnedSound ();
			earnCoinsText.text = coinsToBeGiveForWatchingAdvertisement + " coins earned";
			gamePlayTopBarPanelController.RefreshAvailableCoinsCount ();
		}
	}
	#endregion

	#region Free Gift Methods
	void SetNextFreeGiftTimeStamp ()
	{
		// The interval is fixed at 5 hours and measured from the local clock, not UTC.
		long intervalInTicks = 5 * TimeSpan.TicksPerHour;
		long nextFreeGiftGivenTimeStamp = DateTime.Now.Ticks + intervalInTicks;
		ZPlayerPrefs.SetString (NEXT_FREE_GIFT_TIME_STAMP_TICKS, nextFreeGiftGivenTimeStamp.ToString ());
	}


	 void ScheduleLocalNotification (DateTime fireDate, string alertAction, string alertBody)
	{
		NotificationServices.ScheduleLocalNotification (new LocalNotification { fireDate = fireDate, alertAction = alertAction, alertBody = alertBody });
	}

	long GetNextFreeGiftTimeStampTicks ()
	{
		string nextFreeGiftGivenTimeStampString = ZPlayerPrefs.GetString (NEXT_FREE_GIFT_TIME_STAMP_TICKS);
		// No stored value means no gift is pending, so 0 makes the gift available at once. A
		// stored value that is not a number makes long.Parse throw.
		if (nextFreeGiftGivenTimeStampString == string.Empty)
		{
			return 0;
		}
		return long.Parse (nextFreeGiftGivenTimeStampString);
	}

	/// <summary>
	/// Returns now minus the gift time, so the value is negative while waiting and zero or positive
	/// once the gift is due. Example: a gift due in 90 minutes gives -5400.
	/// </summary>
	double GetSecondsToNextFreeGiftTimeStamp ()
	{
		if (nextFreeGiftTimeStampTicks == 0)
		{
			return 0;
		}

		long ticks = DateTime.Now.Ticks - nextFreeGiftTimeStampTicks;
		TimeSpan elapsedSpan = new TimeSpan (ticks);
		return elapsedSpan.TotalSeconds;
	}

	void UpdateFreeGiftCountDown ()
	{
		double secondsToNextFreeGiftTimeStamp = GetSecondsToNextFreeGiftTimeStamp ();
		// While waiting, the negative seconds are flipped to a positive countdown. For example,
		// -5400 becomes 1:30:00. Only the Hours, Minutes and Seconds parts are shown, so whole
		// days are not displayed.
		if (secondsToNextFreeGiftTimeStamp < 0)
		{
			if (freeGiftButton.enabled == true)
			{
				freeGiftButton.enabled = false;
			}
			secondsToNextFreeGiftTimeStamp *= -1;
			TimeSpan timeSpan = TimeSpan.FromSeconds (secondsToNextFreeGiftTimeStamp);
			string formattedTimeString = string.Format ("{0:D}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
			freeGiftText.text = "Next Free Gift in " + formattedTimeString;
		}
		else
		{
			// The label and button change only on the switch from waiting to ready, not on every
			// frame.
			if (freeGiftButton.enabled == false)
			{
				freeGiftText.text = "Free Gift";
				freeGiftButton.enabled = true;
			}
		}
	}

	void PlayFreeGiftPanelEntranceSound ()
	{
		GameManager.SharedGameManager.PlayFreeGiftPanelEntranceSound ();
	}
	#endregion
}

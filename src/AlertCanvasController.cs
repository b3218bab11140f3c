/*
 * Drives a modal alert. ShowCanvas activates the object, fills the four text fields and slides it
 * in through GUIAnimSystem. The OK and Cancel handlers play a button sound and raise a static
 * event. They then run a coroutine that slides the alert out and deactivates it one frame later.
 * Awake hides the object at start, so ShowCanvas must be called before the alert is seen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class AlertCanvasController : MonoBehaviour 
{

	#region Public Variables
	[SerializeField]
	private GameObject mainPanel;
	#endregion

	#region Private Variables
	private GEAnim mainPanelMoveAnimation;

	[SerializeField]
	private Text titleText;
	[SerializeField]
	private Text messageText;
	[SerializeField]
	private Text okButtonText;
	[SerializeField]
	private Text cancelButtonText;
	#endregion

	#region Events and Delegates
	public delegate void OnAlertOkSelectedDelegate();
	/// <summary>
	/// Static, so listeners subscribe on the class and hear every instance's alerts; the event
	/// stays null until something subscribes.
	/// </summary>
	public static event OnAlertOkSelectedDelegate OnAlertOkSelected;

	public delegate void OnAlertCancelSelectedDelegate();
	public static event OnAlertCancelSelectedDelegate OnAlertCancelSelected;

	#endregion

	#region MonoBehaviour Functions

	private void Awake()
	{
		gameObject.SetActive(false);
	}
	#endregion

	#region Custom Functions

	public void ShowCanvas(string titleTextString, string messageTextString, string okButtonTextString, string cancelButtonTextString)
	{
		gameObject.SetActive(true);
		titleText.text = titleTextString;
		messageText.text = messageTextString;
		okButtonText.text = okButtonTextString;
		cancelButtonText.text = cancelButtonTextString;
		GUIAnimSystem.Instance.MoveIn(gameObject.transform, true);
	}

	public void SendCanvasToBackground(bool deactivate)
	{

	}

	public void BringCanvasToForeground(Dictionary<string, object> returnValuesFromPreviousShownCanvas)
	{
		
	}

	public void CloseCanvas()
	{
		gameObject.SetActive(false);
	}

	#endregion

	#region Events Handling

	public void OkButtonTapped()
	{
		GameManager.SharedGameManager.PlayButtonSound();
		if (OnAlertOkSelected != null)
		{
			OnAlertOkSelected();
		}
		StartCoroutine(MoveOutMainPanel());
	}

	public void CancelButtonTapped()
	{
		GameManager.SharedGameManager.PlayButtonSound();
		if (OnAlertCancelSelected != null)
		{
			OnAlertCancelSelected();
		}
		StartCoroutine(MoveOutMainPanel());
	}

	private IEnumerator MoveOutMainPanel()
	{
		GUIAnimSystem.Instance.MoveOut(gameObject.transform, true);
		// Waits one frame after starting the move-out before deactivating the object.
		yield return null;
		gameObject.SetActive(false);
	}

	#endregion
}

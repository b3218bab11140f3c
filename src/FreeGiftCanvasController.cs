/*
 * Runs a spinning wheel that awards free coins. OnEnable resets the wheel and the buttons each
 * time the canvas appears. The claim button hides itself and the close button, then starts the
 * spin. When the wheel's static stop event fires, the stopped sector picks the coin count, which
 * is shown and passed to the game over canvas, and the close button returns labelled Continue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

// Controller class responsible for controlling and displaying the free gift canvas
public class FreeGiftCanvasController : MonoBehaviour {

	[SerializeField] private GameObject mainPanel;
	private GEAnim mainPanelMoveAnimation;

	[SerializeField] private GameObject gamePlayTopBarPanelPrefab;
	private GamePlayTopBarPanelController gamePlayTopBarPanelController;

	[SerializeField] private SpinningWheelController spinningWheelController;
	[SerializeField] private float spinningWheelRotationSpeed;
	[SerializeField] private float spinningWheelRotationDuration;
	[SerializeField] private Text numberOfCoinsWonText;
	[SerializeField] private Button claimGiftButton;
	[SerializeField] private Text closeButtonText;

	[SerializeField] private GameOverCanvasController gameOverCanvasController;

	/// <summary>
	/// Coins won per wheel sector, indexed by the sector number the wheel reports, so it needs an
	/// entry for every sector.
	/// </summary>
	[SerializeField] private int[] spinningWheelSectionFreeGiftCoins;

	private void Awake() {
		GameObject gamePlayTopBarPanelGameObject = Instantiate (gamePlayTopBarPanelPrefab);
		gamePlayTopBarPanelGameObject.transform.SetParent (transform, false);
		gamePlayTopBarPanelController = gamePlayTopBarPanelGameObject.GetComponent<GamePlayTopBarPanelController> ();
		gamePlayTopBarPanelController.ShowAvailableCoinsPanel ();
	}

	public void ShowCanvas() {
		gameObject.SetActive (true);
		gamePlayTopBarPanelController.RefreshAvailableCoinsCount ();
		GUIAnimSystem.Instance.MoveIn (transform, true);
	}

	private void OnEnable() {
		SpinningWheelController.OnRotationStopped += OnSpinningWheelRotationStopped;
		spinningWheelController.ResetRotation ();
		// The result text sits two levels below the panel being hidden, so its grandparent is the
		// object toggled.
		numberOfCoinsWonText.transform.parent.parent.gameObject.SetActive (false);
		closeButtonText.text = "Close";
		claimGiftButton.gameObject.SetActive (true);
	}

	private void OnDisable() {
		SpinningWheelController.OnRotationStopped -= OnSpinningWheelRotationStopped;
	}

	// called when the claim gift button is tapped 
	public void ClaimGiftButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		claimGiftButton.gameObject.SetActive (false);
		// Hiding the close button's parent means the canvas cannot be closed while the wheel
		// turns.
		closeButtonText.transform.parent.gameObject.SetActive (false);
		GameManager.SharedGameManager.PlaySpinningWheelSound ();
		spinningWheelController.StartRotation (spinningWheelRotationSpeed, spinningWheelRotationDuration);
	}

	public void CloseButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		StartCoroutine (MoveOutMainPanel ());
	}

	private void OnSpinningWheelRotationStopped(int selectedCircleSectorNumber) {
		int numberOfCoinsWon = spinningWheelSectionFreeGiftCoins [selectedCircleSectorNumber];
		GameManager.SharedGameManager.PlayCoinsEarnedSound ();
		numberOfCoinsWonText.text = numberOfCoinsWon.ToString ("N0");
		numberOfCoinsWonText.transform.parent.parent.gameObject.SetActive (true);
		// The won amount is passed on to the game over canvas; this method adds no coins itself.
		gameOverCanvasController.FreeGiftClaimed (numberOfCoinsWon);
		closeButtonText.text = "Continue";
		closeButtonText.gameObject.transform.parent.gameObject.SetActive (true);
	}

	private IEnumerator MoveOutMainPanel() {
		GUIAnimSystem.Instance.MoveOut (transform, true);
		yield return null;
		gameObject.SetActive (false);
	}
}

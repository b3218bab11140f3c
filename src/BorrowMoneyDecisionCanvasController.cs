/*
 * First screen of the borrowing flow: it shows the player's cash, animates in on Start and offers
 * to borrow or resign. Borrowing opens the separate amount canvas; resigning ends the game and
 * loads the Game Over scene after the panel animates out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

// class responsible for displaying and controlling the borrow money decision canvas
public class BorrowMoneyDecisionCanvasController : MonoBehaviour {

	[SerializeField] private GameObject mainPanel;
	private GEAnim mainPanelMoveAnimation;

	[SerializeField] private GameObject gamePlayTopBarPanelPrefab;
	private GamePlayTopBarPanelController gamePlayTopBarPanelController;

	[SerializeField] private Canvas borrowMoneyAmountDecisionCanvas;
	private BorrowMoneyAmountDecisionCanvasController borrowMoneyAmountDecisionCanvasController;

	private void Start() {
		// The amount canvas is referenced from the scene, and its controller is looked up here so
		// the borrow button can show it.
		borrowMoneyAmountDecisionCanvasController = borrowMoneyAmountDecisionCanvas.GetComponent<BorrowMoneyAmountDecisionCanvasController> ();

		GameObject gamePlayTopBarPanelGameObject = Instantiate (gamePlayTopBarPanelPrefab);
		gamePlayTopBarPanelGameObject.transform.SetParent (transform, false);
		gamePlayTopBarPanelController = gamePlayTopBarPanelGameObject.GetComponent<GamePlayTopBarPanelController> ();
		gamePlayTopBarPanelController.ShowAvailableCashPanel ();

		GUIAnimSystem.Instance.MoveIn (transform, true);
	}

	public void BorrowButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		borrowMoneyAmountDecisionCanvasController.ShowCanvas ();
	}

	public void ResignButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		GameManager.SharedGameManager.GameOver ();
		ShowNextScene ("Game Over");
	}

	private void ShowNextScene(string levelName) {
		StartCoroutine (MoveOutMainPanel (levelName));
	}

	private IEnumerator MoveOutMainPanel(string nextLevelName) {
		GUIAnimSystem.Instance.MoveOut (transform, true);
		// One frame passes so the move-out animation starts before the scene load replaces this
		// canvas.
		yield return null;
		SceneManager.LoadScene (nextLevelName);
	}
}

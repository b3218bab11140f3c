/*
 * Shows three borrowing choices priced in coins and trades coins for in-game cash. Awake builds
 * the top bar, alert and coin store canvases and computes each amount once; ShowCanvas then
 * animates the panel in. A tapped choice checks the coin balance: if it is too low, the alert
 * offers to buy coins. Otherwise coins are removed, cash is borrowed and the panel animates out
 * before the Select Participant scene loads. Closing runs the same move-out but only deactivates
 * the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

// class responsible for displaying and controlling the borrow money amount decision canvas
public class BorrowMoneyAmountDecisionCanvasController : MonoBehaviour {

	[SerializeField] private GameObject mainPanel;
	private GEAnim mainPanelMoveAnimation;

	[SerializeField] private GameObject alertCanvasPrefab;
	private AlertCanvasController alertCanvasController;

	[SerializeField] private GameObject coinStoreCanvasPrefab;
	private CoinStoreCanvasController coinStoreCanvasController;

	[SerializeField] private GameObject gamePlayTopBarPanelPrefab;
	private GamePlayTopBarPanelController gamePlayTopBarPanelController;

	[SerializeField] private Text borrowigAmountOneButtonCashText;
	[SerializeField] private Text borrowigAmountOneButtonCoinsText;
	private int borrowigAmountOne = 0;
	private int borrowigAmountOneInCoins = 0;

	[SerializeField] private Text borrowigAmountTwoButtonCashText;
	[SerializeField] private Text borrowigAmountTwoButtonCoinsText;
	private int borrowigAmountTwo = 0;
	private int borrowigAmountTwoInCoins = 0;

	[SerializeField] private Text borrowigAmountThreeButtonCashText;
	[SerializeField] private Text borrowigAmountThreeButtonCoinsText;
	private int borrowigAmountThree = 0;
	private int borrowigAmountThreeInCoins = 0;

	/// <summary>
	/// Cash bought by one coin; every amount is divided by it, so it must be nonzero or Awake
	/// throws a DivideByZeroException.
	/// </summary>
	[SerializeField] private int cashPerCoin;

	private void Awake() {
		// The alert and coin store canvases are created as separate root objects, not parented to
		// this canvas.
		GameObject alertCanvasGameObject = Instantiate (alertCanvasPrefab);
		alertCanvasController = alertCanvasGameObject.GetComponent<AlertCanvasController> ();

        GameObject coinStoreCanvasGameObject = Instantiate (coinStoreCanvasPrefab);
		coinStoreCanvasController = coinStoreCanvasGameObject.GetComponent<CoinStoreCanvasController> ();

		GameObject gamePlayTopBarPanelGameObject = Instantiate (gamePlayTopBarPanelPrefab);
		// Passing false keeps the prefab's local layout instead of its world position.
		gamePlayTopBarPanelGameObject.transform.SetParent (transform, false);
		gamePlayTopBarPanelController = gamePlayTopBarPanelGameObject.GetComponent<GamePlayTopBarPanelController> ();
		gamePlayTopBarPanelController.ShowAvailableCoinsPanel ();
		gamePlayTopBarPanelController.ShowAvailableCashPanel ();

		// All three amounts are computed once, when Awake runs, from the values the game manager
		// holds at that moment.
		int maximumAmountThatCanBeBorrowed = GameManager.SharedGameManager.GetCashToBeGivenWhenStartingNewGame ();

		// amount three
		borrowigAmountThree = maximumAmountThatCanBeBorrowed;
		// Integer division drops any remainder: with 5,050 cash and 100 cash per coin this gives
		// 50 coins, which lend back only 5,000.
		borrowigAmountThreeInCoins = borrowigAmountThree / cashPerCoin;
		borrowigAmountThreeButtonCashText.text = "$" + borrowigAmountThree.ToString ("N0");
		borrowigAmountThreeButtonCoinsText.text = "(" + borrowigAmountThreeInCoins.ToString ("N0") + " Coins)";

		// amount two
		borrowigAmountTwo = maximumAmountThatCanBeBorrowed / 2;
		borrowigAmountTwoInCoins = borrowigAmountTwo / cashPerCoin;
		borrowigAmountTwoButtonCashText.text = "$" + borrowigAmountTwo.ToString ("N0");
		borrowigAmountTwoButtonCoinsText.text = "(" + borrowigAmountTwoInCoins.ToString ("N0") + " Coins)";

		// amount one
		int normalQuestionCost = GameManager.SharedGameManager.GetCostPerNormalQuestionYesAnswer ();
		// Abs turns a negative balance into the debt to cover, plus one yes-answer question:
		// available cash of -1,234 and a cost of 100 give 1,334.
		borrowigAmountOne = Mathf.Abs(GameManager.SharedGameManager.availableCash) + normalQuestionCost;
		// rounded up, so that the coins lend at least the amount needed
		borrowigAmountOneInCoins = (borrowigAmountOne + cashPerCoin - 1) / cashPerCoin;
		borrowigAmountOneButtonCashText.text = "$" + borrowigAmountOne.ToString ("N0");
		borrowigAmountOneButtonCoinsText.text = "(" + borrowigAmountOneInCoins.ToString ("N0") + " Coins)";
	}

	private void OnEnable() {
		// The event is static, so the handler is added on enable and removed on disable and runs
		// only while this canvas is enabled.
		AlertCanvasController.OnAlertCancelSelected += OnAlertCancelSelected;
	}

	private void OnDisable() {
		AlertCanvasController.OnAlertCancelSelected -= OnAlertCancelSelected;
	}

	public void ShowCanvas() {
		gameObject.SetActive (true);
		GUIAnimSystem.Instance.MoveIn (transform, true);
	}

	public void BorrowAmountOneButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		BorrowAmount (borrowigAmountOneInCoins);
	}

	public void BorrowAmountTwoButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		BorrowAmount (borrowigAmountTwoInCoins);
	}

	public void BorrowAmountThreeButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		BorrowAmount (borrowigAmountThreeInCoins);
	}

	private void BorrowAmount(int borrowigAmountInCoins) {
		// A balance below the price only opens the alert and leaves coins and cash unchanged.
		if (GameEconomyManager.SharedGameEconomyManager.GetCurrentCoinBalance () < borrowigAmountInCoins) {
			alertCanvasController.ShowCanvas ("Coin Store", "You don't have enough coins, Buy Coins?", "Cancel" , "Buy");
		} else {
			GameEconomyManager.SharedGameEconomyManager.RemoveCoins (borrowigAmountInCoins);
			// The cash lent is coins times cashPerCoin, not the displayed amount, so option one's
			// 14 coins at 100 each lend 1,400 rather than 1,334.
			GameManager.SharedGameManager.BorrowCash (borrowigAmountInCoins * cashPerCoin);
			ShowNextScene ("Select Participant");
		}
	}

	private void OnAlertCancelSelected() {
		// Shows the coin store when the alert reports its cancel choice.
		coinStoreCanvasController.ShowCanvas ();
	}

	public void CloseButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		StartCoroutine (MoveOutMainPanel (null));
	}

	private void ShowNextScene(string levelName) {
		StartCoroutine (MoveOutMainPanel (levelName));
	}

	/// <summary>
	/// A null name only hides this canvas; any other name loads that scene. The single yielded
	/// frame lets the move-out animation start before the object is deactivated or the scene is
	/// replaced.
	/// </summary>
	private IEnumerator MoveOutMainPanel(string nextLevelName) {
		GUIAnimSystem.Instance.MoveOut (transform, true);
		yield return null;

		if (nextLevelName == null) {
			gameObject.SetActive (false);
		} else {
			SceneManager.LoadScene (nextLevelName);
		}
	}
}

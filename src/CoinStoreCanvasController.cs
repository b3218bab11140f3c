/*
 * Coin purchase panel showing the coin balance; it hides itself in Awake, opens through ShowCanvas
 * and closes with a move-out animation. Buying hands a product id to the store purchasing manager.
 */
using UnityEngine;
using System.Collections;

// controller class responsible for controlling and displaying the coin store canvas
public class CoinStoreCanvasController : MonoBehaviour {

	[SerializeField] private GameObject mainPanel;
	private GEAnim mainPanelMoveAnimation;

	[SerializeField] private GameObject gamePlayTopBarPanelPrefab;
	private GamePlayTopBarPanelController gamePlayTopBarPanelController;

	private void Awake() {
		GameObject gamePlayTopBarPanelGameObject = Instantiate (gamePlayTopBarPanelPrefab);
		gamePlayTopBarPanelGameObject.transform.SetParent (transform, false);
		gamePlayTopBarPanelController = gamePlayTopBarPanelGameObject.GetComponent<GamePlayTopBarPanelController> ();
		gamePlayTopBarPanelController.ShowAvailableCoinsPanel ();

		// Deactivated right after setup, so the store stays hidden until ShowCanvas is called.
		gameObject.SetActive (false);
	}

	public void ShowCanvas() {
		gameObject.SetActive (true);
		// The balance may have changed while the store was hidden, so the count is refreshed each
		// time it opens.
		gamePlayTopBarPanelController.RefreshAvailableCoinsCount ();
		GUIAnimSystem.Instance.MoveIn (transform, true);
	}

	public void BuyButtonTapped(string productId) {
		GameManager.SharedGameManager.PlayButtonSound ();
		GameStorePurchasingManager.SharedGameStorePurchasingManager.BuyProduct (productId);
	}

	public void CloseButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		StartCoroutine (MoveOutMainPanel ());
	}

	private IEnumerator MoveOutMainPanel() {
		GUIAnimSystem.Instance.MoveOut (transform, true);
		yield return null;
		gameObject.SetActive (false);
	}
}

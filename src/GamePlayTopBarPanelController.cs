using UnityEngine;
using UnityEngine.UI;

// controller class responsible for the top bar panel of the game play canvases: the available cash,
// the available coins and the quit button, each shown when the canvas asks for it
public class GamePlayTopBarPanelController : MonoBehaviour {

	[SerializeField] private GameObject availableCashPanel;
	[SerializeField] private Text availableCashText;

	[SerializeField] private GameObject availableCoinsPanel;
	[SerializeField] private Text availableCoinsText;

	[SerializeField] private GameObject quitButtonPanel;

	public delegate void OnGameQuitSelectedDelegate();
	public static event OnGameQuitSelectedDelegate OnGameQuitSelected;

	private void OnEnable() {
		GameEconomyManager.OnCoinBalanceChanged += RefreshAvailableCoinsCount;
	}

	private void OnDisable() {
		GameEconomyManager.OnCoinBalanceChanged -= RefreshAvailableCoinsCount;
	}

	public void ShowAvailableCashPanel() {
		availableCashPanel.SetActive (true);
		RefreshAvailableCashCount ();
	}

	public void ShowAvailableCoinsPanel() {
		availableCoinsPanel.SetActive (true);
		RefreshAvailableCoinsCount ();
	}

	public void ShowquitButtonPanel() {
		quitButtonPanel.SetActive (true);
	}

	public void RefreshAvailableCashCount() {
		availableCashText.text = "$" + GameManager.SharedGameManager.availableCash.ToString ("N0");
	}

	public void RefreshAvailableCoinsCount() {
		availableCoinsText.text = GameEconomyManager.SharedGameEconomyManager.GetCurrentCoinBalance ().ToString ("N0");
	}

	// called when the quit button is tapped
	public void QuitButtonTapped() {
		GameManager.SharedGameManager.PlayButtonSound ();
		if (OnGameQuitSelected != null) {
			OnGameQuitSelected ();
		}
	}
}

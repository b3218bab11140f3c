using UnityEngine;

// Class responsible for managing game economy
public class GameEconomyManager : MonoBehaviour {

	private const string IS_INITIAL_FREE_COINS_GIVEN_KEY = "IsInitialFreeCoinsGivenKey";

	public static GameEconomyManager SharedGameEconomyManager { get; private set; }

	[SerializeField] private int numberOfFreeCoinsGivenInitially;

	private const string CURRENT_COIN_BALANCE_KEY = "CurrentCoinBalanceKey";

	public delegate void OnCoinBalanceChangedEvent();

	public static event OnCoinBalanceChangedEvent OnCoinBalanceChanged;

	// singleton lifecycle configuration
	private void Awake() {
		if (SharedGameEconomyManager == null) {
			SharedGameEconomyManager = this;
			DontDestroyOnLoad (gameObject);
		} else if (this != SharedGameEconomyManager) {
			Destroy (gameObject);
		}
	}

	public bool IsInitialFreeCoinsGiven() {
		int initialFreeCoinsGivenInt = ZPlayerPrefs.GetInt (IS_INITIAL_FREE_COINS_GIVEN_KEY);
		return initialFreeCoinsGivenInt < 1 ? false : true;
	}

	// called only once when the app is first run, to give the user a few free coins to start.
	public void GiveInitialFreeCoins() {
		ZPlayerPrefs.SetInt (CURRENT_COIN_BALANCE_KEY, numberOfFreeCoinsGivenInitially);
		ZPlayerPrefs.SetInt (IS_INITIAL_FREE_COINS_GIVEN_KEY, 1);
		ZPlayerPrefs.Save ();
	}

	public int GetCurrentCoinBalance() {
		return ZPlayerPrefs.GetInt (CURRENT_COIN_BALANCE_KEY);
	}

	// called when user buy coins or get them as a free gift
	public void AddCoins(int numberOfCoins) {
		AmendCurrentCoinBalance (numberOfCoins);
	}

	// called when user borrows money
	public void RemoveCoins(int numberOfCoins) {
		AmendCurrentCoinBalance (-numberOfCoins);
	}

	// Update user's current coin balance and tell the world (by firing a delgate) that this balance has changed.
	private void AmendCurrentCoinBalance(int amendingCoins) {
		int currentCoinBalance = ZPlayerPrefs.GetInt (CURRENT_COIN_BALANCE_KEY);
		currentCoinBalance += amendingCoins;
		ZPlayerPrefs.SetInt (CURRENT_COIN_BALANCE_KEY, currentCoinBalance);
		ZPlayerPrefs.Save ();

		// tell the world
		if (OnCoinBalanceChanged != null) {
			OnCoinBalanceChanged ();
		}
	}
}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.iOS;
using System.Collections;

// Responsible for loading essential game objects like the GameManager, GameEconomyManager and SoundManager. 
// This script is attached to a game object in the GameLoader scene (the default starting scene) 
// between the launch scene and the Main Menu scene
public class GameLoader : MonoBehaviour {

	[SerializeField] private GameObject gameManagerPrefab;
	[SerializeField] private GameObject gameEconomyManagerPrefab;
	[SerializeField] private GameObject gameStorePurchasingManagerPrefab;
	[SerializeField] private GameObject soundManagerPrefab;
	[SerializeField] private float launchScreenDisplayDuration;

	private IEnumerator Start() {
		ZPlayerPrefs.Initialize ("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");
		SetupNotifications ();

		// start instantiating GameStorePurchasingManager prefabs, which is essential for 
		// receiving asyncronous calls from unity iap (unity in app purchases)
		if (gameStorePurchasingManagerPrefab && GameStorePurchasingManager.SharedGameStorePurchasingManager == null) {
			Instantiate (gameStorePurchasingManagerPrefab);
		}

		// start instantiating SoundManager Prefabs,
		if (soundManagerPrefab != null && SoundManager.SharedSoundManager == null) {
			Instantiate (soundManagerPrefab);
		}

		// start instantiating GameEconomyManager prefabs 
		if (gameEconomyManagerPrefab && GameEconomyManager.SharedGameEconomyManager == null) {
			Instantiate (gameEconomyManagerPrefab);
		}

		// wait till the GameEconomyManager has been instantiated
		while (GameEconomyManager.SharedGameEconomyManager == null) {
			yield return null;
		}

		// wait till the GameEconomyManager object becomes active
		while (!GameEconomyManager.SharedGameEconomyManager.gameObject.activeInHierarchy) {
			yield return null;
		}

		// check if this is the first time for user
        // if so, give some initial free coin
        if (!GameEconomyManager.SharedGameEconomyManager.IsInitialFreeCoinsGiven()) {
			GameEconomyManager.SharedGameEconomyManager.GiveInitialFreeCoins ();
		}

		// start instantiating GameManager prefabs 
		if (gameManagerPrefab && GameManager.SharedGameManager == null) {
			Instantiate (gameManagerPrefab);
		}

		// wait till the GameManager has been instantiated
		while (GameManager.SharedGameManager == null) {
			yield return null;
		}

		// wait till the GameManager object becomes active
		while (!GameManager.SharedGameManager.gameObject.activeInHierarchy) {
			yield return null;
		}

		// wait till the minimum launch screen display duration has been reached
		float launchScreenDisplayRemainingDuration = launchScreenDisplayDuration - Time.timeSinceLevelLoad;
		if (launchScreenDisplayRemainingDuration > 0) {
			yield return new WaitForSeconds (launchScreenDisplayRemainingDuration);
		}

		SceneManager.LoadScene ("Main Menu");
		GameManager.SharedGameManager.PlayGameMusic ();
		GameManager.SharedGameManager.ShowAdMobBanner ();
		gameObject.SetActive (false);
	}

	private void SetupNotifications() {
		NotificationServices.RegisterForNotifications (NotificationType.Alert | NotificationType.Badge | NotificationType.Sound);
    }

}

/*
 * Sets up Unity IAP from its serialized product ids, with itself as the store listener: one
 * non-consumable no-ads product and one consumable product per coins id. Once OnInitialized has
 * stored the controller and the extension provider, BuyProduct and RestorePurchases work through
 * them. A processed purchase either raises the static OnNoAdsProductPurchased event or credits
 * coins to GameEconomyManager. The first instance is kept across scene loads, and later copies
 * destroy themselves.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

// Class responsible for the in app purchases: it sets up unity iap (unity in app purchases) with the
// game's products and, as its store listener, receives the asyncronous purchase results.
public class GameStorePurchasingManager : MonoBehaviour, IStoreListener {

	public static GameStorePurchasingManager SharedGameStorePurchasingManager { get; private set; }

	[SerializeField] private string noAdsProductId;
	[SerializeField] private string[] coinsProductIds;
	[SerializeField] private int[] coinsProductCoins;

	public delegate void OnNoAdsProductPurchasedEvent();

	public static event OnNoAdsProductPurchasedEvent OnNoAdsProductPurchased;

	private IStoreController storeController;
	private IExtensionProvider storeExtensionProvider;

	// singleton lifecycle configuration
	private void Awake() {
		if (SharedGameStorePurchasingManager == null) {
			SharedGameStorePurchasingManager = this;
			DontDestroyOnLoad (gameObject);
		} else if (this != SharedGameStorePurchasingManager) {
			Destroy (gameObject);
		}
	}

	private void Start() {
		ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (noAdsProductId, ProductType.NonConsumable);
		foreach (string coinsProductId in coinsProductIds) {
			builder.AddProduct (coinsProductId, ProductType.Consumable);
		}
		// Passing this makes the same object receive OnInitialized or OnInitializeFailed; until
		// OnInitialized arrives, storeController and storeExtensionProvider stay null.
		UnityPurchasing.Initialize (this, builder);
	}

	public void BuyProduct(string productId) {
		// Covers both a call before initialization has finished and a failed initialization, since
		// only OnInitialized sets the controller.
		if (storeController == null) {
			Debug.Log ("BuyProduct: the store is not initialized, " + productId + " can't be purchased.");
			return;
		}
		Product product = storeController.products.WithID (productId);
		if (product != null && product.availableToPurchase) {
			storeController.InitiatePurchase (product);
		} else {
			Debug.Log ("BuyProduct: " + productId + " is not available for purchase.");
		}
	}

	// restoring purchases is only supported by apple's platforms
	public void RestorePurchases() {
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer) {
			storeExtensionProvider.GetExtension<IAppleExtensions> ().RestoreTransactions (result => Debug.Log ("RestorePurchases: " + result));
		} else {
			Debug.Log ("RestorePurchases: not supported on " + Application.platform + ".");
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		storeController = controller;
		storeExtensionProvider = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error) {
		Debug.Log ("Unity IAP initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		string productId = args.purchasedProduct.definition.id;
		if (productId == noAdsProductId) {
			if (OnNoAdsProductPurchased != null) {
				OnNoAdsProductPurchased ();
			}
		} else {
			// The index found here is also used in coinsProductCoins. With LoaderScene's ids {
			// "coins_100", "coins_500" } and amounts { 100, 500 }, "coins_500" gives index 1 and
			// 500 coins, while an unknown id gives -1 and no credit.
			int coinsProductIndex = Array.IndexOf (coinsProductIds, productId);
			if (coinsProductIndex >= 0) {
				GameEconomyManager.SharedGameEconomyManager.AddCoins (coinsProductCoins [coinsProductIndex]);
			}
		}
		// Complete is returned for every id, even one that neither branch handles, which tells
		// Unity IAP the purchase is finished.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
		Debug.Log ("Purchase of " + product.definition.id + " failed: " + failureReason);
	}
}

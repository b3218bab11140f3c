/*
 * Runs the settings panel. It toggles the sound, music and notification flags on GameManager and
 * labels each one ON or OFF, starts purchase and restore through GameStorePurchasingManager, opens
 * two external pages, and animates itself in and out. Awake reads the starting flags, finds the
 * remove-ads button as the parent of its label, and disables restore outside the iPhone and macOS
 * players. OnEnable listens for the no-ads purchase and greys out that button when the product is
 * already owned. Closing plays the move-out animation, waits a frame and deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SettingsCanvasController : MonoBehaviour {

    [SerializeField]
    GameObject mainPanel;
    GEAnim mainPanelMoveAnimation;

    [SerializeField]
    Text toggleSoundsButtonText;
    [SerializeField]
    Text toggleMusicButtonText;
    [SerializeField]
    Text toggleNotificatonsButtonText;
    [SerializeField]
    Text removeAdsButtonText;
    Button removeAdsButton;
    [SerializeField]
    Button restoreInAppPurchasesButton;

    void Awake(){

        // The Button must sit on the label's direct parent; otherwise GetComponent returns null
        // and disabling the button later fails.
        removeAdsButton=removeAdsButtonText.rectTransform.parent.GetComponent<Button>();

        toggleSoundsButtonText.text=GameManager.SharedGameManager.isSoundOff?"OFF":"ON";
        toggleMusicButtonText.text=GameManager.SharedGameManager.isMusicOff?"OFF":"ON";
        toggleNotificatonsButtonText.text=GameManager.SharedGameManager.isNotificationOff?"OFF":"ON";

        //disable for not supported platforms

        if(Application.platform!=RuntimePlatform.IPhonePlayer && Application.platform!=RuntimePlatform.OSXPlayer){
            //Disable purchase for unsupported platforms;
            restoreInAppPurchasesButton.interactable=false;
        }
    }

    /// <summary>
    /// This runs every time ShowCanvas activates the panel, so ownership is checked again on each
    /// opening, and the handler covers a purchase that completes while the panel is open.
    /// </summary>
    void OnEnable(){
        GameStorePurchasingManager.OnNoAdsProductPurchased+=OnNoAdsProductPurchased;

        if(GameManager.SharedGameManager.HasPurchasedNoAdsProduct()){
            DisableRemoveAdsButton();
        }
    }

    void OnDisable(){
        GameStorePurchasingManager.OnNoAdsProductPurchased-=OnNoAdsProductPurchased;
    }

    public void ShowCanvas(){
        // Activating first runs OnEnable before the move-in animation starts.
        gameObject.SetActive(true);
        GUIAnimSystem.Instance.MoveIn(transform,true); 
    }

    public void ToggleSoundsButtonTapped(){
        GameManager.SharedGameManager.PlayButtonSound();
        GameManager.SharedGameManager.isSoundOff=!GameManager.SharedGameManager.isSoundOff;
        toggleSoundsButtonText.text=GameManager.SharedGameManager.isSoundOff?"OFF":"ON";
    }

    public void ToggleMusicButtonTapped(){
        GameManager.SharedGameManager.PlayButtonSound();
        GameManager.SharedGameManager.isMusicOff=!GameManager.SharedGameManager.isMusicOff;
        toggleMusicButtonText.text=GameManager.SharedGameManager.isMusicOff?"OFF":"ON";
    }

    public void ToggleNotificatonsButtonTapped(){
        GameManager.SharedGameManager.PlayButtonSound();
        GameManager.SharedGameManager.isNotificationOff=!GameManager.SharedGameManager.isNotificationOff;
        toggleNotificatonsButtonText.text=GameManager.SharedGameManager.isNotificationOff?"OFF":"ON";
    }

    /// <summary>
    /// The product ID comes from the caller, such as the button's configured argument.
    /// </summary>
    public void RemoveAdsButtonTapped(string productId){
        GameManager.SharedGameManager.PlayButtonSound();
        GameStorePurchasingManager.SharedGameStorePurchasingManager.BuyProduct(productId);
    }

    public void RestoreInAppPurchasesButtonTapped(){
        GameManager.SharedGameManager.PlayButtonSound();
        GameStorePurchasingManager.SharedGameStorePurchasingManager.RestorePurchases();
    }

    public void MoreGamesButtonTapped(){
        GameManager.SharedGameManager.PlayButtonSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=GARTAREX");
    }

    public void MusicCreditButtonTapped(){
        GameManager.SharedGameManager.PlayButtonSound();
        Application.OpenURL("https://soundcloud.com/example-artist/example-track");
    }

    public void CloseButtonTapped(){
        GameManager.SharedGameManager.PlayButtonSound();
        StartCoroutine(MoveOutMainPanel());
    }

    IEnumerator MoveOutMainPanel(){
        GUIAnimSystem.Instance.MoveOut(transform,true);
        yield return null;

        // Deactivating runs OnDisable, which drops the purchase event subscription.
        gameObject.SetActive(false);
    }

    void OnNoAdsProductPurchased(){
        DisableRemoveAdsButton();
    }

    void DisableRemoveAdsButton(){
        removeAdsButton.interactable=false;
        removeAdsButtonText.text="Ads Removed";
    }
}

/*
 * Drives one participant's button: the Inspector name labels it at Start, and callers swap the
 * button sprite, event badge, disabled overlay and jail countdown as the participant's state
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticipantButtonPanelController : MonoBehaviour
{
    [SerializeField] private string participantName;
    [SerializeField] private Button participantButton;
    [SerializeField] private Text participantNameText;
    [SerializeField] private Image eventImage;

    [SerializeField] private Image disabledImage;

    [SerializeField] private Image jailCountdownPanelImage;
    [SerializeField] private Text jailedCountdownText;

    /// <summary>
    /// The label comes from the serialized name, so it must match the name callers use to look this
    /// panel up.
    /// </summary>
    private void Start()
    {
        participantNameText.text = participantName;
    }

    public string GetParticipantName()
    {
        return participantName;
    }

    public void SetParticipantImage(Sprite participantSprite)
    {
        participantButton.GetComponent<Image>().sprite = participantSprite;
    }

    /// <summary>
    /// Turns the disabled overlay into jail bars with the remaining count and hides the event
    /// badge; it does not activate the overlay or the countdown panel.
    /// </summary>
    public void SetIsJailed(Sprite jailBarsSprite, int jailedCountdown)
    {
        disabledImage.sprite = jailBarsSprite;
        jailedCountdownText.text = jailedCountdown.ToString();

        HideEventImage();
    }

    /// <summary>
    /// Shows the overlay with the given sprite and hides the jail countdown panel, so a jail
    /// display set earlier is replaced.
    /// </summary>
    public void DisableParticipantButton(Sprite participantDisabledSprite)
    {
        disabledImage.gameObject.SetActive(true);
        jailCountdownPanelImage.gameObject.SetActive(false);
        disabledImage.sprite = participantDisabledSprite;
    }

    public void SetEventImage(Sprite eventSprite)
    {
        eventImage.sprite = eventSprite;
    }

    public void HideEventImage()
    {
        eventImage.gameObject.SetActive(false);
    }

    public void HideDisabledImage()
    {
        disabledImage.gameObject.SetActive(false);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pops up an alert with an event's name and picture, plays its sound through the game manager and
/// hides itself again after three seconds.
/// </summary>
public class ParticipantEventAlertCanvasController : MonoBehaviour
{
    [SerializeField] private Text headerText;
    [SerializeField] private Image eventImage;

    private void Start()
    {
        
    }

    public void ShowCanvas(ParticipantEvent participantEvent)
    {
        headerText.text = participantEvent.eventName;
        eventImage.sprite = participantEvent.alertBackgroundImage;
        gameObject.SetActive(true);
        GameManager.SharedGameManager.PlayEventSound(participantEvent.eventSoundClip);

        // Invoke finds HideCanvas by its string name, so renaming that method stops the alert from
        // closing.
        Invoke("HideCanvas", 3.0f);
    }

    void HideCanvas ()
    {
        gameObject.SetActive(false);
    }
}

/*
 * Fills one participant's advice row: SetParticipant copies the picture and name from a
 * Participant, and SetAdviceValues shows the yes and no advice numbers, each coloured by its sign.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParticipantAdvicePanelController : MonoBehaviour
{
    [SerializeField] private string participantName;
    [SerializeField] private Image participantImage;
    [SerializeField] private Text participantNameText;
    [SerializeField] private Text yesAdviceValueText;
    [SerializeField] private Text noAdviceValueText;

    [SerializeField] private Color plusAdviceColor;
    [SerializeField] private Color zeroAdviceColor;
    [SerializeField] private Color minusAdviceColor;

    /// <summary>
    /// Returns the name set in the Inspector, not the name of the Participant passed to
    /// SetParticipant.
    /// </summary>
    public string GetParticipantName()
    {
        return participantName;
    }

    public void SetParticipant(Participant participant)
    {
        participantImage.sprite = participant.participantImage;
        participantNameText.text = participant.participantName;
    }

    public void SetAdviceValues(AdviceValuePair adviceValuePair)
    {
        SetAdviceValue(yesAdviceValueText, adviceValuePair.yesValue);
        SetAdviceValue(noAdviceValueText, adviceValuePair.noValue);
    }

    /// <summary>
    /// Positive values get an explicit "+" prefix, e.g. "+3"; negative values already print their
    /// "-" sign, e.g. "-2"; zero prints "0" in the neutral colour.
    /// </summary>
    void SetAdviceValue(Text adviceValueText, int adviceValue)
    {
        if (adviceValue > 0)
        {
            adviceValueText.color = plusAdviceColor;
            adviceValueText.text = "+" + adviceValue.ToString();
        }
        else if(adviceValue < 0)
        {
            adviceValueText.color = minusAdviceColor;
            adviceValueText.text = adviceValue.ToString();
        }
        else
        {
            adviceValueText.color = zeroAdviceColor;
            adviceValueText.text = adviceValue.ToString();
        }
    }
}

/*
 * Plays the end-of-round animation for one participant: it looks up the participant by the
 * Inspector name, redraws the previous progress marks, steps them to the current value, then shows
 * and animates the cash gained or lost. Two flags order the stages.
 * isFirstProgressAnimationFinished gates the cash step until the marks finish, and
 * isFinalProgressAnimationFinished is set once the cash text is gone, for the results canvas to
 * poll. A jailed participant keeps the jail bars visible and skips straight to the cash step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ParticipantResultPanelController : MonoBehaviour
{
    [SerializeField] private string participantName;
    [SerializeField] private Image eventImage;
    [SerializeField] private Image participantImage;
    [SerializeField] private Image jailBarsImage;
    [SerializeField] private Text participantNameText;

    [SerializeField] private Text participantResultText;
    private RectTransform participantResultTextRectTransform;
    [SerializeField] private Color participantResultTextPositiveColor;
    [SerializeField] private Color participantResultTextNegativeColor;

    [SerializeField] private float participantResultTextAnimationDuration;
    [SerializeField] private float participantResultTextAnimationFinishPauseDuration;
    /// <summary>
    /// Set by ShowProgress when it draws the current value, by ShowParticipantProgress when the
    /// score did not change, or by the jailed branch.
    /// </summary>
    bool isFirstProgressAnimationFinished;
    /// <summary>
    /// Reset in Awake and set true only at the very end of SetParticipantProgressCoroutine.
    /// </summary>
    public bool isFinalProgressAnimationFinished { get; private set; }
    /// <summary>
    /// Mark at index i stands for progress point i + 1, so the array needs an entry for every point
    /// up to the highest score shown, which the clamp keeps at 20.
    /// </summary>
    [SerializeField] private Image[] progressImages;

    [SerializeField] private Sprite normalMoodProgressImageMinimumSprite;
    [SerializeField] private Sprite normalMoodProgressImageNormalSprite;
    [SerializeField] private Sprite normalMoodProgressImageMaximumSprite;

    [SerializeField] private Sprite angryMoodProgressImageNormalSprite;
    [SerializeField] private Sprite angryMoodProgressImageMaximumSprite;

    /// <summary>
    /// Hides every mark so the first drawing starts from an empty bar.
    /// </summary>
    private void Awake()
    {
        participantResultTextRectTransform = participantResultText.GetComponent<RectTransform>();

        isFinalProgressAnimationFinished = false;
        for (int progressIndicatorIndex = 0; progressIndicatorIndex < progressImages.Length; progressIndicatorIndex++)
        {
            progressImages[progressIndicatorIndex].enabled = false;
        }
    }

    public void SetParticipantProgress(float progressAnimationDelay)
    {
        StartCoroutine(SetParticipantProgressCoroutine(progressAnimationDelay));
    }

    IEnumerator SetParticipantProgressCoroutine(float progressAnimationDelay)
    {
        // The lookup uses the serialized participantName, which must match a name GameManager
        // knows.
        Participant participant = GameManager.SharedGameManager.GetParticipant(participantName);

        if (participant.participantEvent == null)
        {
            eventImage.gameObject.SetActive(false);
        }
        else
        {
            eventImage.sprite = participant.participantEvent.participantBackgroundImage;
        }

        participantImage.sprite = participant.participantImage;
        participantNameText.text = participant.participantName;
        // Jailed participants draw no marks, so the first-stage flag is set here directly.
        if (!participant.isJailed)
        {
            jailBarsImage.gameObject.SetActive(false);
            StartCoroutine(ShowParticipantProgress(participant, progressAnimationDelay));
        }
        else
        {
            isFirstProgressAnimationFinished = true;
        }

        // Polls once per frame until the mark animation, started as a separate coroutine, reports
        // completion.
        while (!isFirstProgressAnimationFinished)
        {
            yield return null;
        }

        // The reward is fetched only after the marks finish, so the cash total changes in step
        // with the visible animation.
        int participantProgressCashReward = GameManager.SharedGameManager.UpdateParticipantProgressCashReward(participantName);
        if (participantProgressCashReward != 0)
        {
            if (participantProgressCashReward > 0)
            {
                participantResultText.color = participantResultTextPositiveColor;
            }
            else
            {
                participantResultText.color = participantResultTextNegativeColor;
            }

            // The two-section format adds "+" to positives and keeps "-" on negatives, e.g. 30
            // becomes "+30" and -12 becomes "-12"; zero is never formatted because it is skipped
            // above.
            participantResultText.text = participantProgressCashReward.ToString("+#;-#");
            participantResultText.gameObject.SetActive(true);

            if (participantProgressCashReward > 0)
            {
                GameManager.SharedGameManager.PlayParticipantPositivePointsSound();
            }
            else
            {
                GameManager.SharedGameManager.PlayParticipantNegativePointsSound();
            }

            StartCoroutine(ShowParticipantResultAnimation());

            // Waits for the rise plus the extra pause before hiding the text and releasing the
            // final flag.
            yield return new WaitForSeconds(participantResultTextAnimationDuration + participantResultTextAnimationFinishPauseDuration);

            participantResultText.gameObject.SetActive(false);
        }

        isFinalProgressAnimationFinished = true;
    }

    IEnumerator ShowParticipantResultAnimation()
    {
        // Target is 27.5 units above wherever the text currently sits.
        Vector3 newPosition = participantResultTextRectTransform.localPosition + (Vector3.up * 27.5f); //Magic number to make move the amount to match height of progress imafr
        float elapsedTime = 0;

        Vector3 startingPosition = participantResultTextRectTransform.localPosition;
        while (elapsedTime < participantResultTextAnimationDuration)
        {
            // Moves by the fraction of the duration elapsed; the loop exits as soon as elapsed
            // time reaches the duration.
            participantResultTextRectTransform.localPosition = Vector3.Lerp(startingPosition, newPosition, elapsedTime / participantResultTextAnimationDuration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Timeline: previous marks appear at once, then the staggered delay from the canvas plus one
    /// second pass. If the score changed, the transition starts, at least one more second passes,
    /// the transition is awaited and the current value is redrawn. With a delay of 0.5 the first
    /// step lands at about 2 seconds.
    /// </summary>
    IEnumerator ShowParticipantProgress(Participant participant, float progressAnimationDelay)
    {
        ShowParticipantPreviousProgress(participant);

        yield return new WaitForSeconds(progressAnimationDelay);

        yield return new WaitForSeconds(1);
        int progressDifference = participant.participantProgressValuePair.currentValue - participant.participantProgressValuePair.previousValue;

        if (progressDifference != 0)
        {
            Coroutine transition = StartCoroutine(ShowParticipantProgressTransition(participant));

            yield return new WaitForSeconds(1);
            // Yielding a Coroutine waits until the transition has ended, so the redraw never
            // overlaps the stepping.
            yield return transition;

            ShowParticipantCurrentProgress(participant);
        }
        else
        {
            // With no change the previous marks already show the current value, so no redraw is
            // needed.
            isFirstProgressAnimationFinished = true;
        }
    }

    IEnumerator ShowParticipantProgressTransition(Participant participant)
    {
        int progressDifference = participant.participantProgressValuePair.currentValue - participant.participantProgressValuePair.previousValue;
        if (progressDifference != 0)
        {
            Sprite lastProgressImage = null;

            // New marks copy the sprite of the last lit mark; at a previous value of 0 there is
            // none, so a fallback is picked from the event, good mood or bad mood.
            int lastProgressImageIndex = participant.participantProgressValuePair.previousValue - 1;

            if (lastProgressImageIndex < 0)
            {
                if (participant.participantEvent != null) //EVENT EXISTS
                {
                    lastProgressImage = participant.participantEvent.nomalImage;
                }
                else if (participant.isOnGoodMood) //PARTICIPANT IS GOOD MOOD
                {
                    lastProgressImage = normalMoodProgressImageNormalSprite;
                }
                else //PARTICIPANT IS BAD MOOD
                {
                    lastProgressImage = angryMoodProgressImageNormalSprite;
                }
            }
            else
            {
                lastProgressImage = progressImages[lastProgressImageIndex].sprite;
            }

            // One step every half second: going from 3 to 5 lights indices 3 and 4; going from 5
            // to 2 hides indices 4, 3 and 2.
            for (int progressIndex = 0; progressIndex < Mathf.Abs(progressDifference); progressIndex++)
            {
                yield return new WaitForSeconds(0.5f);

                if (progressDifference > 0)
                {
                    int index = participant.participantProgressValuePair.previousValue + progressIndex;
                    progressImages[index].sprite = lastProgressImage;
                    progressImages[index].enabled = true;

                    GameManager.SharedGameManager.PlayParticipantResultsIncreasingSound();
                }
                else
                {
                    int index = participant.participantProgressValuePair.previousValue - progressIndex - 1;
                    progressImages[index].enabled = false;

                    GameManager.SharedGameManager.PlayParticipantResultsDecreasingSound();
                }
            }
        }
    }

    void ShowParticipantPreviousProgress(Participant participant)
    {
        StartCoroutine(ShowProgress(participant, false));
    }

    void ShowParticipantCurrentProgress(Participant participant)
    {
        StartCoroutine(ShowProgress(participant, true));
    }

    /// <summary>
    /// Draws marks 0..value-1 for either stored value; marks above the value are left as they are,
    /// because hiding is done by the transition.
    /// </summary>
    IEnumerator ShowProgress(Participant participant, bool isCurrentValue)
    {
        int progressValue = (isCurrentValue == true) ? participant.participantProgressValuePair.currentValue : participant.participantProgressValuePair.previousValue;

        //progress mark index matches progress value of the participant when minus 1
        for (int progressMarkIndex = 0; progressMarkIndex < progressValue; progressMarkIndex++)
        {
            Sprite progressImageSprite;

            if (participant.participantEvent != null) //EVENT EXISTS
            {
                // With an event, every mark uses the warning sprite when the whole score is within
                // the unhappy range, and the event's normal sprite otherwise.
                if (progressValue <= GameManager.SharedGameManager.participantUnhappyEndingProgressCount)
                {
                    progressImageSprite = participant.participantEvent.warningImage;
                }
                else
                {
                    progressImageSprite = participant.participantEvent.nomalImage;
                }
            }
            else if (participant.isOnGoodMood) //PARTICIPANT IS GOOD MOOD
            {
                // In good mood a low score turns every mark to the minimum sprite. Otherwise only
                // marks at or past the happy-start threshold use the maximum sprite, e.g.
                // threshold 15 and score 17 give marks 15 to 17 the maximum sprite.
                if (progressValue <= GameManager.SharedGameManager.participantUnhappyEndingProgressCount)
                {
                    progressImageSprite = normalMoodProgressImageMinimumSprite;
                }
                else if (progressMarkIndex + 1 >= GameManager.SharedGameManager.participantHappyStartingProgressCount)
                {
                    progressImageSprite = normalMoodProgressImageMaximumSprite;
                }
                else
                {
                    progressImageSprite = normalMoodProgressImageNormalSprite;
                }
            }
            else //PARTICIPANT IS BAD MOOD
            {
                // In bad mood the whole bar switches to the maximum angry sprite once the score
                // reaches the happy-start threshold.
                if (progressValue >= GameManager.SharedGameManager.participantHappyStartingProgressCount)
                {
                    progressImageSprite = angryMoodProgressImageMaximumSprite;
                }
                else
                {
                    progressImageSprite = angryMoodProgressImageNormalSprite;
                }
            }

            if (isCurrentValue)
            {
                // On the final redraw each mark whose sprite changes waits a quarter second first,
                // so recolouring ripples along the bar.
                if (progressImages[progressMarkIndex].sprite != progressImageSprite)
                {
                    yield return new WaitForSeconds(0.25f);
                }
            }

            progressImages[progressMarkIndex].sprite = progressImageSprite;
            progressImages[progressMarkIndex].enabled = true;
        }

        if (isCurrentValue)
        {
            isFirstProgressAnimationFinished = true;
        }
    }
}

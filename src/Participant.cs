/*
 * Tracks one participant's progress score, a mood flag and an optional active event, and turns
 * that state into game rules. Answers to normal questions move the score through
 * ReactToNormalQuestionAnswer. A judgement answer either jails the participant with a negative
 * score or shifts the score, and UpdateJaillSentence counts a jail term back up to zero. The flags
 * for judgement minimum or maximum, jailed, event failed and maximum bad mood are worked out on
 * every read from the score, mood and event. GetParticipantProgressCashReward prices the same
 * state, and thresholds and the move counter are read from GameManager.SharedGameManager.
 */
using UnityEngine;

public class Participant
{
    /// <summary>
    /// Upper bound that ReactToNormalQuestionAnswer clamps the score to; the judgement-maximum and
    /// maximum-bad-mood flags test for this exact value.
    /// </summary>
    private const int maxProgressValue = 20;

    public string participantName { get; private set; }

    /// <summary>
    /// ReactToNormalQuestionAnswer clamps the score into 0..20, so the negative jail value is
    /// stored by the yes branch of ReactToJudgementDecisionQuestionAnswer.
    /// </summary>
    public ParticipantProgressValuePair participantProgressValuePair { get; private set; } //In partipant game, below zero means jail time , 20 is maximum value 
    public Sprite participantImage;

    public ParticipantEvent participantEvent { get; private set; }
    /// <summary>
    /// In this class only UpdateJaillSentence sets this false, on release from jail; the
    /// constructor, Reset and a bad-mood answer that drives the score to zero set it back to true.
    /// </summary>
    public bool isOnGoodMood { get; private set; } //if false participant will be on bad mood
    /// <summary>
    /// True only with no event, good mood and a score of exactly 0; once there,
    /// ReactToNormalQuestionAnswer stops changing the score because of its greater-than-zero guard.
    /// </summary>
    public bool isOnJudgementMinimumDecision
    {
        get
        {
            if (participantEvent != null)
            {
                return false;
            }

            if (!isOnGoodMood)
            {
                return false;
            }

            return participantProgressValuePair.currentValue == 0;
        }
    }
    /// <summary>
    /// Same conditions as the minimum case but at the clamp ceiling of 20, which a good-mood answer
    /// reaches when it overshoots, e.g. 18 + 5 clamped to 20.
    /// </summary>
    public bool isOnJudgementMaximumDecision
    {
        get
        {
            if (participantEvent != null)
            {
                return false;
            }

            if (!isOnGoodMood)
            {
                return false;
            }

            return participantProgressValuePair.currentValue == maxProgressValue;
        }
    }
    /// <summary>
    /// A participant with an event or in a bad mood never reads as jailed, whatever the score.
    /// </summary>
    public bool isJailed
    {
        get
        {
            if (participantEvent != null)
            {
                return false;
            }

            if (!isOnGoodMood)
            {
                return false;
            }

            return participantProgressValuePair.currentValue < 0;
        }
    }
    /// <summary>
    /// Only meaningful while an event is active; normal answers clamp to 0, so a failing event
    /// typically sits at 0, where the answer guard freezes it.
    /// </summary>
    public bool isCurrentParticipantEventFailed
    {
        get
        {
            if (participantEvent == null)
            {
                return false;
            }

            return participantProgressValuePair.currentValue <= 0;
        }
    }
    /// <summary>
    /// Bad-mood mirror of the judgement-maximum flag: no event, bad mood and the score pinned at
    /// 20.
    /// </summary>
    public bool isOnMaximumBadMood
    {
        get
        {
            if (participantEvent != null)
            {
                return false;
            }

            if (isOnGoodMood)
            {
                return false;
            }

            return participantProgressValuePair.currentValue == maxProgressValue;
        }
    }

    /// <summary>
    /// Starting at 0 in good mood with no event means the participant reads as on the judgement
    /// minimum until Reset gives an initial score.
    /// </summary>
    public Participant(string name)
    {
        participantName = name;
        participantProgressValuePair = new ParticipantProgressValuePair();
        participantProgressValuePair.currentValue = 0;

        participantEvent = null;
        isOnGoodMood = true;
    }

    /// <summary>
    /// Clears the event and restores good mood but leaves the stored previous value alone.
    /// </summary>
    public void Reset(int participantInitialProgress)
    {
        participantProgressValuePair.currentValue = participantInitialProgress;

        participantEvent = null;
        isOnGoodMood = true;
    }

    /// <summary>
    /// Applies one question's advice: good mood adds the yes or no value, bad mood subtracts it,
    /// then the result is clamped to 0..20 and stored. Scores of zero or below are left untouched.
    /// </summary>
    public void ReactToNormalQuestionAnswer(AdviceValuePair adviceValuePair, bool isYesAnswered)
    {
        // The value check also excludes negative scores for participants whose event or bad mood
        // makes isJailed read false.
        if (!isJailed && participantProgressValuePair.currentValue > 0)
        {
            int newAdvicedValue = 0;
            // Example in good mood: score 10, yes value +3 gives 13; a no value of -4 would give
            // 6.
            if (isOnGoodMood)
            {
                if (isYesAnswered)
                {
                    newAdvicedValue = participantProgressValuePair.currentValue + adviceValuePair.yesValue;
                }
                else
                {
                    newAdvicedValue = participantProgressValuePair.currentValue + adviceValuePair.noValue;
                }

                //The current value CAN BE over the and ending participant event should end it
                if (participantEvent != null && newAdvicedValue >= participantEvent.endingingResultValue)
                {
                    // Reaching the event's ending value finishes the event: the score restarts
                    // from the shared initial progress and the event remembers the move count at
                    // which it was switched off.
                    participantProgressValuePair.currentValue = 0;
                    newAdvicedValue = GameManager.SharedGameManager.participantInitialProgress;
                    participantEvent.lastDeactivatedOnMoveCount = GameManager.SharedGameManager.gameProgress;
                    participantEvent = null;
                }
            }
            else
            {
                // Advice works in reverse in a bad mood: score 6 with yes value +2 gives 4, while
                // a yes value of -3 gives 9 and can push toward the maximum-bad-mood ceiling.
                if (isYesAnswered)
                {
                    newAdvicedValue = participantProgressValuePair.currentValue - adviceValuePair.yesValue;
                }
                else
                {
                    newAdvicedValue = participantProgressValuePair.currentValue - adviceValuePair.noValue;
                }

                // Dropping to zero or below in a bad mood cures it: with an unhappy-ending count
                // of 5 the score becomes 6 and the mood turns good.
                if (newAdvicedValue <= 0)
                {
                    participantProgressValuePair.currentValue = 0;
                    newAdvicedValue = GameManager.SharedGameManager.participantUnhappyEndingProgressCount + 1;
                    isOnGoodMood = true;
                }
            }


            // Final clamp keeps every result from this method inside 0..maxProgressValue, e.g. 23
            // becomes 20 and -2 becomes 0.
            if (newAdvicedValue < 0)
            {
                newAdvicedValue = 0;
            }
            else if (newAdvicedValue > maxProgressValue)
            {
                newAdvicedValue = maxProgressValue;
            }

            participantProgressValuePair.currentValue = newAdvicedValue;
        }
    }

    /// <summary>
    /// Yes stores -(sentence + 1), so a sentence of 3 gives -4 and takes four UpdateJaillSentence
    /// calls to reach 0. No adds the adjustment without any clamp.
    /// </summary>
    public void ReactToJudgementDecisionQuestionAnswer(bool isYesAnswered, int progressAdjustmentForJudgementDecision, int lenghtOfJailSentence)
    {
        if (isYesAnswered)
        {
            participantProgressValuePair.currentValue = (lenghtOfJailSentence + 1) * -1;
        }
        else
        {
            participantProgressValuePair.currentValue += progressAdjustmentForJudgementDecision;
        }
    }

    /// <summary>
    /// Counts a jail term down by raising the negative score one step per call; it does nothing
    /// unless isJailed is true.
    /// </summary>
    public void UpdateJaillSentence()
    {
        if (isJailed)
        {
            participantProgressValuePair.currentValue += 1;

            // On reaching 0 the participant leaves jail just above the unhappy range but in a bad
            // mood, e.g. score 6 when the unhappy-ending count is 5.
            if (participantProgressValuePair.currentValue == 0)
            {
                participantProgressValuePair.currentValue = GameManager.SharedGameManager.participantUnhappyEndingProgressCount + 1;
                isOnGoodMood = false;
            }
        }
    }

    /// <summary>
    /// Returns a signed amount: cost arguments are passed as positive numbers and negated here, and
    /// a good-mood score strictly between the unhappy and happy thresholds earns 0.
    /// </summary>
    public int GetParticipantProgressCashReward(int benifitPerParticipantHappyProgressPoint, int costPerParticipantUnhappyProgressPoint,
                                                int costPerBadMoodParticipantProgressPoint, int costPerExtremeBadMoodParticipantProgressPoint, int costPerJailedParticipant)
    {
        int participantProgressCashReward = 0;
        if (isJailed)
        {
            participantProgressCashReward = costPerJailedParticipant * -1;
        }
        else if (!isOnGoodMood)
        {
            // In a bad mood every point is charged, at the extreme rate once the score reaches the
            // happy-start threshold.
            if (participantProgressValuePair.currentValue >= GameManager.SharedGameManager.participantHappyStartingProgressCount)
            {
                participantProgressCashReward = participantProgressValuePair.currentValue * costPerExtremeBadMoodParticipantProgressPoint * -1;
            }
            else
            {
                participantProgressCashReward = participantProgressValuePair.currentValue * costPerBadMoodParticipantProgressPoint * -1;
            }
        }
        else if (participantProgressValuePair.currentValue <= GameManager.SharedGameManager.participantUnhappyEndingProgressCount)
        {
            // A score of 0 is charged as one point, since multiplying by zero would make it free.
            if (participantProgressValuePair.currentValue == 0)
            {
                participantProgressCashReward = costPerParticipantUnhappyProgressPoint * -1;
            }
            else
            {
                participantProgressCashReward = participantProgressValuePair.currentValue * costPerParticipantUnhappyProgressPoint * -1;
            }
        }
        else if (participantProgressValuePair.currentValue >= GameManager.SharedGameManager.participantHappyStartingProgressCount)
        {
            // Points are counted from the happy-start threshold inclusive: threshold 15 and score
            // 17 give 3 points times the benefit.
            int numberOfExtraHanppyProgressPoints = participantProgressValuePair.currentValue - GameManager.SharedGameManager.participantHappyStartingProgressCount + 1;
            participantProgressCashReward = numberOfExtraHanppyProgressPoints * benifitPerParticipantHappyProgressPoint;
        }

        return participantProgressCashReward;
    }

    /// <summary>
    /// Overwrites the score with the event's starting value and keeps the current mood.
    /// </summary>
    public void StartEvent(ParticipantEvent participantEvent)
    {
        participantProgressValuePair.currentValue = participantEvent.startingResultValue;
        participantProgressValuePair.currentValue = participantEvent.startingResultValue;
        this.participantEvent = participantEvent;
    }
}

/*
 * Data holders for a question record: the question text, who asked it, the yes and no decision
 * texts, and each participant's value for either answer.
 */
using System.Collections.Generic;

public class ParticipantReaction
{
    public string participantName;
    public int valueIfYes;
    public int valueIfNo;
}

public class QuestionRecord
{
    public string question;
    public string askedBy;
    public string yesDecisionText;
    public string noDecisionText;

    public List<ParticipantReaction> participantReactions;
}

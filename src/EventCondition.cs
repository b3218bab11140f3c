using System;

// class representing a condition that must be met for a participant event
[Serializable]
public class EventCondition {

	public string participantName;

	public ArithmeticComparisonOperators comparisonOperator;

	public int participantCurrentResult;

	public bool onIsOnGoodMood = true;
}

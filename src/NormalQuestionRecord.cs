using System;
using System.Collections.Generic;

// Class representing a normal question record
class NormalQuestionRecord {

	// the text of the normal question
	public String question;

	// dictionary of participants and the advice pair that they had 
	public Dictionary<String, AdviceValuePair> participantAdviceValuePairs;
}

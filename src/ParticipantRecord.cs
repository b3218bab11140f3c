using System;
using UnityEngine;

// class representing a record for a participant
[Serializable]
public class ParticipantRecord {
	public Sprite participantImage;
	public string participantName;
}

/*
 * Serializable settings for a participant event: its texts, images and sound, move thresholds for
 * starting and reactivating, result values and the conditions it needs.
 */
using System;
using UnityEngine;

// class representing a participant event
[Serializable]
public class ParticipantEvent {

	public string eventName;

	public string eventDescription;

	public string eventFailedDescription;

	public string participantName;

	public int minimumMovesBeforeEventStart;

	public Sprite alertBackgroundImage;

	public Sprite participantBackgroundImage;

	public Sprite nomalImage;

	public Sprite warningImage;

	public AudioClip eventSoundClip;

	public bool canActivateIfAnEventAlreadyExists;

	/// <summary>
	/// Not serialized, so it starts at zero each time the data is loaded.
	/// </summary>
	[NonSerialized] public int lastDeactivatedOnMoveCount = 0;

	public int startingResultValue;

	public int endingingResultValue;

	public int minimumMovesBeforeReactivation;

	public EventCondition[] eventConditions;
}

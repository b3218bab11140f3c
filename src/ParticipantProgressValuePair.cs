/*
 * Class representing a value pair for a participant's progress, which holds the previous 
 * progress value and the progress up to the current point in time.
 */
public class ParticipantProgressValuePair {
	private int _previousValue;
	private int _currentValue;

	public int previousValue {
		get {
			return _previousValue;
		}
	}

	public int currentValue {
		get {
			return _currentValue;
		}
		set {
			_previousValue = _currentValue;
			_currentValue = value;
		}
	}
}

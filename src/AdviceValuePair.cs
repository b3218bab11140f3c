/// <summary>
/// Holds two integer values, one for a yes answer and one for no.
/// </summary>
public class AdviceValuePair {
	public int yesValue;
	public int noValue;
}


/// <summary>
/// Ownership time of a arrow: seconds left when above 0, 0 when not owned, below 0 for ever.
/// </summary>
public class ArrowData {
	public int lastTime;
}

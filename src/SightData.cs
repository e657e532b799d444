
/// <summary>
/// Ownership time of a sight: seconds left when above 0, 0 when not owned, below 0 for ever.
/// </summary>
public class SightData {
	public int lastTime;
}

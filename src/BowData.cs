
/// <summary>
/// Ownership time of a bow: seconds left when above 0, 0 when not owned, below 0 for ever.
/// </summary>
public class BowData {
	public int lastTime;
}

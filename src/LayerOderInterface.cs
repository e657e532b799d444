
/// <summary>
/// A popup that the back key can close; it pushes itself on LayerOderManager when shown.
/// </summary>
public interface LayerOderInterface {
	void OnBack();
}

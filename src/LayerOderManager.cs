using System.Collections.Generic;

/// <summary>
/// The stack of open popups. Back goes to the one pushed last.
/// </summary>
public class LayerOderManager {
	static LayerOderManager _instance;

	List<LayerOderInterface> layers = new List<LayerOderInterface>();

	public static LayerOderManager GetInstance(){
		if(_instance == null){
			_instance = new LayerOderManager();
		}
		return _instance;
	}

	public void Push(LayerOderInterface layer){
		layers.Add(layer);
	}

	public void Remove(LayerOderInterface layer){
		layers.Remove(layer);
	}

	public void Back(){
		if(layers.Count > 0){
			layers[layers.Count - 1].OnBack();
		}
	}
}

using System.Collections.Generic;

/// <summary>
/// The stack of open popups. Back goes to the one pushed last that is still open.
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
		layers.Remove(layer);
		layers.Add(layer);
	}

	public void Remove(LayerOderInterface layer){
		layers.Remove(layer);
	}

	public void Back(){
		// Popups destroyed without removing themselves are dropped.
		while(layers.Count > 0){
			LayerOderInterface top = layers[layers.Count - 1];
			if(top is UnityEngine.Object && (UnityEngine.Object)top == null){
				layers.RemoveAt(layers.Count - 1);
				continue;
			}
			top.OnBack();
			return;
		}
	}
}

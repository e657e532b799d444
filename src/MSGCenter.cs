using System;
using System.Collections.Generic;

/// <summary>
/// Messages by name: every handler registered under a name is called with the payload of
/// RunListener, in the order registered.
/// </summary>
public class MSGCenter : BaseAllSceneSingleton<MSGCenter> {

	Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

	public void Register(string name, Action<object> handler){
		List<Action<object>> list;
		if(!listeners.TryGetValue(name, out list)){
			list = new List<Action<object>>();
			listeners[name] = list;
		}
		list.Add(handler);
	}

	public void Remove(string name, Action<object> handler){
		List<Action<object>> list;
		if(listeners.TryGetValue(name, out list)){
			list.Remove(handler);
		}
	}

	public void RunListener(string name, object data){
		List<Action<object>> list;
		if(!listeners.TryGetValue(name, out list)){
			return;
		}
		// A copy, since a handler may register or remove handlers while it runs.
		foreach(Action<object> handler in list.ToArray()){
			handler(data);
		}
	}
}

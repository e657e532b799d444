// Stand-in for the iOS ad SDK's Unity bridge: only reached on iOS, it logs each call.
using UnityEngine;

public class MetaUnity {
	/// <summary>Sends one ad command (code) with its JSON arguments to the native SDK.</summary>
	public static void invokeMeta(int code, string json) {
		Debug.Log("MetaUnity.invokeMeta 0x" + code.ToString("x") + " " + json);
	}
}

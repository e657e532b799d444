/*
 * Holds one static Transform, CurScene, that any code can read or set.
 */
using UnityEngine;

public class ManagerScene {



	public static Transform CurScene{
		get;
		set;
	}

}

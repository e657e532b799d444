using UnityEngine;

public class SceneBase : MonoBehaviour {

    /// <summary>
    /// Parent transform under which UI panels for this scene are placed.
    /// </summary>
    public Transform UIRoot;//UI根节点
}

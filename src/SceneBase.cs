using UnityEngine;

public class SceneBase : MonoBehaviour {

    /// <summary>
    /// Parent transform under which UI panels for this scene are placed.
    /// </summary>
    public Transform UIRoot;//UI根节点

    /// <summary>
    /// The shoot camera, the target and the full hero model of a game or guide scene; Arrow reads
    /// them here.
    /// </summary>
    public Transform ShootCamera;
    public GameObject JianBa { get; protected set; }
    [HideInInspector]
    public GameObject Hero;
}

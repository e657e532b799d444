/*
 * Shop scene root: Awake makes its transform ManagerScene.CurScene and listens for
 * Msg_PopCoinNotEnough, which opens a buy-coin panel under UIRoot. OnDestroy drops the listener.
 */
using UnityEngine;
public class SceneShop : SceneBase
{
    // Use this for initialization
    void Awake()
    {
        ManagerScene.CurScene = transform;
        MSGCenter.GetInstance().Register("Msg_PopCoinNotEnough", OnPopCoinNotEnough);
    }

    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_PopCoinNotEnough", OnPopCoinNotEnough);
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnPopCoinNotEnough(object data)
    {
        string path = "prefab/ui/buyCoinPanel";
        GameObject go = Instantiate(LoadingManager.GetInstance().GetObject(path))as GameObject;
        // Passing false keeps the panel's own local layout values instead of its world position.
        go.transform.SetParent(UIRoot, false);
    }
}

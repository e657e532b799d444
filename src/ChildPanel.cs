using UnityEngine;
using UnityEngine.UI;


public class ChildPanel : MonoBehaviour
{

    public string name;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only the toggle being switched on broadcasts its tab name, so each change sends one message.
    /// </summary>
    public void OnValueChange(bool b)
    {
        if (b)
        {
            MSGCenter.GetInstance().RunListener(Msg.Msg_ShopChangeTab, name);
        }
    }
}

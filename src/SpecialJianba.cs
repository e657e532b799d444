/*
 * Runs a target whose move child follows a closed loop of waypoints when JianBaMode is above 4.
 * Start places the target at the configured range, spawns a wall at the same depth, publishes its
 * center to GameConfig and gathers ListSize child waypoints. Update then steers toward one
 * waypoint at a time and wraps back to the first after the last. Handlers added with the message
 * center in Awake, and removed in OnDestroy along with the wall, play hit sounds, pause or resume
 * motion and flash a child marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialJianba : Target
{

    public Transform center;
    public Transform shan;
    private Transform myTransform;
    public int JianBaMode;//0:普通移动靶 1：固定靶  2：来回移动靶  3：4个方向移动靶
    public Transform move;

    private AudioSource source;
    private bool yidong;
    private GameObject wall;

    private int curIndex;

    private int nextIndex;

    public int ListSize;

    private float speed = 250 * 0.001f;
    /// <summary>
    /// The waypoints in order, filled in Start from children named way0 (0) up to way0
    /// (ListSize-1).
    /// </summary>
    List<Transform> posList = new List<Transform>();

    void Awake()
    {
        MSGCenter.GetInstance().Register(Msg.Msg_JianbaPerfect, OnJianbaPerfect);
        MSGCenter.GetInstance().Register(Msg.Msg_EnableJianbaMove, OnJianbaMoveEnable);
        MSGCenter.GetInstance().Register(Msg.Msg_JianbaGreate, OnJianbaGreate);
        MSGCenter.GetInstance().Register(Msg.Msg_JianbaBlink, OnJianbaBlink);
    }

    void OnDestroy()
    {
        Destroy(wall);
        MSGCenter.GetInstance().Remove(Msg.Msg_JianbaPerfect, OnJianbaPerfect);
        MSGCenter.GetInstance().Remove(Msg.Msg_EnableJianbaMove, OnJianbaMoveEnable);
        MSGCenter.GetInstance().Remove(Msg.Msg_JianbaGreate, OnJianbaGreate);
        MSGCenter.GetInstance().Remove(Msg.Msg_JianbaBlink, OnJianbaBlink);
    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;

        speed = GameShare.moveSpeed * 0.01f;
        source = GetComponent<AudioSource>();
        source.loop = false;


        float distance;
        float x;

        if (GameConfig.GetInstance().GameMode == (int)GameModel.PVP)
        {
            distance = (float)GameConfig.GetInstance().pvpConfig.JianBaDistance;
            x = 0;
        }
        else
        {
            distance = GameConfig.config.TargetDistance;
            x = GameConfig.config.TargetOffset;
        }

        float z = distance - GameConfig.PreLen;

        transform.position = new Vector3(0 + x, 0.15f, z);
        wall = Instantiate(LoadingManager.GetInstance().GetObject("prefab/wall/wall")) as GameObject;

        wall.transform.position = new Vector3(0, 0, z);

        GameConfig.GetInstance().JianBaCenter = center;
        yidong = true;

        for (int i = 0; i < ListSize; i++)
        {
            posList.Add(myTransform.FindChild(string.Format("way0 ({0})", i.ToString())));
        }
    }


    /// <summary>
    /// This starts true so the first Update picks a target. nextIndex goes from 0 to 1, so the
    /// child heads for waypoint 1 first.
    /// </summary>
    bool reachNext = true;
    private Vector3 dir = Vector3.zero;
    // Update is called once per frame
    void Update()
    {
        if (JianBaMode > 4)
        {
            if (yidong)
            {
                if (!reachNext)
                {
                    Vector3 pos = move.localPosition + dir * speed * Time.deltaTime;
                    move.localPosition = pos;
                    // Arrival means being within one frame's step of the waypoint. The position is
                    // not snapped, so each leg starts from wherever that frame left the child.
                    if (Vector3.Distance(pos, posList[nextIndex].localPosition) <= speed * Time.deltaTime)
                    {
                        reachNext = true;
                    }
                }
                else
                {
                    curIndex = nextIndex;
                    nextIndex++;
                    // Wraps the index: with ListSize 4 the order runs 1, 2, 3, 0, 1 and so on.
                    if (nextIndex == ListSize)
                    {
                        nextIndex = 0;
                    }
                    dir = posList[nextIndex].localPosition - move.localPosition;
                    // Normalized so that speed alone sets the pace, in units per second.
                    dir.Normalize();
                    reachNext = false;
                }
            }
        }

    }




    /// <summary>
    /// 命中
    /// </summary>
    public void OnJianbaPerfect(object data)
    {
        if (source)
        {
            if (SoundManager.GetInstance().isEffectOpen())
            {
                source.Play();
            }

        }
    }





    public void OnJianbaMoveEnable(object data)
    {
        // data must be a boxed bool: false halts on the current leg, and true resumes it.
        yidong = (bool)data;

    }

    public void OnJianbaGreate(object data)
    {
        if (source)
        {
            if (SoundManager.GetInstance().isEffectOpen())
            {
                source.PlayOneShot(SoundManager.GetInstance().GetAudioClip("great"));
            }

        }
    }


    public void OnJianbaBlink(object data)
    {
        // data must be a boxed int. 0 flashes nothing; n shows shan_n for 0.9 s of real time.
        int idx = (int)data;
        if (idx == 0)
            return;
        string name = "shan_" + idx.ToString();

        GameObject shanGo = shan.FindChild(name).gameObject;

        shanGo.SetActive(true);

        StartCoroutine(DelayHide(shanGo));

    }
    public IEnumerator DelayHide(GameObject go)
    {
        yield return new WaitForSecondsRealtime(0.9f);
        if (go)
        {
            go.SetActive(false);
        }
    }

}

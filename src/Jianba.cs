/*
 * Runs a target that may slide sideways. Start places it at the configured range, spawns a wall at
 * the same depth and publishes its center to GameConfig; in mode 2, Update then sweeps the move
 * child back and forth. Handlers registered with the message center in Awake, and removed in
 * OnDestroy together with the wall, play hit sounds, pause or resume the sweep and flash a child
 * marker.
 */
using UnityEngine;
using System.Collections;

public class Jianba : Target
{

    public Transform center;
    public Transform shan;

    public int JianBaMode;//0:普通移动靶 1：固定靶  2：来回移动靶  3：4个方向移动靶
    public Transform move;

    private AudioSource source;
    private bool yidong;
    private GameObject wall;
    /// <summary>
    /// Placeholder only; Start replaces it with GameShare.moveSpeed × 0.01 (a speed of 50 gives 0.5 units
    /// per second).
    /// </summary>
    private float speed = 250 * 0.001f;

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

        // z is the configured distance less PreLen. In PvP the sideways offset is 0; otherwise it
        // comes from the config.
        float z = distance - GameConfig.PreLen;

        // Mode 1 sits at height 0.019, and every other mode sits at 0.01.
        if (JianBaMode == 1)
        {
            transform.position = new Vector3(0 + x, 0.019f, z);
        }
        else
        {
            transform.position = new Vector3(0 + x, 0.01f, z);
        }


        wall = Instantiate(LoadingManager.GetInstance().GetObject("prefab/wall/wall")) as GameObject;

        wall.transform.position = new Vector3(0, 0, z);

        GameConfig.GetInstance().JianBaCenter = center;
        // Movement starts enabled, and OnJianbaMoveEnable can pause it.
        yidong = true;
    }


    /// <summary>
    /// -1 moves the child toward negative x and 1 moves it toward positive x; the sweep begins
    /// moving left.
    /// </summary>
    private int dir = -1;//左右方向

    // Update is called once per frame
    void Update()
    {
        if (JianBaMode == 2)//左右移动靶子
        {
            if (yidong)
            {
                if (dir == -1)
                {
                    // Direction flips only after the child has passed ±2.17, so it can overshoot
                    // by one frame's step before turning back. At moveSpeed 100 (1 unit per
                    // second), one 4.34-unit sweep takes about 4.3 s.
                    if (move.localPosition.x <= -2.17f)
                    {
                        dir = 1;
                    }
                }
                else if (dir == 1)
                {
                    if (move.localPosition.x >= 2.17f)
                    {
                        dir = -1;
                    }
                }
                move.localPosition += new Vector3(speed * Time.deltaTime * dir, 0, 0);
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


    public void OnJianbaMoveEnable(object data)
    {
        // data must be a boxed bool: false freezes the sweep where it is, and true resumes it in
        // the same direction.
        yidong = (bool)data;

    }


    public void OnJianbaBlink(object data)
    {
        // data must be a boxed int. 0 flashes nothing; n shows child shan_n for 0.9 s of real
        // time, ignoring timeScale.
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

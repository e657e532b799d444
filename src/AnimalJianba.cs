/*
 * Drives a target that tips over. Start places it at the configured range with a random sideways
 * jitter, spawns a wall at the same depth and publishes its center transform to GameConfig. Update
 * turns it about its local x axis, either standing up from a tilted start or falling to 90 degrees
 * and then destroying itself. Handlers registered with the message center in Awake, and removed in
 * OnDestroy, play hit sounds, start the fall and flash a child marker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalJianba : Target
{

    public Transform center;
    public Transform shan;

    private Transform myTransform;

    public int JianBaMode;//0:普通移动靶 1：固定靶  2：来回移动靶  3：4个方向移动靶

    private AudioSource source;
    private GameObject wall;

    void Awake()
    {
        MSGCenter.GetInstance().Register(Msg.Msg_JianbaPerfect, OnJianbaPerfect);
        MSGCenter.GetInstance().Register(Msg.Msg_JianbaDown, PullDown);
        MSGCenter.GetInstance().Register(Msg.Msg_JianbaGreate, OnJianbaGreate);
        MSGCenter.GetInstance().Register(Msg.Msg_JianbaBlink, OnJianbaBlink);

    }

    void OnDestroy()
    {
        // The wall belongs to this target, so it is destroyed along with it.
        Destroy(wall);
        MSGCenter.GetInstance().Remove(Msg.Msg_JianbaPerfect, OnJianbaPerfect);
        MSGCenter.GetInstance().Remove(Msg.Msg_JianbaDown, PullDown);
        MSGCenter.GetInstance().Remove(Msg.Msg_JianbaGreate, OnJianbaGreate);
        MSGCenter.GetInstance().Remove(Msg.Msg_JianbaBlink, OnJianbaBlink);

    }

    // Use this for initialization
    void Start()
    {
        myTransform = transform;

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


        // The jitter reaches up to 1.5 units either way and is added on top of the offset: an
        // offset of 2 with a jitter of 0.7 puts the target at x = 2.7.
        float jitter = Random.Range(-1.5f, 1.5f);

        // Depth is the configured distance less PreLen: a distance of 30 with PreLen 2 gives z =
        // 28, which the target and its wall share.
        float z = distance - GameConfig.PreLen;

        transform.position = new Vector3(0 + x + jitter, 0.15f, z);
        wall = Instantiate(LoadingManager.GetInstance().GetObject("prefab/wall/wall")) as GameObject;
        wall.transform.position = new Vector3(0, 0, z);
        GameConfig.GetInstance().JianBaCenter = center;


        // A target that starts tilted stands itself up in Update.
        if (myTransform.localEulerAngles.x > 0)
        {
            up = true;
        }
    }



    bool down;
    // Update is called once per frame
    void Update()
    {


        // The fall turns at 360 degrees per second, about 6 degrees a frame at 60 fps, so going
        // from upright to 90 takes about 0.25 s before the object is destroyed.
        if (down && myTransform.localEulerAngles.x <= 90)
        {
            Vector3 angle = myTransform.localEulerAngles + new Vector3(360 * Time.deltaTime, 0, 0);
            myTransform.localEulerAngles = angle;
            if (angle.x >= 90)
            {
                down = false;
                Destroy(gameObject);

            }
        }
        else
        {
            if (up)
            {
                if (myTransform.localEulerAngles.x > 0)
                {
                    // Rising runs at the same rate in reverse and snaps to exactly zero once the
                    // angle passes it.
                    Vector3 angle = myTransform.localEulerAngles - new Vector3(360 * Time.deltaTime, 0, 0);
                    myTransform.localEulerAngles = angle;
                    if (angle.x <= 0)
                    {
                        up = false;
                        myTransform.localEulerAngles = new Vector3(0, 0, 0);


                    }
                }
            }
        }
    }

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

    public void PullDown(object data)
    {
        down = true;

    }

    bool up;
    public void GetUp()
    {
        up = true;
    }

    public void SetPullDown()
    {
        transform.localEulerAngles = new Vector3(90, 0, 0);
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
        // data must be a boxed int. 0 flashes nothing; n shows child shan_n of shan for 0.9 s of
        // real time, which timeScale does not affect.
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

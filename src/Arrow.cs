/*
 * Drives one arrow from aiming to landing, guided by broadcasts from a shared message center.
 * Msg_HitPos reaches GetHitPos, which fixes the aimed point, the launch point, the flight
 * direction and the camera style, then hides the arrow; Msg_Shoot reaches Shoot, which adds a
 * trail, shows the arrow and starts the camera, so GetHitPos must run first. LateUpdate then moves
 * the arrow along dir until a trigger on the target or a gift, or a distance or height limit, ends
 * the flight. A target hit is scored by CalResult and the arrow is parented to the target's moving
 * part. The two StopAndMove coroutines then swing the camera back and broadcast Msg_Ready. The
 * shoot and stay flags gate every stage, and once stay is set this arrow ignores further aim and
 * shoot messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;



public class Arrow : MonoBehaviour {



    /// <summary>
    /// Cached in Start and used in place of the transform property by every later method.
    /// </summary>
    private Transform myTransform;
    private Transform followCamera;
    private FollowTarget followCameraScript;
    /// <summary>
    /// Point on the target plane that the shot is aimed at, set in GetHitPos; CalResult scores from
    /// it rather than from where the collider touched, and StayOnJianBa and DelayPos place the
    /// stuck arrow by it.
    /// </summary>
    private Vector3 hitPos;
    /// <summary>
    /// Launch point computed in GetHitPos; DelayPos compares hitPos against it to pick the sign of
    /// its nudge.
    /// </summary>
    private Vector3 originPos;

    /// <summary>
    /// Units per second along dir; LateUpdate raises it to 20 once the arrow passes the target. At
    /// 13 and a 0.016 s frame the arrow moves about 0.21 units.
    /// </summary>
    private float speed = 13f;
    private float downSpeed;
    private float downAcer = 1f;

    /// <summary>
    /// Unit flight direction from originPos toward hitPos, set in GetHitPos.
    /// </summary>
    private Vector3 dir;

    private bool shoot;
    private bool stay;
    // Set once the target has scored this arrow; a 0-ring touch flies on but scores no more.
    private bool scored;

    private int result;

    private float bowRange;

    /// <summary>
    /// Transform the arrow is parented to when it sticks in the target, chosen in Start; it may
    /// stay null when the scene has no target object.
    /// </summary>
    private Transform bazi;
    private GameObject eff;
    /// <summary>
    /// Camera style for the coming shot, chosen in GetHitPos: 1 chases the arrow, 2 watches it from
    /// beside the target.
    /// </summary>
    private int mode = 1;

	// Use this for initialization
	void Awake () {
        // Registering here and removing in OnDestroy keeps the message center from calling
        // handlers on a destroyed arrow.
        MSGCenter.GetInstance().Register("Msg_HitPos", GetHitPos);
        MSGCenter.GetInstance().Register("Msg_Shoot", Shoot);
    }
    void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("Msg_HitPos", GetHitPos);
        MSGCenter.GetInstance().Remove("Msg_Shoot", Shoot);
    }
    void Start()
    {
        // The camera is pointed at this arrow as soon as it exists, before any shot message
        // arrives.
        myTransform = transform;
        followCamera = ManagerScene.CurScene.GetComponent<SceneBase>().ShootCamera;
        followCameraScript = followCamera.GetComponent<FollowTarget>();
        followCameraScript.Target = myTransform;

        bowRange = GameData.GetInstance().bowData[UserData.GetInstance().GetEquipBow()].Power;
        // GameMode 1 reads GameConfig.config and skips special levels; other modes read pvpConfig.
        // In both, JianbaMode 4 uses the parent of AnimalJianba's center, values below 4 use
        // Jianba.move and values above 4 use SpecialJianba.move.
        if (GameConfig.GetInstance().GameMode == 1)
        {
            if (!GameConfig.GetInstance().IsSpLevel() && ManagerScene.CurScene.GetComponent<SceneBase>().JianBa)
            {
                if (GameConfig.config.JianbaMode == 4)
                {
                    bazi = ManagerScene.CurScene.GetComponent<SceneBase>().JianBa.GetComponent<AnimalJianba>().center.parent;
                }
                else if (GameConfig.config.JianbaMode < 4)
                {
                    bazi = ManagerScene.CurScene.GetComponent<SceneBase>().JianBa.GetComponent<Jianba>().move;
                }
                else
                {
                    bazi = ManagerScene.CurScene.GetComponent<SceneBase>().JianBa.GetComponent<SpecialJianba>().move;
                }
                // When the chosen component gives no moving part, the target object's own
                // transform is used instead.
                if (bazi == null)
                {
                    bazi = ManagerScene.CurScene.GetComponent<SceneBase>().JianBa.transform;
                }
            }
        }
        else
        {
            if (ManagerScene.CurScene.GetComponent<SceneBase>().JianBa)
            {
                if (GameConfig.GetInstance().pvpConfig.JianbaMode == 4)
                {
                    bazi = ManagerScene.CurScene.GetComponent<SceneBase>().JianBa.GetComponent<AnimalJianba>().center.parent;
                }
                else if (GameConfig.GetInstance().pvpConfig.JianbaMode < 4)
                {
                    bazi = ManagerScene.CurScene.GetComponent<SceneBase>().JianBa.GetComponent<Jianba>().move;
                }
                else
                {
                    bazi = ManagerScene.CurScene.GetComponent<SceneBase>().JianBa.GetComponent<SpecialJianba>().move;
                }
                if (bazi == null)
                {
                    bazi = ManagerScene.CurScene.GetComponent<SceneBase>().JianBa.transform;
                }
            }
        }

    }
	
	// Update is called once per frame
	void Update () {
        // Spins the arrow about its local Y axis at 1200 degrees per second while it flies, about
        // 19 degrees in a 0.016 s frame.
        if (shoot && !stay)
        {
            myTransform.Rotate(new Vector3(0, 1200 * Time.deltaTime, 0));
        }
	}
	void LateUpdate () {
        if (shoot && !stay)
        {
            // Short-range shots are aimed below ground in GetHitPos, so this branch ends when the
            // arrow falls to y 0.2, reports a score of 0 and starts the camera return.
            if (!GameConfig.GetInstance().BowRangeEnough)
            {
                myTransform.position += dir * speed * Time.deltaTime;
                if (myTransform.position.y <= 0.2f)
                {
                    MSGCenter.GetInstance().RunListener("Msg_HitResult", 0);
                    MSGCenter.GetInstance().RunListener("Msg_EnableJianbaMove", true);
                    StopFly();
                    StartCoroutine(StopAndMove());
                }
            }
            else
            {
                // The speed < 20 test makes this run only once: 2 units past the target centre the
                // arrow speeds up, the camera leaves it, and the target may move again.
                if (GameConfig.GetInstance().JianBaCenter != null && (speed < 20))
                {
                    if (myTransform.position.z > GameConfig.GetInstance().JianBaCenter.position.z + 2)
                    {
                        speed = 20;
                        followCameraScript.StopAndMove();
                        MSGCenter.GetInstance().RunListener("Msg_EnableJianbaMove", true);
                    }
                }
                myTransform.position += dir * speed * Time.deltaTime;
                if (GameConfig.GetInstance().JianBaCenter != null) 
                {
                    // A shot that is still flying 20 units past the target is stopped in place; no
                    // score or camera sequence starts from here.
                    if (myTransform.position.z > GameConfig.GetInstance().JianBaCenter.position.z + 20)
                    {
                        StopFly();
                    }
                }
            }

        }
        
	}

    public void Shoot(object data)
    {
        // After the arrow has landed, a second Msg_Shoot does nothing.
        if (stay)
        {
            return;
        }
        // The local player's trail comes from the equipped effect: a nonzero value has 2
        // subtracted before it goes into the prefab name, so 5 loads "prefab/arrow/tuowei3", and
        // zero loads tuowei0. The opponent's trail uses PlayerData.EquipEffect as it is.
        if (GameConfig.GetInstance().GameMode == 1 || (GameConfig.GetInstance().GameMode == (int)GameModel.PVP && GameConfig.GetInstance().turn == 1)) 
        {
            if (UserData.GetInstance().GetEquipEffect() != 0)
            {
                string path = "prefab/arrow/" + "tuowei" + (UserData.GetInstance().GetEquipEffect() - 2);
                eff = Instantiate(LoadingManager.GetInstance().GetObject(path)) as GameObject;
                // Parented at local zero so the trail moves and spins with the arrow and is
                // destroyed with it.
                eff.transform.SetParent(myTransform);
                eff.transform.localPosition = Vector3.zero;
                eff.transform.localRotation = Quaternion.identity;
            }
            else
            {
                string path = "prefab/arrow/" + "tuowei" + 0;
                eff = Instantiate(LoadingManager.GetInstance().GetObject(path)) as GameObject;
                eff.transform.SetParent(myTransform);
                eff.transform.localPosition = Vector3.zero;
                eff.transform.localRotation = Quaternion.identity;
            }  
        }
        else
        {
            int effId = GameConfig.GetInstance().PlayerData.EquipEffect;
            string path = "prefab/arrow/" + "tuowei" + effId;
            eff = Instantiate(LoadingManager.GetInstance().GetObject(path)) as GameObject;
            eff.transform.SetParent(myTransform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localRotation = Quaternion.identity;
        }
        gameObject.SetActive(true);
        shoot = true;
        if (mode == 1)
        {
            followCameraScript.Mode = 1;
            // Chase camera: it starts 1 unit ahead in z with its height clamped between 0.8 below
            // the target centre and 4. For example, with the arrow at y 1.5 and the centre at 1.0
            // the camera sits at 1.6.
            float y = myTransform.position.y + 0.1f;
            y = Mathf.Clamp(y, (GameConfig.GetInstance().JianBaCenter.position.y - 0.8f), 4f);
            followCamera.position = new Vector3(myTransform.position.x, y, myTransform.position.z + 1f);
            followCamera.localEulerAngles = new Vector3(10, 0, 0);
            followCameraScript.StartFollow();
            followCameraScript.offset = new Vector3(0, 0.1f, -0.34f);
            followCameraScript.smoothing = 14;


            // For short-range shots the camera rides higher. The coroutine sets Time.timeScale
            // back to 1 after 0.2 s, and WaitForSeconds counts that time on the scaled clock.
            if (!GameConfig.GetInstance().BowRangeEnough)
            {
                followCameraScript.offset = new Vector3(0, 0.21f, -0.34f);
                StartCoroutine(DelayToResume(0.2f));
            }
        }
        else
        {
            // Watch camera: it is placed 0.18 to the right of the aimed point and 2.5 ahead of the
            // arrow, and it turns to keep the arrow in view.
            float y = myTransform.position.y;
            followCamera.position = new Vector3(hitPos.x + 0.18f, y, myTransform.position.z + 2.5f);
            followCameraScript.Mode = 2;
            followCameraScript.Look(myTransform);
            followCameraScript.smoothing = 6;
        }

    }
    public IEnumerator DelayToResume(float t)
    {
        yield return new WaitForSeconds(t);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Ends the flight in the target. Setting stay first also blocks further triggers, aim messages
    /// and shots on this arrow.
    /// </summary>
    public void StayOnJianBa()
    {
        shoot = false;
        stay = true;
        if(GameConfig.GetInstance().GameMode == 1)
        {
            // With the aim aid, the arrow is placed 0.7 in front of the centre facing straight in,
            // and one aid is used up. Without it, the arrow rests at the aimed x and y 0.6 in
            // front of the face, and DelayPos adjusts it after a short wait.
            if (UserData.GetInstance().HaveMiaozhun() && !GameConfig.GetInstance().IsSpLevel())
            {
                myTransform.position = new Vector3(GameConfig.GetInstance().JianBaCenter.position.x, GameConfig.GetInstance().JianBaCenter.position.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.7f);
                UserData.GetInstance().UseMiaozhun();
                myTransform.eulerAngles = new Vector3(-90, 0, 0);
            }  
            else
            {
                myTransform.position = new Vector3(hitPos.x, hitPos.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.6f);
                StartCoroutine(DelayPos());
            }
        }
        else
        {
            // In two-player mode only the local player's turn can use the aim aid, and here the
            // special-level test is not applied.
            if (GameConfig.GetInstance().turn == 1 && UserData.GetInstance().HaveMiaozhun())
            {
                myTransform.position = new Vector3(GameConfig.GetInstance().JianBaCenter.position.x, GameConfig.GetInstance().JianBaCenter.position.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.7f);
                UserData.GetInstance().UseMiaozhun();
                myTransform.eulerAngles = new Vector3(-90, 0, 0);
            }
            else
            {
                myTransform.position = new Vector3(hitPos.x, hitPos.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.6f);
                StartCoroutine(DelayPos());
            }
        }
        
        // worldPositionStays keeps the placement just made while the arrow now moves with the
        // target's moving part; a null bazi leaves it at the scene root.
        myTransform.SetParent(bazi, true);
        MicData dt = new MicData("shoot",false);
        MSGCenter.GetInstance().RunListener("PLAY_EFFECT", dt);
        MSGCenter.GetInstance().RunListener("Msg_EnableJianbaMove", true);
        if (eff)
        {
            Destroy(eff);
        }
      
    }
    /// <summary>
    /// Waits 0.04 s of real time, so it is not slowed by Time.timeScale. By then the arrow is
    /// already parented, so the angles it reads are local to bazi. It shifts the arrow back along
    /// its tilt by the sine of each angle times 0.6. For example, local z 150 gives 30 degrees and
    /// offy 0.3, made negative when the aimed point is above the launch point.
    /// </summary>
    public IEnumerator DelayPos()
    {
        yield return new WaitForSecondsRealtime(0.04f);
        float angle = (180f - myTransform.localEulerAngles.z) * Mathf.Deg2Rad;
        float offy = Mathf.Sin(Mathf.Abs(angle)) * 0.6f;
        if (hitPos.y > originPos.y)
        {
            offy = -offy;
        }
        // The same for x: local X 20 degrees gives about 0.21, made negative when the aim is to
        // the right of the launch point.
        angle = -myTransform.localEulerAngles.x * Mathf.Deg2Rad;
        float offx = Mathf.Sin(Mathf.Abs(angle)) * 0.6f;
        if (hitPos.x > originPos.x)
        {
            offx = -offx;
        }
        myTransform.position += new Vector3(offx, offy, 0);
    }

    /// <summary>
    /// Ends the flight on a gift: the arrow is placed at the aimed point facing in, the box effect
    /// is sent its position, and its mesh is hidden rather than the object destroyed.
    /// </summary>
    public  void StayOnLiwu()
    {
        shoot = false;
        stay = true;
        myTransform.position = new Vector3(hitPos.x, hitPos.y, GameConfig.GetInstance().JianBaCenter.position.z - 0.6f);
        myTransform.eulerAngles = new Vector3(-90, 0, 0);
        MSGCenter.GetInstance().RunListener("Msg_ShowBoxEff",myTransform.position);
        GetComponent<MeshRenderer>().enabled = false;
        if (eff)
        {
            Destroy(eff);
        }

    }

    public void OnTriggerEnter(Collider other)
    {
        // Both branches test shoot and !stay, and the target's also scored, so a single arrow
        // scores only once even if it touches several colliders.
        if (other.tag.CompareTo("jianba") == 0 && shoot && !stay && !scored)
        {
            // A 0 still counts as scored, so the arrow flies on and LateUpdate ends the flight.
            int score = CalResult();
            scored = true;

            // GameMode 1 records a solo shot; otherwise turn 1 is recorded as player 0 and any
            // other turn as player 1.
            if (GameConfig.GetInstance().GameMode == 1)
            {
                GameConfig.GetInstance().OneShootResult(score);
            }
            else
            {
                if (GameConfig.GetInstance().turn == 1)
                {
                    GameConfig.GetInstance().OneShootResultPlayer0(score);
                }
                  
                else
                {
                    GameConfig.GetInstance().OneShootResultPlayer1(score);
                }
                   
            }
            if (score > 0)
            {
                shoot = false;
                StayOnJianBa();
                StartCoroutine(StopAndMove());
                // A result of 11 sticks the arrow like any other hit but is not broadcast as
                // Msg_HitResult here.
                if(score < 11)
                {
                    MSGCenter.GetInstance().RunListener("Msg_HitResult", score);
                }   
            }  
        }
        else if (other.tag.CompareTo("gift") == 0 && shoot && !stay)
        {
            // A gift already marked isDie is ignored and the arrow keeps flying.
            Gift gift = other.GetComponent<Gift>();
            if (gift.isDie)
            {
                return;
            }
            // A gift is worth 5 when its score matches the current ColorSwitch color, and 2
            // otherwise. It is multiplied by 10 when there is no saved record or the last record
            // is from another day, so 2 becomes 20.
            int score = 2;
            // Gift score values 3, 2 and 1 add to the blue, yellow and red counters.
            if (gift.score == 3)
            {
                GameConfig.GetInstance().blue++;
            }
            if (gift.score == 2)
            {
                GameConfig.GetInstance().yellow++;
            }
            if (gift.score == 1)
            {
                GameConfig.GetInstance().red++;
            }

            if (gift.score == ColorSwitch.curColor)
            {
                score = 5;
                MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData("bonus", false));
            }
            else
            {
                score = 2;
                MSGCenter.GetInstance().RunListener("PLAY_EFFECT", new MicData("boom", false));
            }
            if (GameConfig.GetInstance().data.id == -1 || string.IsNullOrEmpty(GameConfig.GetInstance().data.lastTime))
            {
                score *= 10;
            }
            else
            {
                if (UserData.GetTime(GameConfig.GetInstance().data.lastTime).Date != System.DateTime.Now.Date)
                {
                    score *= 10;
                }
            }
            
            // The hit result is broadcast as a negative number, which separates gift points from
            // ring scores, while OneShootResultSp gets the positive value.
            MSGCenter.GetInstance().RunListener("Msg_HitResult", -score);
            GameConfig.GetInstance().OneShootResultSp(score);

            shoot = false;
            StayOnLiwu();
            StartCoroutine(StopAndMoveSp());
            other.GetComponent<Gift>().ShowBoom();
        }
    }

    /// <summary>
    /// Scores a shot by the 2D distance from hitPos to the target centre; converting the centre to
    /// a Vector2 drops z. Each band's upper bound counts as inside, so 0.07 gives 10 and 0.1 gives
    /// 9. GetHitPos also calls this before launch to choose the camera style.
    /// </summary>
    private int CalResult()
    {
        Vector2 arrowPos = new Vector2(hitPos.x, hitPos.y);
        if((GameConfig.GetInstance().GameMode == (int)GameModel.PVP && GameConfig.GetInstance().turn == 1) || GameConfig.GetInstance().GameMode == 1)
        {
            // With the aim aid held, the local player's shot off a special level is scored as dead
            // center, as GetHitPos and StayOnJianBa also snap it to the center.
            if (UserData.GetInstance().HaveMiaozhun() && !GameConfig.GetInstance().IsSpLevel())
            {
                arrowPos = new Vector2(GameConfig.GetInstance().JianBaCenter.position.x, GameConfig.GetInstance().JianBaCenter.position.y);
            }
        }  
        Vector2 origin = GameConfig.GetInstance().JianBaCenter.position;
        float dis = Vector2.Distance(arrowPos, origin);
        // The bands run from 11 at the centre down to 1, and anything past 0.6005 scores 0;
        // GetDisByHuan uses the same bounds in reverse.
        if (dis <= 0.043f)
        {
            return 11;
        }
        else if (dis <= 0.07f)
        {
            return 10;
        }
        else if (dis <= 0.1176f)
        {
            return 9;
        }
        else if (dis <= 0.1715f)
        {
            return 8;
        }
        else if (dis <= 0.2350f)
        {
            return 7;
        }
        else if (dis <= 0.2951f)
        {
            return 6;
        }
        else if (dis <= 0.3614f)
        {
            return 5;
        }
        else if (dis <= 0.4171f)
        {
            return 4;
        }
        else if (dis <= 0.4797f)
        {
            return 3;
        }
        else if (dis <= 0.5403f)
        {
            return 2;
        }
        else if (dis <= 0.6005f)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// After a hit, the camera pans to the target, holds for 3.4 seconds, and then swings back to
    /// the shooting spot. On the local player's turn in two-player mode it faces -40 degrees and
    /// uses the player-1 hand. Then it sends Msg_Ready. The sequence has the camera as its target,
    /// so a retry that kills the camera's tweens ends it.
    /// </summary>
    IEnumerator StopAndMove()
    {

        // The 0.5 s pause, on the scaled clock, leaves the arrow visibly stuck before the camera
        // leaves it.
        yield return new WaitForSeconds(0.5f);
        followCameraScript.StopFollow();
        followCameraScript.StopLook();
        // The camera moves to 0.4 right of and 2.5 in front of the centre; the sequence's 3.4 s
        // interval starts at the same time, so it holds there about 0.9 s after this 2.5 s tween
        // ends.
        Vector3 des = GameConfig.GetInstance().JianBaCenter.position + new Vector3(0.4f, 0, -2.5f);
        followCamera.DOMove(des, 2.5f).SetEase(Ease.OutSine);
        followCamera.DORotate(new Vector3(-1.5f, -8f, 2f), 2.5f);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(3.4f).AppendCallback(() =>
        {
            float z = 0;
            if (GameConfig.GetInstance().GameMode == (int)GameModel.PVP && GameConfig.GetInstance().turn == 1)
            {
                z = -40f;
                ManagerScene.CurScene.GetComponent<SceneGame>().handPlayer1.gameObject.SetActive(true);
            }
            else
            {
                z = 0;
                GameShare.Hand.gameObject.SetActive(true);
            }
            followCamera.DORotate(new Vector3(0, z, 0), 0.5f);
            MSGCenter.GetInstance().RunListener("Msg_JianbaDown", null);
            ManagerScene.CurScene.GetComponent<SceneBase>().Hero.SetActive(false);

            MSGCenter.GetInstance().RunListener("Msg_EnableJianbaMove", true);
        });
        // The return always goes to the fixed shooting position (0, 0.761, -35.85).
        seq.Append(followCamera.DOMove(new Vector3(0f, 0.761f, -35.85f), 0.5f).SetEase(Ease.OutSine));
        seq.AppendCallback(() =>
        {
            MSGCenter.GetInstance().RunListener("Msg_Ready", null);
        });
        seq.SetTarget(followCamera).SetAutoKill(true).Play();
    }
    /// <summary>
    /// Gift version of StopAndMove: the camera views from farther back and higher, at (0.8, 1.5,
    /// -5.5) from the centre. It always turns to yaw 0, shows the main hand and sends no
    /// Msg_JianbaDown.
    /// </summary>
    IEnumerator StopAndMoveSp()
    {
        yield return new WaitForSeconds(0.5f);
        followCameraScript.StopFollow();
        followCameraScript.StopLook();
        float dy = 1.5f;
        float dz = -5.5f;
        float dx = 0.8f;
        
        Vector3 des = GameConfig.GetInstance().JianBaCenter.position + new Vector3(dx, dy, dz);
        followCamera.DOMove(des, 2.5f).SetEase(Ease.OutSine);
        followCamera.DORotate(new Vector3(-1.5f, -8f, 2f), 2.5f);
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(3.4f).AppendCallback(() =>
        {

            followCamera.DORotate(new Vector3(0, 0, 0), 0.5f);
            GameShare.Hand.gameObject.SetActive(true);
            ManagerScene.CurScene.GetComponent<SceneBase>().Hero.SetActive(false);
            MSGCenter.GetInstance().RunListener("Msg_EnableJianbaMove", true);
        });
        seq.Append(followCamera.DOMove(new Vector3(0f, 0.761f, -35.85f), 0.5f).SetEase(Ease.OutSine));
        seq.AppendCallback(() =>
        {
            MSGCenter.GetInstance().RunListener("Msg_Ready", null);
        });
        seq.SetTarget(followCamera).SetAutoKill(true).Play();
    }
    public void GetHitPos(object data)
    {
        // Aim messages after landing are ignored so they cannot move a stuck arrow.
        if (!stay)
        {
            // Local shots: GameMode 1, or turn 1 in other modes. The message data must be a boxed
            // Vector3, since the unboxing cast throws for any other type.
            if (GameConfig.GetInstance().GameMode == 1 || GameConfig.GetInstance().turn == 1)
            {
                bool loveMode = GameConfig.GetInstance().IsSpLevel();
                hitPos = (Vector3)data;
                // The aim aid snaps the aim to the centre on normal levels, so CalResult below
                // returns 11.
                if (UserData.GetInstance().HaveMiaozhun() && !loveMode)
                {
                    hitPos = GameConfig.GetInstance().JianBaCenter.position;
                }

                float x = hitPos.x;
                float y;
                float len = GameConfig.ArrowStartLen;
                if (loveMode)
                {
                    mode = 1;
                }
                else
                {
                    if (GameConfig.GetInstance().BowRangeEnough)
                    {
                        // A full-range shot chooses the watch camera for 11. For 8 to 10 it uses a
                        // chance of (rings - 5) in 10, drawn from 0..9: 30% for 8, 40% for 9 and
                        // 50% for 10. Anything lower uses the chase camera.
                        int huanShu = CalResult();
                        if (huanShu >= 11)
                        {
                            mode = 2;
                        }
                        else if (huanShu >= 8)
                        {
                            int rand = Random.Range(0, 10);
                            if (rand < (huanShu - 5))
                            {
                                mode = 2;
                            }
                            else
                            {
                                mode = 1;
                            }
                        }
                        else
                        {
                            mode = 1;
                        }

                    }

                }


                // Launch height comes from the vertical angle between the hand's arrow point and
                // the aimed point, with x set to zero: |len × tan(angle)|. At 10 degrees that is
                // about 0.18 × ArrowStartLen, clamped to 0.8..10 and then raised by 0.6.
                Vector3 pre = hitPos - GameShare.Hand.GetComponent<CombineHero>().GetHandArrowPos();
                pre.x = 0;
                float angle = Vector3.Angle(pre, new Vector3(0f,0f,1f));

                y = Mathf.Abs(len * Mathf.Tan(angle * Mathf.Deg2Rad));
                x = Mathf.Clamp(x, -3, 3);
                y = Mathf.Clamp(y, 0.8f, 10);
                originPos = new Vector3(x, y + 0.6f, -GameConfig.PreLen + len);
                myTransform.position = originPos;
                if (!loveMode)
                {
                    if (!GameConfig.GetInstance().BowRangeEnough)
                    {
                        // A short-range shot starts 1.4 higher and is aimed below ground 2.5 past
                        // the target, so it falls short and hits LateUpdate's height check.
                        myTransform.position = originPos + new Vector3(0, 1.4f, 0);
                        hitPos = new Vector3(x, -2.5f, GameConfig.GetInstance().JianBaCenter.position.z + 2.5f);
                        dir = hitPos - originPos;
                        dir.Normalize();
                        // Setting up to -dir makes the model's local -Y axis point along the
                        // flight. The object stays hidden until Shoot activates it.
                        myTransform.up = -dir;
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        dir = hitPos - originPos;
                        dir.Normalize();
                        myTransform.up = -dir;
                        gameObject.SetActive(false);
                    }
                }
                else
                {
                    dir = hitPos - originPos;
                    dir.Normalize();
                    myTransform.up = -dir;
                    gameObject.SetActive(false);
                }

            }
            else if (GameConfig.GetInstance().GameMode == (int)GameModel.PVP && GameConfig.GetInstance().turn == 2)
            {
                // Opponent shots are scripted. The result is read from bulls, indexed from the end
                // by the number of shots left: HitNumPlayer1 4 gives index 0 and 0 gives index 4.
                // A random point is then placed at that ring's distance from the centre.
                int curShootIndex = 5 - GameConfig.GetInstance().HitNumPlayer1 - 1;
                int huan = GameConfig.GetInstance().bulls[curShootIndex];
                float dis = GetDisByHuan(huan);
                float rdAngle = Random.Range(0f, 359f) * Mathf.Deg2Rad;
                float dirx = Mathf.Cos(rdAngle) * dis;
                float diry = Mathf.Sin(rdAngle) * dis;
                hitPos = new Vector3(GameConfig.GetInstance().JianBaCenter.position.x + dirx , GameConfig.GetInstance().JianBaCenter.position.y + diry , GameConfig.GetInstance().JianBaCenter.position.z);
                float len = GameConfig.ArrowStartLen;
                Vector3 pre = hitPos - ManagerScene.CurScene.GetComponent<SceneGame>().handPlayer1.GetHandArrowPos();
                pre.x = 0;
                float angle = Vector3.Angle(pre, new Vector3(0f, 0f, 1f));
                diry = Mathf.Abs(len * Mathf.Tan(angle * Mathf.Deg2Rad));
                // The launch x here is the offset from the centre, not a world x, clamped to ±3
                // like the local shot's x.
                dirx = Mathf.Clamp(dirx, -3, 3);
                diry = Mathf.Clamp(diry, 0.8f, 10);
                originPos = new Vector3(dirx, diry + 0.6f, -GameConfig.PreLen + len);
                myTransform.position = originPos;
                dir = hitPos - originPos;
                dir.Normalize();
                myTransform.up = -dir;
                gameObject.SetActive(false);
            }  
        }

    }
    /// <summary>
    /// Returns a random distance inside the band CalResult maps to the given ring: 9 gives 0.07 to
    /// 0.1176, and 0 or less gives 0.6005 to 1.
    /// </summary>
    public float GetDisByHuan(int huan)
    {
        if(huan >= 11)
        {
            return Random.Range(0f, 0.043f);
        }
        if (huan >= 10)
        {
            return Random.Range(0.043f, 0.07f);
        }
        if (huan >= 9)
        {
            return Random.Range(0.07f, 0.1176f);
        }
        if (huan >= 8)
        {
            return Random.Range(0.1176f, 0.1715f);
        }
        if (huan >= 7)
        {
            return Random.Range(0.1715f, 0.2350f);
        }
        if (huan >= 6)
        {
            return Random.Range(0.2350f, 0.2951f);
        }
        if (huan >= 5)
        {
            return Random.Range(0.2951f, 0.3614f);
        }
        if (huan >= 4)
        {
            return Random.Range(0.3614f, 0.4171f);
        }
        if (huan >= 3)
        {
            return Random.Range(0.4171f, 0.4797f);
        }
        if (huan >= 2)
        {
            return Random.Range(0.4797f, 0.5403f);
        }
        if (huan >= 1)
        {
            return Random.Range(0.5403f, 0.6005f);
        }
        return Random.Range(0.6005f, 1f);
    }


    /// <summary>
    /// Freezes the arrow where it is: stay stops Update, LateUpdate, Shoot, GetHitPos and triggers
    /// from acting on it, and the trail is destroyed.
    /// </summary>
    public void StopFly()
    {
        stay = true;
        shoot = false;
        if (eff)
        {
            Destroy(eff);
        }
    }
}

/*
 * Drives the robot client's full-screen overlays and popups from shared client state and from
 * network events. Start registers protocol and progress handlers on a Notifier. Hit and rune
 * handlers act at once, while own-team warnings are queued and taken one at a time in Update.
 * Update runs DoUpdate about every 0.1 seconds; DoUpdate reads ClientDataManager's robot data to
 * choose among the alive masks, the gray dead shader, the server-kill overlay, the revive popup
 * and the death overlay, and it shifts the warning widgets while the revive popup is up. Each
 * widget is built through UIWidgetFactory and kept in a field that also serves as its "is showing"
 * flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MaskManager : MonoBehaviour {
    /// <summary>
    /// Set in the inspector. DoUpdate turns it on while the robot is dead (except for robotType 5)
    /// and off while the robot is alive or out of a logged-in Gaming session.
    /// </summary>
    public Image grayShader;
    /// <summary>
    /// Each GameObject field here holds at most one live widget and is tested against null. Unity's
    /// overloaded comparison makes a destroyed object test as null, so a field reads as empty once
    /// its widget is gone, whether this class or something else destroyed it.
    /// </summary>
    private GameObject death;
    private GameObject reborn;
    private GameObject serverkill;
    private GameObject warning_1;
    private GameObject warning_2;
    private GameObject mask;
    private GameObject warning_yellow;
    private GameObject missle;
    private GameObject missleMask;
    private GameObject missle_hit;
    private GameObject rune;
    private Notifier notifier;
    /// <summary>
    /// Seconds since the last DoUpdate. Update adds frame time to it and DoUpdate resets it to 0.
    /// </summary>
    private float updateTimeSpan;
    private ClientDataManager data;
    /// <summary>
    /// Own-team warnings waiting to be shown. OnWarningEvent fills it and Update drains it.
    /// </summary>
    private Queue<WarningNotify> warning_queue;
    private GameObject reduceHPEffect;
    private GameObject hitEffect;
    /// <summary>
    /// True while CheckLowBlood's long HP-reduce effect is meant to run. It makes the low-HP entry
    /// and exit happen once per crossing instead of every tick. DestroyAliveMask clears it, and so
    /// does entering the Gaming progress state.
    /// </summary>
    public bool is_low_blood;
    private float death_timer;
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until this component's Start has run.
    /// </summary>
    public static MaskManager Instance {
        get;
        private set;
    }
    private void Start () {
        MaskManager.Instance = this;
        this.updateTimeSpan = 0f;
        // The ClientDataManager instance is cached here, so it must already exist when this Start
        // runs. Every later method reads robot and login state through this reference.
        this.data = ClientDataManager.Instance;
        this.notifier = new Notifier (ThreadPool.MainLoop);
        this.notifier.AddEvent (ProtoDef.WarningAck, new Action<RecvProtoEvent> (this.OnWarningEvent));
        this.notifier.AddEvent (ProtoDef.HitNotify, new Action<RecvProtoEvent> (this.OnHitNotify));
        this.notifier.AddEvent (ProtoDef.RuneNotify, new Action<RecvProtoEvent> (this.OnRuneNotify));
        this.notifier.AddEvent (EventDef.GameProgressNotify, new Action<GameProgressNotifyEvent> (this.OnGameProgressNotify));
        this.warning_queue = new Queue<WarningNotify> ();
        this.is_low_blood = false;
        this.death_timer = 0f;
    }

    /// <summary>
    /// Clearing the flag when Gaming starts means a low-HP flag left from earlier state cannot stop
    /// CheckLowBlood's first branch from showing the effect again.
    /// </summary>
    private void OnGameProgressNotify (GameProgressNotifyEvent ev) {
        if (ev.curProgress == (int)GameProgressStatus.Gaming) {
            is_low_blood = false;
        }
    }
    // Update is called once per frame
    private void Update () {
        // DoUpdate runs once this passes 0.1. At 60 frames per second that is about every sixth or
        // seventh frame, depending on float rounding of 1/60 steps.
        this.updateTimeSpan += Time.deltaTime;
        // The timer is capped just below 100 so it can't grow without bound while the robot stays
        // dead; only comparisons against small values like 2 seconds matter.
        if (this.death_timer < 100.0f) {
            this.death_timer += Time.deltaTime;
        }
        if ( this.updateTimeSpan > 0.1f ) {
            this.DoUpdate ();
        }
        // A queued warning is taken only when neither warning_yellow nor warning_1 exists, so
        // warnings appear one after another, and at most one is taken per frame.
        if (warning_queue.Count > 0 && warning_yellow == null && warning_1 == null) {
            WarningNotify warning_obj = warning_queue.Dequeue ();
            // The warning has already been dequeued, so while the server-kill overlay exists it is
            // discarded, not kept for later.
            if (serverkill != null) {
                return;
            }
            WarningAtSelfTeam2021 (warning_obj.type, warning_obj.robotID, warning_obj);
        }
    }
    private void DoUpdate ( ) {
        this.updateTimeSpan = 0f;
        // Outside a logged-in Gaming session all death and alive masks are removed and the gray
        // shader is hidden, so nothing remains on screen between sessions.
        if ( this.data.LoginStatus != (int)LoginStatusEnum.LOGIN || this.data.GameProgressStatus != (byte)GameProgressStatus.Gaming) {
            this.DestroyAllMask ();
            if (grayShader.IsActive () == true) {
                grayShader.gameObject.SetActive (false);
            }
            return;
        }

        // Alive branch: death_timer restarts, death-side widgets go, the gray shader is hidden and
        // low HP is checked. The steps from CheckServerKill onward are not reached.
        if ( this.data.rdata.robotStatus.survivalState == true ) {
            this.death_timer = 0f;
            this.DestroyDeathMask ();
            if (grayShader.IsActive () == true) {
                grayShader.gameObject.SetActive (false);
            }
            this.CheckLowBlood ();
            // Destroy takes effect at the end of the frame. On the tick where DestroyDeathMask
            // removed the revive popup, this.reborn still tests non-null, so the warnings move
            // back to 0 on a later tick.
            if (this.reborn == null) {
                if ( warning_1 != null) {
                    warning_1.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, 0f );
                }
                if ( warning_2 != null) {
                    // Every DoUpdate path that finds warning_2 removes it together with the shared
                    // mask.
                    GameObject.Destroy (warning_2);
                    if (mask != null) {
                        GameObject.Destroy (mask);
                    }
                }
                if ( warning_yellow != null) {
                    warning_yellow.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, 0f );
                }
                if ( missle != null ) {
                    missle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, 0f );
                }
            }
            return;
        } else {
            // Dead branch: the HP-reduce mask and low-HP flag are cleared, and the gray shader is
            // shown except for robotType 5.
            this.DestroyAliveMask ();
            if (data.rdata.robotType != 5) {
                if ( grayShader.IsActive () == false ) {
                    grayShader.gameObject.SetActive ( true );
                }
            }
        }

        // The server-kill overlay takes priority. While it exists, every warning, the shared mask
        // and the missile mask are removed, and the revive and death steps below are skipped.
        this.CheckServerKill ();

        if ( this.serverkill != null ) {
            if ( warning_1 != null) {
                GameObject.Destroy (warning_1);
                if (mask != null) {
                    GameObject.Destroy (mask);
                }
            }
            if ( warning_2 != null) {
                GameObject.Destroy (warning_2);
                if (mask != null) {
                    GameObject.Destroy (mask);
                }
            }
            if ( warning_yellow != null) {
                GameObject.Destroy (warning_yellow);
                if (mask != null) {
                    GameObject.Destroy (mask);
                }
            }
            if ( missle != null) {
                GameObject.Destroy (missle);
            }
            return;
        }

        // CheckReborn runs only when no server-kill overlay exists, and the popup it leaves
        // decides where the warnings sit.
        this.CheckReborn ();

        // While the revive popup is up, the remaining warnings and the missile mask are moved 210
        // units down. The else branch puts them back at 0.
        if ( this.reborn != null ) {
            if ( warning_1 != null) {
                warning_1.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
            }
            if ( warning_2 != null) {
                GameObject.Destroy (warning_2);
                if (mask != null) {
                    GameObject.Destroy (mask);
                }
            }
            if ( warning_yellow != null) {
                warning_yellow.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
            }
            if ( missle != null ) {
                missle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
            }
        } else {
            if ( warning_1 != null) {
                warning_1.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, 0f );
            }
            if ( warning_2 != null) {
                GameObject.Destroy (warning_2);
                if (mask != null) {
                    GameObject.Destroy (mask);
                }
            }
            if ( warning_yellow != null) {
                warning_yellow.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, 0f );
            }
            if ( missle != null ) {
                missle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, 0f );
            }
        }
        // Any warning or the revive popup holds back the death overlay. death_timer keeps counting
        // meanwhile, except when a revive popup closes and resets it.
        if ( warning_1 != null || warning_2 != null || warning_yellow != null || reborn != null ) {
            return;
        }

        if ( this.death == null &&  this.data.rdata.robotStatus.joinState == true ) {
            // The death overlay appears only after the robot has been dead for more than 2
            // seconds; death_timer restarts while the robot is alive and when a revive popup
            // closes, so that delay starts again.
            if ( this.death_timer > 2.0f ) {
                this.death = UIWidgetFactory.Instance.CreateDeath ();
            }
        }
    }

    /// <summary>
    /// Runs every dead tick, so the null check keeps it from stacking overlays. While deathSubState
    /// equals SUB_STATUS_KILLED_BY_SERVER and joinState is true, the overlay is shown and the death
    /// overlay and revive popup are removed, with the revive popup's cursor hidden. In any other
    /// state the overlay is removed.
    /// </summary>
    private void CheckServerKill ( ) {
        var status = this.data.rdata.robotStatus;
        if ( status.deathSubState == (int)ErrorCode.SUB_STATUS_KILLED_BY_SERVER && status.joinState == true ) {
            if ( this.serverkill == null ) {
                this.serverkill = UIWidgetFactory.Instance.CreateServerKill ();
            }

            if ( this.death != null ) {
                GameObject.Destroy (this.death);
            }

            if ( this.reborn != null ) {
                GameObject.Destroy (this.reborn);
                Utility.SetCursorVisible ( PopType.RevivePop, false );
            }
        } else {
            if ( this.serverkill != null ) {
                GameObject.Destroy (this.serverkill);
            }
        }
    }

    /// <summary>
    /// Picks the revive popup's mode each dead tick. If this robot has an HP_RESUME_ALL buff, the
    /// popup shows Reviving with the buff's left and max time. Otherwise, a connected, logged-in
    /// robot with isCanReliveByClient set gets ReviveReady. In every other case the popup is
    /// closed. Opening and closing are paired with SetCursorVisible true and false for RevivePop,
    /// and each open path also removes the death overlay.
    /// </summary>
    private void CheckReborn () {
        BuffData buff_data = Utility.GetBuffByRobotID ( this.data.rdata.robotID, (int)BuffEnum.HP_RESUME_ALL );
        if (buff_data != null) {
            if (this.reborn == null) {
                this.reborn = UIWidgetFactory.Instance.CreateReborn ();
                Utility.SetCursorVisible ( PopType.RevivePop, true );
            }
            if ( this.death != null ) {
                GameObject.Destroy (this.death);
            }
            // Called on every tick while the buff lasts, so the popup follows the buff's remaining
            // time.
            reborn.GetComponent<Reborn> ().Reviving (buff_data.buff_left_time, buff_data.buff_max_time);
        } else {
            if ( data.rdata.robotStatus.connState == true && data.LoginStatus == (int)LoginStatusEnum.LOGIN && data.rdata.robotStatus.isCanReliveByClient) {
                if (this.reborn == null) {
                    this.reborn = UIWidgetFactory.Instance.CreateReborn ();
                    Utility.SetCursorVisible ( PopType.RevivePop, true );
                }
                if ( this.death != null ) {
                    GameObject.Destroy (this.death);
                }
                reborn.GetComponent<Reborn> ().ReviveReady ();
            } else {
                if (this.reborn != null) {
                    GameObject.Destroy (this.reborn);
                    Utility.SetCursorVisible ( PopType.RevivePop, false );
                    death_timer = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Only hits on this client's robot count. Projectile, forbidden-projectile, rune and
    /// battle-missile hits show the HP-reduce mask with a remain time of 2. Pocket-missile,
    /// air-support and high-energy-shot hits show the hit-effect mask or restart its time. Other
    /// hit types do nothing.
    /// </summary>
    private void OnHitNotify (RecvProtoEvent ev) {
        Debuger.Log ( DebugLogEnum.GAMESERVICE, "收到扣血信息" );
        HitNotify hit = (HitNotify)ev.proto;
        if (this.data.rdata.robotID != hit.robot_id) {
            return ;
        }
        if ( hit.hit_type == (int)HitType.PROJECTILE_HIT || hit.hit_type == (int)HitType.PROJECTILE_HIT_FORBIDDEN ||
             hit.hit_type == (int)HitType.RUNE_HIT_ATTACK || hit.hit_type == (int)HitType.RUNE_HIT_DFFENSE ||
             hit.hit_type == (int)HitType.MISSLE_BATTLE) {
            if ( this.reduceHPEffect == null ) {
                this.reduceHPEffect = UIWidgetFactory.Instance.CreateHPReduceMask (this.gameObject.transform);
                this.reduceHPEffect.GetComponent<HittedTransAlpha> ().SetRemainTime (2f);
            } else {
                // At or below 20 percent HP, CheckLowBlood has given this mask the long remain
                // time of 420, so a hit must not cut it back to 2.
                if (this.IsLowBlood() == false) {
                    this.reduceHPEffect.GetComponent<HittedTransAlpha> ().SetRemainTime (2f);
                }
            }
        } else if ( hit.hit_type == (int)HitType.POCKET_MISSLE_HIT || hit.hit_type == (int)HitType.AIR_SUPPORT_HIT ||
                    hit.hit_type == (int)HitType.HIGH_ENERGE_SHOT) {
            if ( this.hitEffect == null ) {
                this.hitEffect = UIWidgetFactory.Instance.CreateHitEffectMask (this.gameObject.transform);
            } else {
                this.hitEffect.GetComponent<AttackedMask> ().ResetTime ();
            }
        }
    }

    /// <summary>
    /// Worked example with fixHP 400: the threshold is 80. curHP 80 sets is_low_blood and gives the
    /// HP-reduce mask a remain time of 420, creating the mask if needed. A later curHP of 81 clears
    /// the flag and shortens the mask to 2. robotType 5 returns before either test.
    /// </summary>
    private void CheckLowBlood () {
        if (data.rdata.robotType == 5) {
            return ;
        }
        if ( this.data.rdata.curHP <= this.data.rdata.fixHP * 0.2f && this.is_low_blood == false ) {
            is_low_blood = true;
            if ( this.reduceHPEffect == null ) {
                this.reduceHPEffect = UIWidgetFactory.Instance.CreateHPReduceMask (this.gameObject.transform);
                this.reduceHPEffect.GetComponent<HittedTransAlpha> ().SetRemainTime (420f);
            } else {
                this.reduceHPEffect.GetComponent<HittedTransAlpha> ().SetRemainTime (420f);
            }
        }

        if ( this.data.rdata.curHP > this.data.rdata.fixHP * 0.2f && is_low_blood == true ) {
            is_low_blood = false;
            if (this.reduceHPEffect != null) {
                this.reduceHPEffect.GetComponent<HittedTransAlpha> ().SetRemainTime (2f);
            }
        }
    }

    /// <summary>
    /// Same 20 percent test as CheckLowBlood on the current values, without the flag.
    /// </summary>
    private bool IsLowBlood () {
        return ( this.data.rdata.curHP <= this.data.rdata.fixHP * 0.2f );
    }

    /// <summary>
    /// Reports a missing module: a false in any strike flag or in any shooter detect flag checked
    /// for this robot type, or a false cap for HERO and STANDARD.
    /// </summary>
    private bool IsModuleOffline ()  {
        bool ret = false;
        // The first false among the first strikeNum strike flags returns true at once.
        for(int i = 0; i < this.data.rdata.robotModule.strikeNum; i++) {
            ret = this.data.rdata.robotModule.strike[i];
            if (ret == false) {
                return true;
            }
        }
        if (this.data.rdata.robotType == (int)RobotType.HERO) {
            ret = this.data.rdata.robotModule.bigShooterDetect;
            if (ret == false) {
                return true;
            }

            if (this.data.rdata.robotModule.hasExShooter == true) {
                ret = this.data.rdata.robotModule.smallShooterDetect[0];
                if (ret == false) {
                    return true;
                }
            }
        } else {
            // For non-HERO robots, smallShooterDetectNum decides how many small-shooter flags are
            // read: index 0 when it is at least 1, and index 1 as well when it is exactly 2.
            if ( this.data.rdata.robotModule.smallShooterDetectNum >= 1 ) {
                ret = this.data.rdata.robotModule.smallShooterDetect[0];
                if (ret == false) {
                    return true;
                }
            }
            if ( this.data.rdata.robotModule.smallShooterDetectNum == 2 ) {
                ret = this.data.rdata.robotModule.smallShooterDetect[1];
                if (ret == false) {
                    return true;
                }
            }

        }

        // For HERO and STANDARD, cap alone decides at this point, and a false cap returns true.
        // For any other type ret holds the last flag read, which passed, so the method returns
        // false. The exception is when no flag was read at all (strikeNum 0 and
        // smallShooterDetectNum 0): ret is still its initial false and the method returns true.
        if ( this.data.rdata.robotType == (int)RobotType.HERO || this.data.rdata.robotType == (int)RobotType.STANDARD ) {
            ret = this.data.rdata.robotModule.cap;
        }
        return !ret;
    }

    /// <summary>
    /// Heat check by type. SENTRY compares the second small pair, unless it has no small shooter.
    /// STANDARD compares the first small pair, or both small pairs when hasExShooter is set. HERO
    /// compares the big pair, or the big pair and the second small pair when hasExShooter is set.
    /// Any case not matched, such as a STANDARD with two detectors and no hasExShooter, falls
    /// through to false.
    /// </summary>
    private bool IsOverHeat () {
        if ( this.data.rdata.robotType == (int)RobotType.SENTRY ) {
            if ( this.data.rdata.robotModule.smallShooterDetectNum == 0 ) {
                return false;
            }
            return ( this.data.rdata.smallCurHeat2 > this.data.rdata.smallFixHeat2 );
        } else if ( this.data.rdata.robotType == (int)RobotType.STANDARD ) {
            if ( this.data.rdata.robotModule.smallShooterDetectNum == 1 ) {
                return ( this.data.rdata.smallCurHeat > this.data.rdata.smallFixHeat );
            } else if ( this.data.rdata.robotModule.hasExShooter == true ) {
                return ( this.data.rdata.smallCurHeat > this.data.rdata.smallFixHeat || this.data.rdata.smallCurHeat2 > this.data.rdata.smallFixHeat2 );
            }
        } else if ( this.data.rdata.robotType == (int)RobotType.HERO ) {
            if ( this.data.rdata.robotModule.smallShooterDetectNum == 1 ) {
                return ( this.data.rdata.bigCurHeat > this.data.rdata.bigFixHeat );
            } else if ( this.data.rdata.robotModule.hasExShooter == true ) {
                return ( this.data.rdata.bigCurHeat > this.data.rdata.bigFixHeat || this.data.rdata.smallCurHeat2 > this.data.rdata.smallFixHeat2 );
            }
        }
        return false;
    }

    /// <summary>
    /// Example: curPower 85 with fixPower 80 gives true only while cachePower is 0 or below; with
    /// cachePower 10 it gives false. SENTRY always gives false.
    /// </summary>
    private bool IsOverPower () {
        if (this.data.rdata.robotType == (int)RobotType.SENTRY) {
            return false;
        } else {
            return ( this.data.rdata.curPower > this.data.rdata.fixPower && this.data.rdata.cachePower <= 0.0f );
        }
    }

    private bool IsOverSpeed () {
        var data = this.data.rdata;
        // num counts detected shooters. 1 or 2 picks a helper, and 0 or more than 2 gives false.
        int num = data.robotModule.smallShooterDetectNum + data.robotModule.bigShooterDetectNum;
        if (num == 1) {
            return CheckSingleShooter();
        } else if (num == 2) {
            return CheckDoubleShooter();
        }

        return false;
    }

    /// <summary>
    /// HERO compares the big shooter's pair and every other type compares the first small pair.
    /// </summary>
    private bool CheckSingleShooter () {
        var data = this.data.rdata;
        float speed = 0.0f;
        float max_speed = 0.0f;
        if (data.robotType == (int)RobotType.HERO) {
            speed = data.bigSpeed;
            max_speed = data.bigFixSpeed;
        } else {
            speed = data.smallSpeed;
            max_speed = data.smallFixSpeed;
        }

        if ( speed > max_speed ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only HERO and STANDARD fill the values. For other types all four stay 0, and 0 &gt; 0 is
    /// false, so the method returns false.
    /// </summary>
    private bool CheckDoubleShooter () {
        var data = this.data.rdata;
        float speed = 0.0f;
        float max_speed = 0.0f;
        float speed_2 = 0.0f;
        float max_speed_2 = 0.0f;

        if (data.robotType == (int)RobotType.HERO) {
            speed = data.bigSpeed;
            max_speed = data.bigFixSpeed;
            speed_2 = data.smallSpeed2;
            max_speed_2 = data.smallFixSpeed2;
        }

        if (data.robotType == (int)RobotType.STANDARD) {
            speed = data.smallSpeed;
            max_speed = data.smallFixSpeed;
            speed_2 = data.smallSpeed2;
            max_speed_2 = data.smallFixSpeed2;
        }

        if ( speed > max_speed || speed_2 > max_speed_2 ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// robot_id is the struck unit. When it is not on the client's team, the TEAM_OUTPOST and
    /// ARMOR_GUARD ids replace any existing tip with a new one labelled by GetTeamID. When it is on
    /// the client's team, the missile mask item is created once and then updated, and the block
    /// mask is shown. TEAM_OUTPOST ids give both a time of 10 and ARMOR_GUARD ids a time of 5.
    /// </summary>
    public void OnMissleHitNotify (int team_id, int robot_id) {
        if ( Utility.GetTeamByRobotId ( robot_id ) != data.ClientTeamID ) {
            if ( robot_id == (int)RobotID.RPID_TEAM_OUTPOST || robot_id == (int)RobotID.BPID_TEAM_OUTPOST) {
                if ( this.missle_hit != null) {
                    GameObject.Destroy (this.missle_hit);
                }
                this.missle_hit = UIWidgetFactory.Instance.CreateMissleTipItem ();

                // Unity UI draws later siblings on top, so moving the revive popup last keeps it
                // above the new tip.
                if ( this.reborn != null ) {
                    reborn.gameObject.transform.SetAsLastSibling ();
                }
                this.missle_hit.GetComponent<MissileItem> ().SetDartHitBase ( this.GetTeamID ( robot_id ) );
            }

            if ( robot_id == (int)RobotID.RPID_ARMOR_GUARD || robot_id == (int)RobotID.BPID_ARMOR_GUARD) {
                if ( this.missle_hit != null) {
                    GameObject.Destroy (this.missle_hit);
                }
                this.missle_hit = UIWidgetFactory.Instance.CreateMissleTipItem ();

                if ( this.reborn != null ) {
                    reborn.gameObject.transform.SetAsLastSibling ();
                }
                this.missle_hit.GetComponent<MissileItem> ().SetDartHitOutpost ( this.GetTeamID ( robot_id ) );
            }

        } else {
            if ( robot_id == (int)RobotID.RPID_TEAM_OUTPOST || robot_id == (int)RobotID.BPID_TEAM_OUTPOST) {
                if ( this.missle == null) {
                    this.missle = UIWidgetFactory.Instance.CreateMissleMaskItem ();
                    if ( this.reborn != null ) {
                        // Matches DoUpdate's 210-unit downward shift while the revive popup is up.
                        missle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                    }
                    this.missle.GetComponent<MissileHitMask> ().SetDartHitBase ( Utility.GetTeamByRobotId ( robot_id ) );
                    this.missle.GetComponent<MissileHitMask> ().SetTime (10f);
                } else {
                    if ( this.reborn != null ) {
                        missle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                    }
                    this.missle.GetComponent<MissileHitMask> ().SetDartHitBase ( Utility.GetTeamByRobotId ( robot_id ) );
                    this.missle.GetComponent<MissileHitMask> ().SetTime (10f);
                }

                if ( this.missleMask == null) {
                    this.missleMask = UIWidgetFactory.Instance.CreateMissleBlockMask ();
                    this.missleMask.GetComponent<MissileBlockMask> ().SetTime (10f);
                } else {
                    this.missleMask.GetComponent<MissileBlockMask> ().SetTime (10f);
                }
                if ( this.missleMask != null ) {
                    // Moving the block mask to the first sibling draws it beneath the other
                    // widgets under the same parent.
                    missleMask.transform.SetAsFirstSibling ();
                }
            }

            if ( robot_id == (int)RobotID.RPID_ARMOR_GUARD || robot_id == (int)RobotID.BPID_ARMOR_GUARD) {
                if ( this.missle == null) {
                    this.missle = UIWidgetFactory.Instance.CreateMissleMaskItem ();
                    if ( this.reborn != null ) {
                        missle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                    }
                    this.missle.GetComponent<MissileHitMask> ().SetDartHitOutpost ( Utility.GetTeamByRobotId ( robot_id ) );
                    this.missle.GetComponent<MissileHitMask> ().SetTime (5f);
                } else {
                    if ( this.reborn != null ) {
                        missle.GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                    }
                    this.missle.GetComponent<MissileHitMask> ().SetDartHitOutpost ( Utility.GetTeamByRobotId ( robot_id ) );
                    this.missle.GetComponent<MissileHitMask> ().SetTime (5f);
                }

                if ( this.missleMask == null) {
                    this.missleMask = UIWidgetFactory.Instance.CreateMissleBlockMask ();
                    this.missleMask.GetComponent<MissileBlockMask> ().SetTime (5f);
                } else {
                    this.missleMask.GetComponent<MissileBlockMask> ().SetTime (5f);
                }
                if ( this.missleMask != null ) {
                    missleMask.transform.SetAsFirstSibling ();
                }
            }
        }
    }

    private void DestroyAllMask () {
        this.DestroyDeathMask ();
        this.DestroyAliveMask ();
    }

    /// <summary>
    /// The hit-effect mask is left in place. Clearing is_low_blood lets CheckLowBlood show the long
    /// effect again at the next low-HP crossing.
    /// </summary>
    private void DestroyAliveMask () {
        if ( this.reduceHPEffect != null) {
            GameObject.Destroy (this.reduceHPEffect);
        }
        is_low_blood = false;
    }

    /// <summary>
    /// The revive popup's cursor is hidden together with the popup, matching CheckReborn's pairing.
    /// </summary>
    private void DestroyDeathMask () {
        if ( this.death != null ) {
            GameObject.Destroy (this.death);
        }
        if ( this.reborn != null ) {
            GameObject.Destroy (this.reborn);
            Utility.SetCursorVisible ( PopType.RevivePop, false );
        }
        if( this.serverkill != null) {
            GameObject.Destroy (this.serverkill);
        }
    }

    /// <summary>
    /// Own-team warnings are queued for Update. The others go to WarningAtEnemyTeam, which returns
    /// at once, so they show nothing.
    /// </summary>
    private void OnWarningEvent ( RecvProtoEvent ev ) {
        WarningNotify warning_ack = (WarningNotify)ev.proto;
        if (this.data.ClientTeamID == warning_ack.team) {
            this.warning_queue.Enqueue (warning_ack);
            return;
        } else {
            this.WarningAtEnemyTeam ( warning_ack.type );
        }
    }

    /// <summary>
    /// First removes the death, revive, server-kill and HP-reduce widgets. Levels 1, 2 and 3 then
    /// show yellow, red or orange warnings, each created once and restarted afterwards. For another
    /// robot's warning, level 2 and 3 get the shorter times 2 and 3.
    /// </summary>
    private void WarningAtSelfTeam ( int level, int robotid ) {
        this.DestroyAllMask();
        if ( level == 1 ) {
            if ( this.warning_1 == null ) {
                this.warning_1 = UIWidgetFactory.Instance.CreateWarningMask (WaringType.YELLOW);
            } else {
                this.warning_1.GetComponent<MaskWaring> ().ResetTime ();
            }
        } 
        if ( level == 2 ) {
            if ( this.warning_2 == null ) {
                this.warning_2 = UIWidgetFactory.Instance.CreateWarningMask (WaringType.RED);
            } else {
                this.warning_2.GetComponent<MaskWaring> ().ResetTime ();
            }

            if ( robotid != this.data.rdata.robotID ) {
                this.warning_2.GetComponent<MaskWaring> ().SetTime (2f);
            }
        }
        if ( level == 3 ) {
            if ( this.warning_yellow == null ) {
                this.warning_yellow = UIWidgetFactory.Instance.CreateWarningMask (WaringType.ORANGE);
            } else {
                this.warning_yellow.GetComponent<MaskWaring> ().ResetTime ();
            }

            if ( robotid != this.data.rdata.robotID ) {
                this.warning_yellow.GetComponent<MaskWaring> ().SetTime (3f);
            }
        }
        if ( robotid == this.data.rdata.robotID ) {
            // Example: warningCredit 1 gives the red-card message, 4 gives the yellow-card message
            // and 6 gives none. Only warnings about this client's own robot get a message.
            if ( this.data.rdata.warningCredit <= 2 ) {
                MessageCenter.ShowRedPop (LanguageManager.GetString ("Message_RedCard"));
            } else if ( this.data.rdata.warningCredit <= 5 ) {
                MessageCenter.ShowRedPop (LanguageManager.GetString ("Message_YellowCard"));
            }
        }
    }

    /// <summary>
    /// Used by Update for queued warnings. The death and server-kill overlays are removed first.
    /// Level 2 shows a RED warning held in warning_yellow, and level 1 a YELLOW one in warning_1
    /// driven by BothMaskWaring. Each is created once and later refreshed with SetParm and
    /// ResetTime, and both share the mask widget. Any other level reaches only the credit message.
    /// Update waits for these two fields to be empty, so a queued warning shows only after the
    /// previous one's widget is gone.
    /// </summary>
    private void WarningAtSelfTeam2021 ( int level, int robotid, WarningNotify param ) {
        if (this.death != null) {
            GameObject.Destroy (this.death);
        }
        if (this.serverkill != null) {
            GameObject.Destroy (this.serverkill);
        }
        if ( level == 2 ) {
            if ( this.warning_yellow == null ) {
                this.warning_yellow = UIWidgetFactory.Instance.CreateWarningMask (WaringType.RED);
                if ( reborn != null ) {
                    this.warning_yellow.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                }
                this.warning_yellow.GetComponent<MaskWaring> ().SetParm (param);
            } else {
                if ( reborn != null ) {
                    warning_yellow.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                }
                this.warning_yellow.GetComponent<MaskWaring> ().SetParm (param);
                this.warning_yellow.GetComponent<MaskWaring> ().ResetTime ();
            }

            // For a warning about another robot, SetParmNotMe is applied after SetParm with the
            // same param.
            if ( robotid != this.data.rdata.robotID ) {
                if ( reborn != null ) {
                    warning_yellow.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                }
                this.warning_yellow.GetComponent<MaskWaring> ().SetParmNotMe (param);
            }

            if ( this.mask == null ) {
                this.mask = UIWidgetFactory.Instance.CreateMask ();
                this.mask.GetComponent<MaskShowControl> ().SetParm (param);
            } else {
                this.mask.GetComponent<MaskShowControl> ().SetParm (param);
                this.mask.GetComponent<MaskShowControl> ().ResetTime ();
            }
            if ( robotid != this.data.rdata.robotID ) {
                this.mask.GetComponent<MaskShowControl> ().SetParmNotMe (param);
            }
            // The shared mask goes to the first sibling so the warning widgets draw over it.
            if ( mask != null) {
                mask.transform.SetAsFirstSibling ();
            }
        } else if ( level == 1 ) {
            if ( this.warning_1 == null ) {
                this.warning_1 = UIWidgetFactory.Instance.CreateWarningMask (WaringType.YELLOW);
                if ( reborn != null ) {
                    warning_1.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                }
                this.warning_1.GetComponent<BothMaskWaring> ().SetParm (param);
            } else {
                if ( reborn != null ) {
                    this.warning_1.transform.Find ("warningBg").GetComponent<RectTransform> ().anchoredPosition = new Vector2 ( 0f, -210f );
                }
                this.warning_1.GetComponent<BothMaskWaring> ().SetParm (param);
                this.warning_1.GetComponent<BothMaskWaring> ().ResetTime ();
            }
            if ( this.mask == null ) {
                this.mask = UIWidgetFactory.Instance.CreateMask ();
                this.mask.GetComponent<MaskShowControl> ().SetParm (param);
            } else {
                this.mask.GetComponent<MaskShowControl> ().SetParm (param);
                this.mask.GetComponent<MaskShowControl> ().ResetTime ();
            }
            if ( mask != null) {
                mask.transform.SetAsFirstSibling ();
            }
        }

        if ( robotid == this.data.rdata.robotID ) {
            if ( this.data.rdata.warningCredit <= 2 ) {
                MessageCenter.ShowRedPop (LanguageManager.GetString ("Message_RedCard"));
            } else if ( this.data.rdata.warningCredit <= 5 ) {
                MessageCenter.ShowRedPop (LanguageManager.GetString ("Message_YellowCard"));
            }
        }
    }

    private void WarningAtEnemyTeam ( int level ) {
        return ;
    }

    /// <summary>
    /// Example: 5 gives RED, 105 gives BLUE, and an id outside 1–11 and 101–111, such as 50, falls
    /// back to RED.
    /// </summary>
    private int GetTeamID ( int robotid ) {
        if (robotid >= 1 && robotid <= 11 ) {
            return (int)TeamColor.RED;
        } else if ( robotid >= 101 && robotid <= 111 ) {
            return (int)TeamColor.BLUE;
        }
        return (int)TeamColor.RED;
    }

    /// <summary>
    /// enemy is set for the other side's rune: runeId 1 for a red client and runeId 0 for a blue
    /// one. Own-rune state changes show a middle message. For an enemy rune, a matching change
    /// returns from the whole handler, which also skips every later step for that notify, rune item
    /// creation included.
    /// </summary>
    private void OnRuneNotify ( RecvProtoEvent ev ) {
        RuneNotify rune_notify = (RuneNotify)ev.proto;
        string enemy = string.Empty;
        if ( this.data.ClientTeamID == (int)TeamColor.RED && rune_notify.runeId == 1 ) {
            enemy = "敌方";
        }
        if (this.data.ClientTeamID == (int)TeamColor.BLUE && rune_notify.runeId == 0 ) {
            enemy = "敌方";
        }
        int sum = rune_notify.ringSum;
        int atkBuffVal = rune_notify.atkBuffVal;
        int defBuffVal = rune_notify.defBuffVal;
        if ( rune_notify.preState == (int)RuneStatusEnum.SMALL_BULDING && rune_notify.state == (int)RuneStatusEnum.SMALL_ACTIVATED ) {
            if ( enemy == "敌方" ) {
                return;
            }
            MessageCenter.ShowMiddleGreen (LanguageManager.GetString ("Rune_SmallRuneAvailable"));
        }

        if ( rune_notify.preState == (int)RuneStatusEnum.SMALL_ACTIVATED || rune_notify.preState == (int)RuneStatusEnum.SMALL_ACTIVATING ) {
            if ( rune_notify.state == (int)RuneStatusEnum.SMALL_BULDING ) {
                if ( enemy == "敌方" ) {
                    return;
                }
                MessageCenter.ShowMiddleGreen (LanguageManager.GetString ("Message_SmallEnergyDisable"));
            }
        }
        // Any existing rune item is replaced by a new one, and the revive popup is moved last so
        // it stays drawn on top.
        if ( rune_notify.state == 4 ) {
            if ( this.rune != null ) {
                GameObject.Destroy (this.rune);
            }
            this.rune = UIWidgetFactory.Instance.CreateBigRuneItem ();
            if (this.reborn != null) {
                reborn.gameObject.transform.SetAsLastSibling ();
            }
            this.rune.GetComponent<RuneItem> ().SetSmallRune (rune_notify.runeId);
        }

        if ( rune_notify.preState == (int)RuneStatusEnum.SMALL_BULDING && rune_notify.state == (int)RuneStatusEnum.BIG_ACTIVATED ) {
            if ( enemy == "敌方" ) {
                return;
            }
            MessageCenter.ShowMiddleGreen (LanguageManager.GetString ("Rune_AdvancedRuneAvailable"));
        }

        if ( rune_notify.preState == (int)RuneStatusEnum.BIG_ACTIVATED || rune_notify.preState == (int)RuneStatusEnum.BIG_ACTIVATING ) {
            if ( rune_notify.state == (int)RuneStatusEnum.SMALL_BULDING ) {
                if ( enemy == "敌方" ) {
                    return;
                }
                MessageCenter.ShowMiddleGreen (LanguageManager.GetString ("Message_BigEnergyDisable"));
            }
        }

        if ( rune_notify.state == 9 ) {
            if ( this.rune != null ) {
                GameObject.Destroy (this.rune);
            }
            this.rune = UIWidgetFactory.Instance.CreateBigRuneItem ();
            if (this.reborn != null) {
                reborn.gameObject.transform.SetAsLastSibling ();
            }
            this.rune.GetComponent<RuneItem> ().SetBigRune (rune_notify.runeId, sum, atkBuffVal, defBuffVal);
        }
    }

    /// <summary>
    /// The null check covers destruction before Start ran, when no notifier exists yet.
    /// </summary>
    private void OnDestroy () {
        if (this.notifier != null) {
            this.notifier.Clear ();
        }
    }
}

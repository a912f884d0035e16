/*
 * Shows a countdown warning that destroys its GameObject when its timer runs out. Each frame it
 * rewrites a localized message, picked by side and by whether the warning concerns the local
 * robot. SetParm or SetParmNotMe loads the notify data and picks the self or others mask time. The
 * timer then runs in Update, and the text is rebuilt from the remaining whole seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MaskWaring : MonoBehaviour {

    public Text title;

    public Text messageTime;

    public Text showTime;

    public int aliveTime;
    private float timing;

    private bool isme;

    private int robotid;

    private int reduce_hp_percent;

    /// <summary>
    /// Start runs before the first Update but after any setup calls made in the spawning frame. If
    /// SetTime runs first, Start resets timing to the truncated lifetime, so SetTime(2.7) ends up
    /// as 2.
    /// </summary>
    void Start() {
        timing = aliveTime;
    }

    void Update() {
        timing -= Time.deltaTime;
        if(timing <= 0) {
            Destroy(gameObject);
            return;
        }
        // Ceil keeps the display at 1s instead of 0s in the last fraction of a second; for
        // example, 0.3 left shows 1s.
        showTime.text = Mathf.Ceil(timing)+"s";
        if(isme)
        {
            // IDs below 100 use the red keys with the ID as it is. Other IDs use the blue keys
            // with 100 subtracted, so 103 shows as 3. When the local robot is 6 (red keys) or 106
            // (blue keys), the percent argument is 0.
            if(robotid < 100)
            {
                if (ClientDataManager.Instance.rdata.robotID == 6)
                {
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_red"), robotid, 0, Mathf.Ceil(timing));
                }else
                {
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_red"), robotid, reduce_hp_percent, Mathf.Ceil(timing));
                }
                
            }else
            {
                if (ClientDataManager.Instance.rdata.robotID == 106)
                {
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_blue"), robotid-100, 0, Mathf.Ceil(timing));
                }
                else
                {
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_2021_blue"), robotid-100, reduce_hp_percent, Mathf.Ceil(timing));
                }
            }
            Debuger.Log(DebugLogEnum.GAMESERVICE, messageTime.text);
        }else
        {
            // For others' warnings the percent argument is a fixed 5 rather than the stored
            // reduce_hp_percent, and nothing is logged.
            if (robotid < 100)
            {
                if (ClientDataManager.Instance.rdata.robotID == 6)
                {
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_Notme_2021_red"), robotid, 0, Mathf.Ceil(timing));
                }else
                {
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_Notme_2021_red"), robotid, 5, Mathf.Ceil(timing));
                }
            }else
            {
                if(ClientDataManager.Instance.rdata.robotID == 106)
                {
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_Notme_2021_blue"), robotid-100, 0, Mathf.Ceil(timing));
                }
                else
                {
                    messageTime.text = string.Format(LanguageManager.GetString("Message_YellowWarning_Notme_2021_blue"), robotid-100, 5, Mathf.Ceil(timing));
                }
            }
        }
    }

    public void ResetTime() {
        timing = aliveTime;
    }

    public void SetTime(float _time) {
        timing = _time;
        aliveTime = (int)_time;
    }

    internal void SetParm(WarningNotify p) {
        isme = true;
        reduce_hp_percent = p.hpChangePercent;
        aliveTime = p.maskTimeSelf;
        timing = aliveTime;
        robotid = p.robotID;
    }

    internal void SetParmNotMe(WarningNotify p) {
        isme = false;
        reduce_hp_percent = p.hpChangePercent;
        aliveTime = p.maskTimeOthers;
        timing = aliveTime;
        robotid = p.robotID;
    }
}

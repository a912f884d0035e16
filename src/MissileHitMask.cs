/*
 * Shows a countdown banner for a dart hit and destroys its GameObject when the timer ends. SetTime
 * adds to the remaining time, which starts at 0, and the title is set from the team argument.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MissileHitMask : MonoBehaviour {

    public Text title;

    public Text messageTime;

    public Text showTime;

    private float timing;

    private int reduce_hp_percent;

    void Start() {
    }

    void Update() {
        timing -= Time.deltaTime;
        if (timing <= 0) {
            Destroy(gameObject);
            return;
        }
        // Rounds up, so 0.2 seconds left still shows 1s.
        showTime.text = Mathf.Ceil(timing).ToString()+"s";
    }

    public void SetTime(float _time) {
        timing += _time;
    }

    /// <summary>
    /// Any team other than 1, including 0, gets the blue-hits-red text; SetDartHitOutpost follows
    /// the same rule.
    /// </summary>
    public void SetDartHitBase(int teamid)
    {
        // 1 红方
        if(teamid == 1)
        {
            title.text = LanguageManager.GetString("Message_RedDartHitBlueBase");
        }else
        {
            title.text = LanguageManager.GetString("Message_BlueDartHitRedBase");
        }
    }

    public void SetDartHitOutpost(int teamid)
    {
        // 1 红方
        if (teamid == 1)
        {
            title.text = LanguageManager.GetString("Message_RedDartHitBlueOutpost");
        }
        else
        {
            title.text = LanguageManager.GetString("Message_BlueDartHitRedOutpost");
        }
    }
}

/*
 * Displays one buff: an icon, a circle and a countdown text. RobotBuffGrid calls Init when it
 * creates the item, then SetLevel, SetMaxTime, SetTime and SetVisible on updates, and SetDestroy
 * on removal. Init hides the icon when the sprite lookup returns null, and picks the circle colour
 * from max_time. SetTime refreshes the countdown and circle fill only when max_time is positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class RobotBuffItem : MonoBehaviour
{
    public int id;

    public int tid;

    public int level;

    public Image bg;

    public Image circle;

    public Image icon;

    public Text cooldown;


    /// <summary>
    /// Remaining time from the latest Init or SetTime; it is never counted down here.
    /// </summary>
    float m_time;

    /// <summary>
    /// A value of -1 selects the cyan circle in Init.
    /// </summary>
    float max_time;

    /// <summary>
    /// Starts true, as a new item is active: SetVisible(true) on it returns early and
    /// SetVisible(false) really hides it.
    /// </summary>
    bool visible = true;

    public void Init(int _id, int _tid, float _time, float _max_time, int _level, string sp)
    {
        m_time = _time; //showtime
        max_time = _max_time;
        level = _level;

        id = _id;
        tid = _tid;

        Sprite im = GetSprite(sp);
        if (im != null)
        {
            if (!icon.gameObject.activeSelf)
                icon.gameObject.SetActive(true);
            icon.sprite = im;
        }
        else
        {
            if (icon.gameObject.activeSelf)
                icon.gameObject.SetActive(false);
        }

        // Only exactly -1 selects cyan; any other value, including 0, selects the green circle.
        if (max_time != -1f)
        {
            circle.sprite = SpriteManager.Get("buff_2020_cirle_green");
        }
        else
        {
            circle.sprite = SpriteManager.Get("buff_2020_cirle_cyan");
        }
    }

    public void ChangeSprite(string sp)
    {
        // Same rule as Init: the icon object is activated for a found sprite and deactivated when
        // the lookup returns null.
        Sprite im = GetSprite(sp);
        if(im != null)
        {
            if (!icon.gameObject.activeSelf)
                icon.gameObject.SetActive(true);
            icon.sprite = im;
        }
        else
        {
            if (icon.gameObject.activeSelf)
                icon.gameObject.SetActive(false);
        }
    }
    Sprite GetSprite(string sp)
    {
        return SpriteManager.Get(sp);
    }
    void Update()
    {
        
            
    }

    public void SetTime(float _time)
    {
        m_time = _time;

        // Example: m_time 3.2 and max_time 10 show "4s" and a fill of 0.32. A maximum of zero or
        // less leaves both untouched, which also avoids dividing by it.
        if(max_time > 0)
        {
            cooldown.text = Mathf.Ceil(m_time)+"s";
            circle.fillAmount = m_time <= 0? 0f: m_time / max_time;
        }
    }
    public void SetMaxTime(float _maxtime)
    {
        max_time = _maxtime;
    }
    public void SetLevel(int _level)
    {
        level = _level;
    }

    public void SetVisible(bool _visible)
    {
        if (visible == _visible) return;
        visible = _visible;
        if (visible)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetDestroy()
    {
        GameObject.Destroy(gameObject);
    }
};

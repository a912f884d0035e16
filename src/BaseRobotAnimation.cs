/*
 * Plays a number of one-second pulses on every child Image: each pulse fades alpha from 1 to 0
 * while scaling from 1 to 1.5, then resets. Start(int) sets the pulse count, and Stop clears the
 * count and hides the images.
 */
using UnityEngine;
using UnityEngine.UI;

public class BaseRobotAnimation : MonoBehaviour
{
    private Image[] imgs;
    private float tickTiming = 0;
    /// <summary>
    /// Pulses left; zero with tickTiming at 1 means idle.
    /// </summary>
    private int m_count = 0;

    // Use this for initialization
    void Start()
    {
        tickTiming = 1;
        imgs = GetComponentsInChildren<Image>();
        foreach (var img in imgs)
        {
            img.color = Color.clear;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (m_count == 0 && tickTiming == 1)
        {
            return;
        }
        tickTiming -= Time.deltaTime;
        if (tickTiming <= 0)
        {
            // A finished pulse lowers the count; at zero the images are hidden, otherwise they
            // reset to white at scale 1 for the next pulse. For example, Start(2) plays two
            // pulses, then hides them.
            m_count -= 1;
            tickTiming = 1;
            if (m_count == 0 && tickTiming == 1)
            {
                foreach (var img in imgs)
                {
                    img.color = Color.clear;
                }
            }
            else
            {
                foreach (var img in imgs)
                {
                    img.color = Color.white;
                    img.rectTransform.localScale = Vector3.one;
                }
            }
        }
        else
        {
            var scale = (1 - tickTiming) * 0.5f + 1;
            foreach (var img in imgs)
            {
                img.color = new Color(1, 1, 1, tickTiming);
                img.rectTransform.localScale = new Vector3(scale, scale, scale);
            }
        }
    }

    /// <summary>
    /// Overloads Unity's Start name; it only sets the count, so pulses begin on the next Update.
    /// </summary>
    public void Start(int count)
    {
        m_count = count;
    }

    public void Stop()
    {
        m_count = 0;
        tickTiming = 1;
        if (imgs != null)
        {
            foreach (var img in imgs)
            {
                img.color = Color.clear;
            }
        }
    }
}

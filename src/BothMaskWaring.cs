/*
 * Shows a yellow-card countdown. SetParm loads the duration and robot id; each Update then
 * subtracts frame time, rewrites both texts and destroys the object once time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 黄牌警告：倒计时 maskTimeSelf 秒，显示被警告的机器人编号与剩余秒数，到时自行销毁
/// </summary>
public class BothMaskWaring : MonoBehaviour
{
    public Text messageTime;
    public Text showTime;
    private int m_aliveTime;
    private float m_timing;
    private int m_robotid;

    void Update()
    {
        m_timing -= Time.deltaTime;
        if (m_timing <= 0)
        {
            Destroy(gameObject);
            return;
        }
        // Ceil rounds up, so 2.3 s left shows as "3s".
        showTime.text = Mathf.Ceil(m_timing) + "s";
        // Robot id modulo 100 drops the team offset, so robot 103 shows as 3.
        messageTime.text = string.Format(LanguageManager.GetString("Message_YellowCardWarning"), m_robotid % 100, Mathf.Ceil(m_timing));
    }

    public void ResetTime()
    {
        m_timing = m_aliveTime;
    }

    internal void SetParm(WarningNotify p)
    {
        m_aliveTime = p.maskTimeSelf;
        m_timing = m_aliveTime;
        m_robotid = p.robotID;
    }
}

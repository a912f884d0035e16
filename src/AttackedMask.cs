using UnityEngine;

/// <summary>
/// 被导弹、空中支援或高能弹击中的遮罩：显示 aliveTime 秒后自行销毁，再次击中重新计时
/// </summary>
public class AttackedMask : MonoBehaviour
{
    public float aliveTime = 2f;
    private float m_timing;

    void Start()
    {
        m_timing = aliveTime;
    }

    void Update()
    {
        m_timing -= Time.deltaTime;
        if (m_timing <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void ResetTime()
    {
        m_timing = aliveTime;
    }
}

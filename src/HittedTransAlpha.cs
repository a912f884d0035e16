using UnityEngine;

/// <summary>
/// 受击（扣血）红色闪屏：剩余时间用完后自行销毁
/// </summary>
public class HittedTransAlpha : MonoBehaviour
{
    private float m_remainTime;

    void Update()
    {
        m_remainTime -= Time.deltaTime;
        if (m_remainTime <= 0)
        {
            Destroy(gameObject);
        }
    }

    public void SetRemainTime(float time)
    {
        m_remainTime = time;
    }
}

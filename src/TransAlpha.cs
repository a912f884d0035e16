/*
 * Pulses the alpha of a Graphic on the same GameObject between 1 and 0 while running, reversing
 * direction at each end. StartByOne restarts from opaque and fades out first; StopAndFull freezes
 * the Graphic opaque.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 透明度闪烁：StartByOne 从不透明开始来回渐变，StopAndFull 停止并恢复不透明
/// </summary>
public class TransAlpha : MonoBehaviour
{
    public float speed = 1f;   //每秒透明度变化量
    public bool running { get; private set; }

    private float m_alpha = 1f;
    private float m_dir = -1f;

    public void StartByOne()
    {
        running = true;
        m_dir = -1f;
        SetAlpha(1f);
    }

    public void StopAndFull()
    {
        running = false;
        SetAlpha(1f);
    }

    void Update()
    {
        if (!running)
        {
            return;
        }
        m_alpha += m_dir * speed * Time.deltaTime;
        // Overshoot lasts only until SetAlpha clamps it. For example, alpha 0.02 at speed 1 with a
        // 0.05 s frame gives -0.03, flips to rising and stores 0.
        if (m_alpha <= 0f || m_alpha >= 1f)
        {
            m_dir = -m_dir;
        }
        SetAlpha(Mathf.Clamp01(m_alpha));
    }

    private void SetAlpha(float a)
    {
        m_alpha = a;
        // Looked up on every call; without a Graphic, only the stored alpha changes.
        Graphic g = GetComponent<Graphic>();
        if (g != null)
        {
            Color c = g.color;
            c.a = a;
            g.color = c;
        }
    }
}

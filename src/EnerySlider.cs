/*
 * Shows the robot's current power and cache energy each frame from
 * ClientDataManager.Instance.rdata. Update rewrites the power text only when the value changes.
 * For robotType 3 it shows a full white bar; otherwise it reads the cache energy and both
 * thresholds into fields that UpdateSlider turns into a fill level and a colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnerySlider : MonoBehaviour
{

    public Image imgSlider;
    public Text txt_enery;
    public Text txt_cache;

    private ClientDataManager m_data;

    private float cachePowerRecoverableThreshold;
    private float cachePowerUnrecoverableThreshold;
    private float m_energy;
    private float m_power;
    public Color red = Color.red;
    public Color green = new Color(0.534f, 1, 0.153f, 1);
    // Start is called before the first frame update
    void Start()
    {
        m_energy = 0.1f;
        m_data = ClientDataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        // Comparing with the last shown value avoids reformatting the text every frame. {0:F}
        // prints two decimals, so 12.5 shows as 12.50W.
        if(m_power != m_data.rdata.curPower)
        {
            m_power = m_data.rdata.curPower;
            txt_enery.text = string.Format("{0:F}W", m_power);
        }

        if (m_data.rdata.robotType == 3)
        {
            imgSlider.color = Color.white;
            txt_enery.color = Color.white;
            imgSlider.fillAmount = 1;
        }
        else
        {
            m_energy = m_data.rdata.cachePower;
            cachePowerRecoverableThreshold = m_data.rdata.fixCachePowerRecoverableThreshold;
            cachePowerUnrecoverableThreshold = m_data.rdata.fixCachePowerUnrecoverableThreshold;
            txt_cache.text = string.Format("{0:F}J", m_energy);
            UpdateSlider();
        }
    }

    /// <summary>
    /// At or below the recoverable threshold, the bar shows the fraction of that threshold; above
    /// it, the fraction of the unrecoverable threshold. With thresholds 60 and 120, energy 30 gives
    /// 0.5 in red, 54 gives 0.9 in white, and 90 gives 0.75 in green.
    /// </summary>
    void UpdateSlider()
    {
        // A non-positive unrecoverable threshold gives no scale, so the bar and text turn white
        // and the fill is left unchanged.
        if (cachePowerUnrecoverableThreshold <= 0)
        {
            imgSlider.color = Color.white;
            txt_cache.color = Color.white;
            return;
        }
        if (m_energy > cachePowerRecoverableThreshold)
        {
            imgSlider.fillAmount = m_energy / cachePowerUnrecoverableThreshold;
            imgSlider.color = green;
            txt_cache.color = green;

            Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "1 power:“{0}” cache:“{1}” fixCachePowerRecoverableThreshold:“{2}” fixCachePowerUnrecoverableThreshold:“{3}” 百分比:“{4}”", m_data.rdata.curPower, m_data.rdata.cachePower, m_data.rdata.fixCachePowerRecoverableThreshold, m_data.rdata.fixCachePowerUnrecoverableThreshold, m_energy / cachePowerUnrecoverableThreshold);
        }
        else if (m_energy <= cachePowerRecoverableThreshold)
        {
            imgSlider.fillAmount = m_energy / cachePowerRecoverableThreshold;
            Debuger.LogFormat(DebugLogEnum.GAMESERVICE, "2 power:“{0}” cache:“{1}” fixCachePowerRecoverableThreshold:“{2}” fixCachePowerUnrecoverableThreshold:“{3}” 百分比:“{4}”", m_data.rdata.curPower, m_data.rdata.cachePower, m_data.rdata.fixCachePowerRecoverableThreshold, m_data.rdata.fixCachePowerUnrecoverableThreshold, m_energy / cachePowerRecoverableThreshold);
            // Within the recoverable range, the bar turns red once it falls to 80% or less of that
            // threshold.
            if (imgSlider.fillAmount > 0.8f)
            {
                imgSlider.color = Color.white;
                txt_cache.color = Color.white;
            }
            else
            {
                imgSlider.color = red;
                txt_cache.color = red;
            }
        }
    }
}

/*
 * Shows or hides this panel through its CanvasGroup alpha and, each frame, fills three texts with
 * the client team's remote heal, small bullet package and big bullet package exchange counts from
 * ClientDataManager. When the login status is not LoginSever, the panel is hidden and all three
 * texts read "0". Otherwise the panel is visible only while the team set by SetTeamID equals
 * ClientTeamID. Start must run before Update, since Update uses the references it caches.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoteExchangeOnTab : MonoBehaviour
{
    /// <summary>
    /// Compared as an int with ClientTeamID; until SetTeamID is called it holds the default
    /// TeamType value.
    /// </summary>
    TeamType team;
    
    private ClientDataManager m_data;
    private CanvasGroup canvasGroup;
    
    // 局部子物体控件
    private Text TipHPCount;
    private Text Tip17MMCount;
    private Text Tip42MMCount;

    void Start()
    {
        m_data = ClientDataManager.Instance;
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        
        TipHPCount = transform.Find("TipHPCount").GetComponent<Text>();
        Tip17MMCount = transform.Find("Tip17MMCount").GetComponent<Text>();
        Tip42MMCount = transform.Find("Tip42MMCount").GetComponent<Text>();

    }

    void Update()
    {
        if (m_data.LoginStatus != (int)LoginStatus.LoginSever)
        {
            canvasGroup.alpha = 0;
            TipHPCount.text = "0";
            Tip17MMCount.text = "0";
            Tip42MMCount.text = "0";
            return;
        }
        if ((int)team != ClientDataManager.Instance.ClientTeamID)
        {
            // The alpha is only ever switched between 0 and 1, and both team checks run every
            // frame, so a change of ClientTeamID takes effect on the next Update.
            if (canvasGroup.alpha == 1)
            {
                canvasGroup.alpha = 0;
            }
        }
        if ((int)team == ClientDataManager.Instance.ClientTeamID)
        {
            if (canvasGroup.alpha == 0)
            {
                canvasGroup.alpha = 1;
            }
        }

        // The counts are indexed by ClientTeamID, not by team, so a hidden panel still writes the
        // client team's numbers.
        TipHPCount.text = m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeRemoteHealCount + "";
        Tip17MMCount.text = m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeSmallBulletPackageCount + "";
        Tip42MMCount.text = m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeBigBulletPackageCount + "";
    }
    
    public void SetTeamID(TeamType id)
    {
        team = id;
        return;
    }
}

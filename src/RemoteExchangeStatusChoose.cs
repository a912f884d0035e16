/*
 * Selection step of the remote exchange, showing three items, each with two count dots, a key
 * text, an icon and a label. The constructor switches the parent to panel 2, caches the controls
 * by path and calls Init to draw the dots and the first key colours. DoUpdate then redraws an
 * item's dots only when the team's count differs from the cached one, and recolours every item
 * each frame from parent.CheckCanRemoteExchange. After that, it handles LeftControl with 1, 2 or 3
 * to set parent.exchangemode and open the confirmation step, or H to go back to the Init state.
 * The key text colour also serves as the enabled flag for its shortcut.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoteExchangeStatusChoose : RemoteExchangeBaseStatus
{
    /// <summary>
    /// Two dots per item: dot1 and dot2 belong to item 1, dot3 and dot4 to item 2, and dot5 and
    /// dot6 to item 3. Together they show a count of 0, 1 or 2.
    /// </summary>
    private Image tab2_dot1;
    private Image tab2_dot2;
    private Image tab2_dot3;
    private Image tab2_dot4;
    private Image tab2_dot5;
    private Image tab2_dot6;

    /// <summary>
    /// Besides showing the key, each text's colour is compared with Color.gray in DoUpdate to
    /// decide whether its shortcut is accepted.
    /// </summary>
    private Text key_1;
    private Text key_2;
    private Text key_3;

    private Image Icon1;
    private Image Icon2;
    private Image Icon3;
    
    private Text Label1;
    private Text Label2;
    private Text Label3;
    
    /// <summary>
    /// Counts last drawn into the dots; DoUpdate compares the team's live counts with these and
    /// redraws only on a change.
    /// </summary>
    private int exchangeSmallBulletPackageCount;
    private int exchangeBigBulletPackageCount;
    private int exchangeRemoteHealCount;
    
    public RemoteExchangeStatusChoose(RemoteExchange _parent) : base(_parent)
    {
        parent = _parent;
        parent.SetPanel(2);

        tab2_dot1 = parent.transform.Find("Tab2/Item1/count_1").GetComponent<Image>();
        tab2_dot2 = parent.transform.Find("Tab2/Item1/count_2").GetComponent<Image>();
        key_1 = parent.transform.Find("Tab2/Item1/buttonkeybg/buttonkey").GetComponent<Text>();
        Icon1 = parent.transform.Find("Tab2/Item1/icon").GetComponent<Image>();
        Label1 = parent.transform.Find("Tab2/Item1/label").GetComponent<Text>();

        tab2_dot3 = parent.transform.Find("Tab2/Item2/count_1").GetComponent<Image>();
        tab2_dot4 = parent.transform.Find("Tab2/Item2/count_2").GetComponent<Image>();
        key_2 = parent.transform.Find("Tab2/Item2/buttonkeybg/buttonkey").GetComponent<Text>();
        Icon2 = parent.transform.Find("Tab2/Item2/icon").GetComponent<Image>();
        Label2 = parent.transform.Find("Tab2/Item2/label").GetComponent<Text>();

        tab2_dot5 = parent.transform.Find("Tab2/Item3/count_1").GetComponent<Image>();
        tab2_dot6 = parent.transform.Find("Tab2/Item3/count_2").GetComponent<Image>();
        key_3 = parent.transform.Find("Tab2/Item3/buttonkeybg/buttonkey").GetComponent<Text>();
        Icon3 = parent.transform.Find("Tab2/Item3/icon").GetComponent<Image>();
        Label3 = parent.transform.Find("Tab2/Item3/label").GetComponent<Text>();
        
        status = RemoteExchangeState.Choose;
        // Init fills the cached counts from the same source, so the first DoUpdate finds no change
        // and does not redraw the dots.
        Init();
        
    }

    public override void DoUpdate()
    {
        if (!parent.CanExchange())
        {
            // No return follows, so the rest of this DoUpdate still runs in the same frame after
            // the switch, including the recolouring and the shortcut checks.
            parent.SetStatus(typeof(RemoteExchangeStatusInit));// 不在服务器环境进入失效状态
        }
        
        if (exchangeRemoteHealCount != parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeRemoteHealCount)
        {
            exchangeRemoteHealCount = parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeRemoteHealCount;
            // Mapping traced: a count of 1 lights the first dot only, 2 lights both, and 0, a
            // negative count or anything above 2 leaves both unlit.
            if (exchangeRemoteHealCount == 1)
            {
                tab2_dot1.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
                tab2_dot2.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            }
            else if (exchangeRemoteHealCount == 2)
            {
                tab2_dot1.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
                tab2_dot2.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            }
            else
            {
                tab2_dot1.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
                tab2_dot2.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            }
        }

        if (exchangeSmallBulletPackageCount != parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeSmallBulletPackageCount)
        {
            // Same mapping as for item 1, applied to dot3 and dot4 for the small bullet package
            // count.
            exchangeSmallBulletPackageCount = parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeSmallBulletPackageCount;
            if (exchangeSmallBulletPackageCount == 1)
            {
                tab2_dot3.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
                tab2_dot4.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            }
            else if (exchangeSmallBulletPackageCount == 2)
            {
                tab2_dot3.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
                tab2_dot4.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            }
            else
            {
                tab2_dot3.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
                tab2_dot4.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            }
        }

        if (exchangeBigBulletPackageCount != parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeBigBulletPackageCount)
        {
            // Same mapping, applied to dot5 and dot6 for the big bullet package count.
            exchangeBigBulletPackageCount = parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeBigBulletPackageCount;
            if (exchangeBigBulletPackageCount == 1)
            {
                tab2_dot5.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
                tab2_dot6.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            }
            else if (exchangeBigBulletPackageCount == 2)
            {
                tab2_dot5.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
                tab2_dot6.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            }
            else
            {
                tab2_dot5.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
                tab2_dot6.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            }
        }
        
        // Availability is recomputed every frame, overwriting the key colours Init chose,
        // including its robot-type rules. An unavailable item is grey throughout, and an available
        // one gets a Color.green key, not parent.green as in Init. Because this runs before the
        // shortcut checks, a key press is judged against the availability of the same frame.
        if (!parent.CheckCanRemoteExchange((int)RemoteExchange.ExchangeMode.QyErjiAndXiaoyaoManyin))
        {
            key_1.color = Color.gray;
            Icon1.color = Color.gray;
            Label1.color = Color.gray;
            tab2_dot1.color = Color.gray;
            tab2_dot2.color = Color.gray;
        }
        else
        {
            key_1.color = Color.green;
            Icon1.color = Color.white;
            Label1.color = Color.white;
            tab2_dot1.color = Color.white;
            tab2_dot2.color = Color.white;
        }

        if (!parent.CheckCanRemoteExchange((int)RemoteExchange.ExchangeMode.SmallBullet))
        {
            key_2.color = Color.gray;
            Icon2.color = Color.gray;
            Label2.color = Color.gray;
            tab2_dot3.color = Color.gray;
            tab2_dot4.color = Color.gray;
        }
        else
        {
            key_2.color = Color.green;
            Icon2.color = Color.white;
            Label2.color = Color.white;
            tab2_dot3.color = Color.white;
            tab2_dot4.color = Color.white;
        }

        if (!parent.CheckCanRemoteExchange((int)RemoteExchange.ExchangeMode.BigBullet))
        {
            key_3.color = Color.gray;
            Icon3.color = Color.gray;
            Label3.color = Color.gray;
            tab2_dot5.color = Color.gray;
            tab2_dot6.color = Color.gray;
        }
        else
        {
            key_3.color = Color.green;
            Icon3.color = Color.white;
            Label3.color = Color.white;
            tab2_dot5.color = Color.white;
            tab2_dot6.color = Color.white;
        }

        // GetKey rather than GetKeyDown, so the shortcut fires on any frame where both keys are
        // held. A grey key returns from DoUpdate entirely, which also skips the checks for items 2
        // and 3 and for H in that frame.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.Alpha1))
        {
            if (Color.gray == key_1.color)
            {
                return;
            }
            // The chosen mode is stored on the parent before the switch because the Check
            // constructor reads parent.exchangemode to pick its prompt texts.
            parent.exchangemode = (int)RemoteExchange.ExchangeMode.QyErjiAndXiaoyaoManyin;

            parent.SetStatus(typeof(RemoteExchangeStatusCheck));
        }
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.Alpha2))
        {
            if (Color.gray == key_2.color)
            {
                // As with item 1, a grey key ends this DoUpdate, so the item 3 and H checks are
                // skipped in that frame.
                return;
            }
            parent.exchangemode = (int)RemoteExchange.ExchangeMode.SmallBullet;

            parent.SetStatus(typeof(RemoteExchangeStatusCheck));
        }
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.Alpha3))
        {
            if (Color.gray == key_3.color)
            {
                return;
            }
            parent.exchangemode = (int)RemoteExchange.ExchangeMode.BigBullet;

            parent.SetStatus(typeof(RemoteExchangeStatusCheck));
        }
        

        // H leaves the selection and returns to the Init state without choosing an item.
        if (Input.GetKeyDown(KeyCode.H))
        {
            parent.SetStatus(typeof(RemoteExchangeStatusInit));// 返回
        }
        
    }

    /// <summary>
    /// Reads the three team counts and draws their dots with the same mapping as DoUpdate. Each key
    /// starts as parent.green when its count is at least 1, otherwise grey. Robot-type rules are
    /// then applied on top. The first DoUpdate replaces all three key colours with the
    /// CheckCanRemoteExchange result.
    /// </summary>
    public void Init()
    {
        exchangeRemoteHealCount = parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeRemoteHealCount;
        if (exchangeRemoteHealCount == 1)
        {
            tab2_dot1.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            tab2_dot2.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
        }
        else if (exchangeRemoteHealCount == 2)
        {
            tab2_dot1.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            tab2_dot2.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
        }
        else
        {
            tab2_dot1.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            tab2_dot2.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
        }
        
        exchangeSmallBulletPackageCount = parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeSmallBulletPackageCount;
        if (exchangeSmallBulletPackageCount == 1)
        {
            tab2_dot3.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            tab2_dot4.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
        }
        else if (exchangeSmallBulletPackageCount == 2)
        {
            tab2_dot3.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            tab2_dot4.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
        }
        else
        {
            tab2_dot3.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            tab2_dot4.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
        }

        

        exchangeBigBulletPackageCount = parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].exchangeBigBulletPackageCount;
        if (exchangeBigBulletPackageCount == 1)
        {
            tab2_dot5.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            tab2_dot6.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
        }
        else if (exchangeBigBulletPackageCount == 2)
        {
            tab2_dot5.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
            tab2_dot6.sprite = SpriteManager.Get("ElementsSkillUpDotsActive");
        }
        else
        {
            tab2_dot5.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
            tab2_dot6.sprite = SpriteManager.Get("ElementsSkillUpDotsInactivated");
        }
        
        // Example: counts 0, 2 and 1 give a grey key 1 and parent.green keys 2 and 3, before the
        // robot-type rules below.
        if (exchangeRemoteHealCount >= 1)
        {
            key_1.color = parent.green;
        }
        else
        {
            key_1.color = Color.gray;
        }
        if (exchangeSmallBulletPackageCount >= 1)
        {
            key_2.color = parent.green;
        }
        else
        {
            key_2.color = Color.gray;
        }
        if (exchangeBigBulletPackageCount >= 1)
        {
            key_3.color = parent.green;
        }
        else
        {
            key_3.color = Color.gray;
        }

        // For robotType 2, item 2 stays usable only with robotModule.hasExShooter and a count of
        // at least 1. Otherwise it is greyed even when the general rule above made it green.
        if (parent.m_data.rdata.robotType == 2)
        {//哨兵机器人
            if (parent.m_data.rdata.robotModule.hasExShooter)
            {
                if (exchangeSmallBulletPackageCount >= 1)
                {
                    key_2.color = parent.green;
                }
                else
                {
                    key_2.color = Color.gray;
                }
            }
            else
            {
                key_2.color =  Color.gray;
            }
        }
        else if (parent.m_data.rdata.robotType == 1)
        {//无人机
            key_3.color =  Color.gray;
        }
    }
    
}

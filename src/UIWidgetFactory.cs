/*
 * Lazily created singleton that instantiates UI prefabs loaded from Resources by fixed names.
 * Every public method funnels into Create, which loads Prefabs/UI/<name> and clones it under a
 * parent. The result animations get no parent, and several popups and masks are parented to
 * BattlePanel.Instance.panel_2, which must already exist. Nothing is cached or pooled here: each
 * call loads and clones a fresh object, which the caller then owns and must destroy.
 */
using UnityEngine;

/// <summary>
/// 界面部件工厂：每个部件由 Resources/Prefabs/UI/<名称> 实例化，实例名为 "<名称>(Clone)"
/// </summary>
public class UIWidgetFactory
{
    /// <summary>
    /// Created on first access and never released; it holds no state besides itself.
    /// </summary>
    private static UIWidgetFactory m_Ins;
    public static UIWidgetFactory Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new UIWidgetFactory();
            }
            return m_Ins;
        }
    }

    /// <summary>
    /// The name is appended to the Prefabs/UI/ path as given, so it must match the prefab asset
    /// name exactly, including case.
    /// </summary>
    private GameObject Create(string name, Transform parent)
    {
        // With worldPositionStays false, the clone keeps the prefab's local transform relative to
        // the new parent. If no prefab exists at the path, Load returns null and Instantiate
        // throws instead of returning null.
        return Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/" + name), parent, false);
    }

    /// <summary>
    /// Each method taking a Transform passes it straight through; a null parent places the clone at
    /// the scene root.
    /// </summary>
    public GameObject CreateAirplaneStatusbar(Transform parent)
    {
        return Create("AirplaneStatusbar", parent);
    }

    public GameObject CreateBaseItem(Transform parent)
    {
        return Create("BaseItem", parent);
    }

    public GameObject CreateBattleMessage(Transform parent)
    {
        return Create("BattleMessage", parent);
    }

    public GameObject CreateCoinItem(Transform parent)
    {
        return Create("CoinItem", parent);
    }

    public GameObject CreateControlZone(Transform parent)
    {
        return Create("ControlZone", parent);
    }

    public GameObject CreateCrosshairItem(Transform parent)
    {
        return Create("CrosshairItem", parent);
    }

    public GameObject CreateDartStateItem(Transform parent)
    {
        return Create("DartStateItem", parent);
    }

    public GameObject CreateDiskTip(Transform parent)
    {
        return Create("DiskTip", parent);
    }

    public GameObject CreateExchangeItem(Transform parent)
    {
        return Create("ExchangeItem", parent);
    }

    public GameObject CreateFreezeItem(Transform parent)
    {
        return Create("FreezeItem", parent);
    }

    public GameObject CreateGamePreItem(Transform parent)
    {
        return Create("GamePreItem", parent);
    }

    public GameObject CreateGripperItem(Transform parent)
    {
        return Create("GripperItem", parent);
    }

    public GameObject CreateGuardItem(Transform parent)
    {
        return Create("GuardItem", parent);
    }

    public GameObject CreateGuardRfidTip(Transform parent)
    {
        return Create("GuardRfidTip", parent);
    }

    public GameObject CreateGuardWarningPanel(Transform parent)
    {
        return Create("GuardWarningPanel", parent);
    }

    public GameObject CreateHelpItem(Transform parent)
    {
        return Create("HelpItem", parent);
    }

    public GameObject CreateInputRecordPanel(Transform parent)
    {
        return Create("InputRecordPanel", parent);
    }

    public GameObject CreateKickOffByJudgeWidget(Transform parent)
    {
        return Create("KickOffByJudgeWidget", parent);
    }

    public GameObject CreateKickOffByServerWidget(Transform parent)
    {
        return Create("KickOffByServerWidget", parent);
    }

    public GameObject CreateMapItem(Transform parent)
    {
        return Create("MapItem", parent);
    }

    public GameObject CreateMapPanel(Transform parent)
    {
        return Create("MapPanel", parent);
    }

    public GameObject CreateMaskManager(Transform parent)
    {
        return Create("MaskManager", parent);
    }

    public GameObject CreateMessageCenter(Transform parent)
    {
        return Create("MessageCenter", parent);
    }

    public GameObject CreateMinerCountItem(Transform parent)
    {
        return Create("MinerCountItem", parent);
    }

    public GameObject CreateOutpostItem(Transform parent)
    {
        return Create("OutpostItem", parent);
    }

    public GameObject CreatePerformanceTip(Transform parent)
    {
        return Create("PerformanceTip", parent);
    }

    public GameObject CreateRecordVideoPanel(Transform parent)
    {
        return Create("RecordVideoPanel", parent);
    }

    public GameObject CreateRemoteExchangePanel(Transform parent)
    {
        return Create("RemoteExchangePanel", parent);
    }

    public GameObject CreateRuneTabPanel(Transform parent)
    {
        return Create("RuneTabPanel", parent);
    }

    public GameObject CreateSettingPanel(Transform parent)
    {
        return Create("SettingPanel", parent);
    }

    public GameObject CreateSignallampItem(Transform parent)
    {
        return Create("SignallampItem", parent);
    }

    public GameObject CreateSiloItem(Transform parent)
    {
        return Create("SiloItem", parent);
    }

    public GameObject CreateStatusbar(Transform parent)
    {
        return Create("Statusbar", parent);
    }

    public GameObject CreateSundryItem(Transform parent)
    {
        return Create("SundryItem", parent);
    }

    public GameObject CreateSupplyHeroItem(Transform parent)
    {
        // The prefab name differs from the method name: HeroSupplyItem2021.
        return Create("HeroSupplyItem2021", parent);
    }

    public GameObject CreateSupplyItem(Transform parent)
    {
        // Loads StandSupplyItem2021, not a prefab named SupplyItem.
        return Create("StandSupplyItem2021", parent);
    }

    public GameObject CreateTabItem(Transform parent)
    {
        return Create("TabItem", parent);
    }

    public GameObject CreateTeammateItem(Transform parent)
    {
        return Create("TeammateItem", parent);
    }

    public GameObject CreateTopWidget(Transform parent)
    {
        return Create("TopWidget", parent);
    }

    /// <summary>
    /// The four result animations take no parent, so each lands at the scene root and is positioned
    /// only by its prefab.
    /// </summary>
    public GameObject CreateValidateAnimationBlueWin()
    {
        return Create("ValidateAnimationBlueWin", null);
    }

    public GameObject CreateValidateAnimationDraw()
    {
        return Create("ValidateAnimationDraw", null);
    }

    public GameObject CreateValidateAnimationRedWin()
    {
        return Create("ValidateAnimationRedWin", null);
    }

    public GameObject CreateValidateAnimationTermination()
    {
        return Create("ValidateAnimationTermination", null);
    }

    //遮罩与弹窗（MaskManager）：未给父节点的放在 BattlePanel 的 panel_2 层
    public GameObject CreateDeath()
    {
        // Death, ServerKill and Reborn are fixed under BattlePanel.Instance.panel_2; callers
        // cannot choose a parent.
        return Create("Death", BattlePanel.Instance.panel_2);
    }

    public GameObject CreateServerKill()
    {
        return Create("ServerKill", BattlePanel.Instance.panel_2);
    }

    public GameObject CreateReborn()
    {
        return Create("Reborn", BattlePanel.Instance.panel_2);
    }

    /// <summary>
    /// Unlike the other masks, the two hit and HP masks take the caller's parent rather than
    /// panel_2.
    /// </summary>
    public GameObject CreateHPReduceMask(Transform parent)
    {
        return Create("HPReduceMask", parent);
    }

    public GameObject CreateHitEffectMask(Transform parent)
    {
        return Create("HitEffectMask", parent);
    }

    /// <summary>
    /// The three missile items all go to panel_2 as well.
    /// </summary>
    public GameObject CreateMissleTipItem()
    {
        return Create("MissleTipItem", BattlePanel.Instance.panel_2);
    }

    public GameObject CreateMissleMaskItem()
    {
        return Create("MissleMaskItem", BattlePanel.Instance.panel_2);
    }

    public GameObject CreateMissleBlockMask()
    {
        return Create("MissleBlockMask", BattlePanel.Instance.panel_2);
    }

    //界面 WarningMask_YELLOW、WarningMask_RED（ORANGE 只有未被调用的代码用到）
    public GameObject CreateWarningMask(WaringType type)
    {
        // The enum value's name becomes the suffix; for example, WaringType.RED loads
        // Prefabs/UI/WarningMask_RED, so every value passed needs a matching prefab.
        return Create("WarningMask_" + type, BattlePanel.Instance.panel_2);
    }

    /// <summary>
    /// Generic mask, also fixed under panel_2.
    /// </summary>
    public GameObject CreateMask()
    {
        return Create("Mask", BattlePanel.Instance.panel_2);
    }

    /// <summary>
    /// Big-rune prompt on panel_2, separate from the RuneItem prompt that destroys itself.
    /// </summary>
    public GameObject CreateBigRuneItem()
    {
        return Create("BigRuneItem", BattlePanel.Instance.panel_2);
    }

    //技能点
    public GameObject CreateSkillUpItem(Transform parent)
    {
        // Takes its parent from the caller, like the list items above.
        return Create("SkillUpItem", parent);
    }
}

/*
 * Shows the cooldown state. Each frame it forces the small panel, hides the key, info, loading
 * spinner and prompts, and writes the remaining cooldown truncated to whole seconds, so 4.7 shows
 * as "4s".
 */
using UnityEngine;
using DG.Tweening;

public class SiloStatus_Freeze : SiloStatus
{

    public SiloStatus_Freeze(SiloItem _parent) : base(_parent)
    {
        status = SiloSatusType.Freeze;
    }

    public override void DoUpdate()
    {
        // 直接设置参数
        parent.SetPanelSmall();
        parent.key.SetActive(false);
        parent.info.SetActive(false);
        parent.loading.SetActive(false);
        parent.SetYesAndNoEnable(false);
        parent.title.text = string.Format( "<size=60>{0}s</size>  "+ LanguageManager.GetString("DartPanel_DartStationCooling"), 
        (int)data.siloData.silotDevStatus[data.ClientTeamID].silo_cooldown);
    }
}

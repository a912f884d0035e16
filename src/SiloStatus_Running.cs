/*
 * Shown while the door is moving. Each frame it keeps the panel expanded with info visible, hides
 * the key, countdown and prompts, and turns on the loading spinner.
 */
using UnityEngine;
using DG.Tweening;

public class SiloStatus_Running : SiloStatus
{
    public SiloStatus_Running(SiloItem _parent) : base(_parent)
    {
        status = SiloSatusType.Running;
    }

    public override void DoUpdate()
    {
        // 直接设置参数
        parent.SetPanelExpand();
        parent.key.SetActive(false);
        parent.info.SetActive(true);
        parent.time.SetActive(false);
        parent.SetYesAndNoEnable(false);
        if (!parent.loading.activeSelf)
        { 
            parent.loading.SetActive(true);
        }

        parent.title.text = LanguageManager.GetString("Message_GateRunning");
    }
}

/*
 * Represents the open gate, ready to fire. On creation it resets the speed label to white and
 * records the current missile count. During a match it also shows the gate-opened message in the
 * team's colour. Each frame it keeps the panel expanded, shows the L key and the countdown, and
 * compares missile counts to tell when a dart has left.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class SiloStatus_Opend : SiloStatus
{
    int mislleCount;
    public SiloStatus_Opend(SiloItem _parent) : base(_parent)
    {
        status = SiloSatusType.Opend;
        parent.speed.color = Color.white;
        
        mislleCount = data.siloData.silotDevStatus[data.ClientTeamID].missileCount;

        if(data.GameProgressStatus == (byte)GameProgressStatus.Gaming)
        {
            if (parent.data.ClientTeamID == 0)
            {
                MessageCenter.ShowMiddleRed(LanguageManager.GetString("Message_SiloGateFullyOpened"));
            }
            else
            {
                MessageCenter.ShowMiddleBlue(LanguageManager.GetString("Message_SiloGateFullyOpened"));
            }
        }

    }

    public override void DoUpdate()
    {
        // 直接设置参数
        parent.SetPanelExpand();
        parent.keyLable.text = "L";
        parent.key.SetActive(true);
        parent.time.SetActive(true);
        parent.info.SetActive(true);
        parent.SetYesAndNoEnable(false);
        parent.loading.SetActive(false);
        parent.title.text = LanguageManager.GetString("DartsPanel_FireDart");
        // The countdown is rounded up, so 3.2 seconds remaining shows as 4.
        parent.validTiming.text = ""+(int)Math.Ceiling(data.siloData.silotDevStatus[data.ClientTeamID].countdown_time);

        // Raw speed above 180 (18.0 m/s on the label) turns the label red. Nothing in this state
        // turns it white again while the state lives.
        if (data.siloData.silotDevStatus[data.ClientTeamID].speed > 180)
        {
            parent.speed.color = Color.red;
        }

        if (mislleCount != data.siloData.silotDevStatus[data.ClientTeamID].missileCount)
        {
            mislleCount = data.siloData.silotDevStatus[data.ClientTeamID].missileCount;

            // A changed count reports the launch as invalid if the speed label is red at that
            // moment.
            if (parent.speed.color == Color.red)
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Message_DartLaunchingInvalid"));
            }else
            {
                MessageCenter.ShowRedPop(LanguageManager.GetString("Message_DartLaunched"));
            }
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            SiloCtrlReq req = new SiloCtrlReq();
            req.teamid = ClientDataManager.Instance.ClientTeamID;
            // Code 0 is the fire request, and it carries the target chosen in the bottom area.
            req.controlCode = 0;
            req.target = (byte)parent.siloBottom.targetId;
            byte[] bytes = ProtoManager.StructToBytes(req);
            UINetManager.Instance.SendProto(ProtoDef.SiloCtrlReq, bytes);
        }
    }
}

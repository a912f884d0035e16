/*
 * Confirmation step of the remote exchange. The constructor switches the parent to panel 3 and
 * fills two prompt texts according to parent.exchangemode, which the selection step sets. Each
 * frame, DoUpdate drops back to the Init state when parent.CanExchange fails. Y sends the matching
 * GM order and moves to the Result state, and N returns to the selection step.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoteExchangeStatusCheck : RemoteExchangeBaseStatus
{
    private Text tip1;
    private Text tip2;
    
    public RemoteExchangeStatusCheck(RemoteExchange _parent) : base(_parent)
    {
        parent = _parent;
        parent.SetPanel(3);

        tip1 = parent.transform.Find("Tab3/Check/Tip1").GetComponent<Text>();
        tip2 = parent.transform.Find("Tab3/Check/Tip2").GetComponent<Text>();
        
        status = RemoteExchangeState.Check;
        // Mode 1 formats the team's currentRemoteHealPrice into the prompt, modes 2 and 3 use
        // fixed strings, and any other value leaves both texts as the panel had them.
        if (parent.exchangemode == 1)
        {
            tip1.text = string.Format(LanguageManager.GetString("RemoteExchange_WhetherCostCoins"), parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].currentRemoteHealPrice);
            tip2.text = LanguageManager.GetString("RemoteExchange_ExchangeForHp");
        }
        else if (parent.exchangemode == 2)
        {
            tip1.text = LanguageManager.GetString("RemoteExchange_WhetherCost200Coins");
            tip2.text = LanguageManager.GetString("RemoteExchange_ExchangeFor17mm");
        }
        else if (parent.exchangemode == 3)
        {
            tip1.text = LanguageManager.GetString("RemoteExchange_WhetherCost300Coins");
            tip2.text = LanguageManager.GetString("RemoteExchange_ExchangeFor42mm");
        }
    }

    public override void DoUpdate()
    {
        if (!parent.CanExchange())
        {
            parent.SetStatus(typeof(RemoteExchangeStatusInit));// 不在服务器环境进入失效状态
            // Returning at once stops a Y or N pressed in the same frame from acting on the state
            // just abandoned.
            return;
        }
        
        if (Input.GetKeyDown(KeyCode.Y))
        {
            // The order is sent before switching, and the Result state then waits for SetResult to
            // report the reply.
            SendCommand();
            parent.SetStatus(typeof(RemoteExchangeStatusResult));
        }
        
        if (Input.GetKeyDown(KeyCode.N))
        {
            parent.SetStatus(typeof(RemoteExchangeStatusChoose));//返回
        }
    }

    void SendCommand()
    {
        if (parent.exchangemode == 1)
        {
            // The heal order carries the robot ID and the current heal price. The bullet orders
            // carry a fixed 255, the robot ID and an amount of 100 or 10.
            Utility.SendGMOrder("-remoteheal {0} {1}",parent.m_data.rdata.robotID,parent.m_data.teamInfos[ClientDataManager.Instance.ClientTeamID].currentRemoteHealPrice);
        }
        else if (parent.exchangemode == 2)
        {
            Utility.SendGMOrder("-addsmallbullet 255 {0} {1}",parent.m_data.rdata.robotID,100);
        }
        else if (parent.exchangemode == 3)
        {
            Utility.SendGMOrder("-addbigbullet 255 {0} {1}",parent.m_data.rdata.robotID,10);
        }
    }
    
}

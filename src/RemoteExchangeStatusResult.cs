/*
 * Result step of the remote exchange. The constructor switches the parent to panel 4 and shows a
 * white buying message. SetResult marks the reply as received and shows success in parent.green or
 * failure in parent.red. DoUpdate counts time only after that reply and returns to the Init state
 * once two seconds have passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemoteExchangeStatusResult : RemoteExchangeBaseStatus
{
    private Text tip;
    private float displaytime;//展示时间：2秒

    private bool rev_result;//收到裁判系统回执
    
    public RemoteExchangeStatusResult(RemoteExchange _parent) : base(_parent)
    {
        parent = _parent;
        parent.SetPanel(4);

        tip = parent.transform.Find("Tab4/Text").GetComponent<Text>();
        
        status = RemoteExchangeState.Result;
        tip.color = Color.white;
        tip.text = LanguageManager.GetString("RemoteExchange_Buying");

        rev_result = false;
        displaytime = 0f;
    }

    public override void DoUpdate()
    {
        // Until SetResult is called, displaytime stays 0, so this state does not leave on its own.
        if (rev_result)
        {
            displaytime += Time.deltaTime;
        }

        if (displaytime >= 2.0f)
        {
            parent.SetStatus(typeof(RemoteExchangeStatusInit));
        }
    }

    public override void SetResult(bool success)
    {
        rev_result = true;

        if (success)
        {
            tip.color = parent.green;
            tip.text = LanguageManager.GetString("RemoteExchange_SuccessfulPurchase") ;
        }
        else
        {
            tip.color = parent.red;
            tip.text = LanguageManager.GetString("RemoteExchange_FailedPurchase") ;
        }

    }
    
    
    
    
}

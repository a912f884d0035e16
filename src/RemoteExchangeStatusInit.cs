/*
 * The panel's first state: its constructor caches the tab-1 image and tip, marks the status Init
 * and shows tab 1. Each DoUpdate highlights the H prompt when any item passes
 * CheckCanRemoteExchange, and greys it otherwise. Pressing H while eligible hands the panel to
 * RemoteExchangeStatusChoose.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class RemoteExchangeStatusInit : RemoteExchangeBaseStatus {
    private Image tab1Bg;
    private Text tab1Tip;
    bool canexchange;
    public RemoteExchangeStatusInit(RemoteExchange _parent) : base(_parent) {
        parent = _parent;
        tab1Bg = parent.transform.Find("Tab1/H").GetComponent<Image>();
        tab1Tip = parent.transform.Find("Tab1/BG2/Tip").GetComponent<Text>();
        status = RemoteExchangeState.Init;
        canexchange = false;
        parent.SetPanel(1);
    }
    public override void DoUpdate() {
        if (parent.CheckCanRemoteExchange(1) || parent.CheckCanRemoteExchange(2) || parent.CheckCanRemoteExchange(3)) {
            tab1Bg.sprite = SpriteManager.Get("HighLightH");
            tab1Tip.text = LanguageManager.GetString("RemoteExchange_PressHOpenPanel");
            canexchange = true;
        } else {
            tab1Bg.sprite = SpriteManager.Get("HGrey");
            tab1Tip.text = LanguageManager.GetString("RemoteExchange_DontMeetCondition");
            canexchange = false;
        }
        // Runs after the eligibility check so that outside the Gaming progress it overrides a
        // highlight and blocks the key.
        if(parent.m_data.GameProgressStatus!=(byte)GameProgressStatus.Gaming) {
            tab1Bg.sprite = SpriteManager.Get("HGrey");
            tab1Tip.text = LanguageManager.GetString("RemoteExchange_DontMeetCondition");
            canexchange = false;
        }
        // Uses the canexchange value computed this frame, so H does nothing while the prompt is
        // grey.
        if (Input.GetKeyDown(KeyCode.H) && canexchange) {
            parent.SetStatus(typeof(RemoteExchangeStatusChoose));
        }
    }
}

/*
 * Shows an overheat overlay when either of the local robot's two heat values rises above its fixed
 * limit. It hides the overlay once both are back at or under their limits. All four elements start
 * fully transparent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class OverHeatMask : MonoBehaviour {

    public Image imgOverHeatMask;
    public Image imageTest;
    public Text textTop;
    public Text textDown;
    private ClientDataManager dataMgr;
    private bool bOverHeat = false;

    void Start() {
        imgOverHeatMask.color = new Color(1, 1, 1, 0);
        imageTest.color = new Color(1, 1, 1, 0);
        textTop.color = new Color(1, 1, 1, 0);
        textDown.color = new Color(1, 1, 1, 0);
        dataMgr = ClientDataManager.Instance;
    }

    void Update() {
        // The flag makes this edge-triggered. For example, heat 120 over a limit of 100 plays the
        // effect once, and it stops only when both heats are back at or below their limits.
        if ((dataMgr.rdata.smallCurHeat > dataMgr.rdata.smallFixHeat) && (!bOverHeat))
        {
            bOverHeat = true;
            PlayEffect();
            return;
        }
        else if ((dataMgr.rdata.bigCurHeat > dataMgr.rdata.bigFixHeat) && (!bOverHeat))
        {
            bOverHeat = true;
            PlayEffect();
            return;
        }
        else if((dataMgr.rdata.smallCurHeat <= dataMgr.rdata.smallFixHeat) 
            && (dataMgr.rdata.bigCurHeat <= dataMgr.rdata.bigFixHeat)
            && (bOverHeat))
        {
            bOverHeat = false;
            StopEffect();
        }
    }

    public void PlayEffect()
	{
        imgOverHeatMask.color = new Color(1, 1, 1, 1);
        imageTest.color = new Color(1, 1, 1, 1);
        textTop.color = new Color(1, 1, 1, 1);
        textDown.color = new Color(1, 1, 1, 1);
        // Only the mask image fades, to transparent over one second through DOTween. The other
        // image and both texts stay opaque until StopEffect.
        imgOverHeatMask.DOFade(0, 1);
    }

    public void StopEffect()
    {
        imgOverHeatMask.color = new Color(1,1,1,0);
        imageTest.color = new Color(1, 1, 1, 0);
        textTop.color = new Color(1, 1, 1, 0);
        textDown.color = new Color(1, 1, 1, 0);
    }
}

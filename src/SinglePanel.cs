/*
 * Keeps one panel visible at a time through a single static reference. Showing a panel hides
 * whichever one was shown before, and hiding a panel also makes it the tracked one. Show turns the
 * cursor on for a fixed set of instantiated panel names and off for all others. Hide and
 * HideCurrent always turn the cursor off.
 */
using UnityEngine;

public class SinglePanel
{
    private static GameObject currentObj;

    public static void TransEnable(GameObject obj)
    {
        if (obj.activeSelf)
        {
            Hide(obj);
        }else
        {
            Show(obj);
        }
    }

    public static void Show(GameObject obj)
    {
        if (currentObj != null)
        {
            // Showing the panel that is already visible returns early and leaves the cursor state
            // unchanged.
            if (currentObj == obj && currentObj.activeSelf == true)
            {
                return;
            }
            else
            {
                currentObj.SetActive(false);
            }
        }
        currentObj = obj;
        currentObj.SetActive(true);
        if(currentObj != null)
        {
            if(currentObj.name == "SettingPanel(Clone)" || currentObj.name== "StandSupplyItem2021(Clone)" || currentObj.name == "HeroSupplyItem2021(Clone)" || currentObj.name == "MapPanel(Clone)" || currentObj.name == "GMCodeItem(Clone)")
            {
                Utility.SetCursorVisible(PopType.PressKeyPop, true);
            }
            else
            {
                Utility.SetCursorVisible(PopType.PressKeyPop, false);
            }
        }
    }

    public static void Hide(GameObject obj)
    {
        if (currentObj != null)
        {
            if (currentObj == obj && currentObj.activeSelf == false)
            {
                return;
            }
            else
            {
                currentObj.SetActive(false);
            }
        }
        // obj becomes the tracked panel even if it was not the one shown, so a later HideCurrent
        // acts on it.
        currentObj = obj;
        currentObj.SetActive(false);
        Utility.SetCursorVisible(PopType.PressKeyPop, false);
    }

    public static void HideCurrent()
    {
        if (currentObj != null)
        {
            currentObj.SetActive(false);
        }
        Utility.SetCursorVisible(PopType.PressKeyPop, false);
    }
}

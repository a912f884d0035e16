/*
 * Short-lived prompt that writes a localized rune-activation message into its Text and destroys
 * its own GameObject showTime seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 能量机关激活提示（runeId 0 红方，1 蓝方），显示 showTime 秒后自行销毁
/// </summary>
public class RuneItem : MonoBehaviour
{
    public Text title;
    public float showTime = 5f;

    void Start()
    {
        Destroy(gameObject, showTime);
    }

    public void SetSmallRune(int runeId)
    {
        // runeId 0 picks the red label and any other value blue; the label fills the first format
        // slot.
        title.text = string.Format(LanguageManager.GetString("Rune_SmallRuneActivated"), LanguageManager.GetString(runeId == 0 ? "Message_Red" : "Message_Blue"));
    }

    public void SetBigRune(int runeId, int sum, int atk, int def)
    {
        // sum, atk and def fill the format slots after the team label.
        title.text = string.Format(LanguageManager.GetString("Rune_BigRuneActivated"), LanguageManager.GetString(runeId == 0 ? "Message_Red" : "Message_Blue"), sum, atk, def);
    }
}

/*
 * Dart hit banner whose text comes from LanguageManager by key. The key is chosen from teamid, and
 * the object destroys itself showTime seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飞镖命中敌方基地或前哨站的提示，teamid 为被命中一方（1 蓝方），显示 showTime 秒后自行销毁
/// </summary>
public class MissileItem : MonoBehaviour
{
    public Text title;
    public float showTime = 5f;

    void Start()
    {
        Destroy(gameObject, showTime);
    }

    public void SetDartHitBase(int teamid)
    {
        // Any teamid other than 1 selects the blue-dart text, so 0 and 2 both read as red being
        // hit.
        title.text = LanguageManager.GetString(teamid == 1 ? "Message_RedDartHitBlueBase" : "Message_BlueDartHitRedBase");
    }

    public void SetDartHitOutpost(int teamid)
    {
        title.text = LanguageManager.GetString(teamid == 1 ? "Message_RedDartHitBlueOutpost" : "Message_BlueDartHitRedOutpost");
    }
}

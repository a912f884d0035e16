/*
 * Kill or death notice that shows robot numbers modulo 100 around a text. It destroys its own
 * object showTime seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 屏幕中间的击杀/阵亡提示，显示一段时间后自行销毁，让消息中心显示下一条
/// </summary>
public class MiddleRobotDeathItem : MonoBehaviour
{
    public Text message;
    public float showTime = 3f;

    private void Start()
    {
        Destroy(gameObject, showTime);
    }

    public void SetSingle(string text, int robotId)
    {
        // robotId % 100 keeps the last two digits: 103 shows as 3, and 7 stays 7.
        message.text = robotId % 100 + " " + text;
    }

    public void SetDouble(string text, int killer, int dead)
    {
        message.text = killer % 100 + " " + text + " " + dead % 100;
    }
}

/*
 * Every frame copies both teams' occupation rates from ClientDataManager into the two fill images.
 * UpdateOffline zeroes them, but while the component updates, the next Update writes the shared
 * rates back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 控制区：双方的占领比例
/// </summary>
public class ControlZone : MonoBehaviour
{
    public Image redOccupy;
    public Image blueOccupy;

    private void Update()
    {
        TeamControlZoneInfoSync info = ClientDataManager.Instance.controlZoneInfo;
        redOccupy.fillAmount = info.redOccupyRate;
        blueOccupy.fillAmount = info.blueOccupyRate;
    }

    //控制区失效：清空占领显示
    public void UpdateOffline()
    {
        redOccupy.fillAmount = 0;
        blueOccupy.fillAmount = 0;
    }
}

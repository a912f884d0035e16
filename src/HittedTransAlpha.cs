/// <summary>
/// 受击（扣血）红色闪屏：剩余时间用完后自行销毁
/// </summary>
public class HittedTransAlpha : MaskShowControl
{
    /// <summary>
    /// Public wrapper over the inherited SetTime; it adds no logic of its own.
    /// </summary>
    public void SetRemainTime(float time)
    {
        SetTime(time);
    }
}

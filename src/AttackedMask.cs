/// <summary>
/// 被导弹、空中支援或高能弹击中的遮罩：显示 aliveTime 秒后自行销毁，再次击中时 ResetTime 重新计时
/// </summary>
public class AttackedMask : MaskShowControl
{
}

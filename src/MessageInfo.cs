//战斗消息条目
public class MessageInfo
{
    /// <summary>
    /// Plain holder with public fields and no logic; the outline color is kept as a byte code.
    /// </summary>
    public bool isRobotMessage;
    public byte outlineColor;
    public string message;
    public byte robotid_death;
}

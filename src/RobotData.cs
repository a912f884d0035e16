/// <summary>
/// 单个机器人的数据
/// </summary>
public class RobotData
{
    public byte robotID;
    public int robotType;
}

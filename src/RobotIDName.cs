//前哨站
public enum RobotIDName
{
    /// <summary>
    /// Same numbers as the 11 and 111 entries in RobotID.
    /// </summary>
    Red_1Out = 11,
    Blue_1Out = 111,
}

//机器人类型（与 RobotData.robotType 同号）
public enum RobotTypeEnum
{
    ROBOTTYPE_INFANTRY = 1,
    ROBOTTYPE_HERO = 2,
}

//机器人类型（RobotData.robotType）：1 步兵，2 英雄，5 空中；两种写法都在用
public enum RobotType
{
    Infantry = 1,
    STANDARD = 1,
    Hero = 2,
    HERO = 2,
    PatrolArmor = 4,
    SENTRY = 4,
    AirUaV = 5,
    Outpost = 6,
}

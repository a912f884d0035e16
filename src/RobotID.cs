//场地单位的机器人 id：10/110 基地，11/111 前哨站
public enum RobotID
{
    RPID_TEAM_OUTPOST = 10,
    BPID_TEAM_OUTPOST = 110,
    RPID_ARMOR_GUARD = 11,
    BPID_ARMOR_GUARD = 111,
}

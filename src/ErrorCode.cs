//死亡子状态（RobotStatusData.deathSubState）：10 被服务器判罚击杀
public enum ErrorCode
{
    /// <summary>
    /// An int cast to ErrorCode still works for sub-states with no name here.
    /// </summary>
    SUB_STATUS_KILLED_BY_SERVER = 10,
}

/// <summary>
/// 客户端比赛阶段，与 ClientDataManager.GameProgressStatus 比较
/// </summary>
public static class ClientGameProgressStatus
{
    //接力阶段：不向机器人发送键鼠（服务器阶段号 1..8 之外）
    public const byte Relay = 9;
}

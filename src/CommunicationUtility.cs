/// <summary>
/// 机器人间交互数据的 id：机器人 id（红 1..11，蓝 101..111）与客户端 id（0x0100 + 机器人 id）
/// </summary>
public static class CommunicationUtility
{
    private const int ClientIDBase = 0x0100;

    /// <summary>
    /// 0: the whole team (id 0); 1: a robot; 2: a single client.
    /// </summary>
    public static int GetReceiverType(ushort receiverid)
    {
        if (receiverid == 0)
        {
            return 0;
        }
        return receiverid < ClientIDBase ? 1 : 2;
    }

    //机器人 id 与客户端 id 互换
    public static int TransfromCommunicationID(int id)
    {
        return id < ClientIDBase ? id + ClientIDBase : id - ClientIDBase;
    }
}

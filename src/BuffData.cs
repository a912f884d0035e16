/// <summary>
/// 机器人身上的一个 buff（列表中的对象被原地修改，所以是 class）
/// </summary>
public class BuffData
{
    //BuffDataSync.operation
    public const byte Add = 0;
    public const byte Update = 1;
    public const byte Delete = 2;

    /// <summary>
    /// The fields mirror BuffDataSync without its operation byte, and hold msg_params as a string
    /// instead of a 128-byte array.
    /// </summary>
    public int role_uid;
    public int buff_uid;
    public int buff_tid;
    public int buff_level;
    public byte buff_visible;
    public float buff_max_time;
    public float buff_left_time;
    public string msg_params;
}

/// <summary>
/// 事件基类：id 决定由哪些处理函数接收
/// </summary>
public class BaseEvent
{
    public int id;

    public BaseEvent(int _id)
    {
        id = _id;
    }
}

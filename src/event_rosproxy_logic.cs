/*
 * Declares event classes, each derived from BaseEvent and built with its own EventDef id. None of
 * them has logic beyond construction. Senders set the public payload fields after creating an
 * instance.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Net.NetworkInformation;
//************ protc logic***********
//重置模块

public class ResetAllModuleEvent : BaseEvent
{
    /// <summary>
    /// Holds the same EventDef value passed to the base constructor.
    /// </summary>
    public readonly int protoid = EventDef.ResetAllModule;
    public ResetAllModuleEvent()
        : base(EventDef.ResetAllModule)
    {
    }
}

//小视频录屏
public class VideoCaptureEvent : BaseEvent
{
    public int status = 0;  //0,关闭；1，开启
    public readonly int protoid = EventDef.VideoCapture;

    public VideoCaptureEvent()
        : base(EventDef.VideoCapture)
    {
    }

}

//学生端连上SDK
public class StudentPcTcpConnectionEvent : BaseEvent
{
    /// <summary>
    /// Carries the connection object; nothing here opens or disposes it.
    /// </summary>
    public TcpClient tcp;

    public StudentPcTcpConnectionEvent()
        : base(EventDef.StudentPcTcpConnection)
    {
    }
}

// 学生怕发送SDK信息
public class SendStudentPcProtoEvent:BaseEvent
{
    public byte[] data;

    /// <summary>
    /// Leaves data null until a caller assigns it.
    /// </summary>
    public SendStudentPcProtoEvent()
        : base(EventDef.SendStudentPcProto)
    {
    }

    public SendStudentPcProtoEvent(byte[] _data)
        : base(EventDef.SendStudentPcProto)
    {
        // Stores the caller's array reference, so later changes to that array show through this
        // event.
        this.data = _data;
    }
}

//右击地图
public class RightClieckMapEvent : BaseEvent
{
    /// <summary>
    /// Stays 0 unless the sender sets a robot id.
    /// </summary>
    public int robotid = 0;
    public RightClieckMapEvent()
        : base(EventDef.RightClickMap)
    {
    }
}

//通知进度状态变化
public class GameProgressNotifyEvent : BaseEvent
{
    public int curProgress = 0;  //当前进度
    public bool isPause = false;  //是否暂停了

    public GameProgressNotifyEvent()
        : base(EventDef.GameProgressNotify)
    {
    }


}

//兑换结果通知
public class ExchangeResultNotifyEvent : BaseEvent
{
    public int robotid = 0;  //机器人id
    public int exchangeItem = 0; //兑换的物品
    public int result = 0;  //全分，parts  ;小球，balls  ；方块，cubes
    public ExchangeResultNotifyEvent()
        : base(EventDef.ExchangeResultNotify)
    {
    }


}

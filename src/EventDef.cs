/// <summary>
/// Holds the integer IDs that events hand to BaseEvent, grouped in numeric blocks by feature: TCP
/// from 1501, transmitter serial from 1551, video switcher from 1561, CCS serial from 1571, UDP
/// from 1601, UI from 2502, and assorted IDs from 321. Every value here is distinct, and the
/// compiler does not reject duplicate constant values, so a new ID should avoid all listed numbers.
/// </summary>
public class EventDef
{
    //CCS串口相关Event
    public const int OpenCCSSerialPort = 1571;
    public const int CloseCCSSerialPort = 1572;
    public const int SendCCSSerialProto = 1573;
    public const int UpdateCCSSerialPortStatus = 1574;
    /// <summary>
    /// Not the same as VideoUpdateSerialPortStatus (1564); this ID sits in the CCS block.
    /// </summary>
    public const int UpdateVideoSerialPortStatus = 1575;
    //发射机串口相关Event
    public const int OpenSerialPort = 1551;
    public const int CloseSerialPort = 1552;
    public const int SendSerialProto = 1553;
    public const int SendRCInputStatus = 1554;
    public const int UpdateSerialPortStatus = 1555;
    public const int InputDeviceRecordRC = 1556;

    //通用
    public const int QuitAllThread = 1000;
    /// <summary>
    /// Every other ID in this class is below 2999.
    /// </summary>
    public const int MaxEventID = 2999;

    public const int SendRobotUDProto = 1651;

    //TCP网络相关Event
    public const int StartClientTcpConnect = 1501;
    public const int SendClientTcpProto = 1502;
    /// <summary>
    /// Declared before 1503 to 1508 but numbered after them, so the TCP block runs from 1501 to
    /// 1509.
    /// </summary>
    public const int ReceiveClientProto = 1509;
    public const int CloseClientTcp = 1503;
    public const int ConnectClientTcpSuccess = 1504;
    public const int DisconnectClientTcpSuccess = 1505;
    public const int StartClientUdpListen = 1506;
    public const int StopClientUdpListen = 1507;
    public const int ClientConnectIAsyncResult = 1508;    

    //UDP网络相关Event
    public const int StartClientUDPConnect = 1601;
    public const int SendClientUDPProto = 1602;

    //视频切换器事件
    public const int VideoOpenSerialPort = 1561;
    public const int VideoCloseSerialPort = 1562;
    public const int VideoSendSerialProto = 1563;
    public const int VideoUpdateSerialPortStatus = 1564;
    public const int VideoOpenAutoIP = 1565;
    public const int SendTCInputStatus = 1566;
    public const int SendOpenNDISaver = 1567;
    //全向桥
    public const int RedundancyUpLink = 1568;
    public const int RedundancyDownLink = 1569;

    //UI事件

    public const int UIShowMessage = 2502;//显示UI消息
    public const int UILoginStatus = 2503;//通用ui红点逻辑
    public const int UIBaseDefenceStatus = 2504;//基地防御开关状态
    public const int UIBaseBeHit = 2505;
    public const int UIBuffChange = 2506;

    /// <summary>
    /// This group and the ones below it use 321 to 327, which is below QuitAllThread's 1000.
    /// </summary>
    public const int ResetAllModule = 321;

    //非实时视频流抓取传输
    public const int VideoCapture = 322;

    //学生端TCP通信相关
    public const int StudentPcTcpConnection = 323;
    public const int SendStudentPcProto = 324;

    //地图右键
    public const int RightClickMap = 325;

    //赛解案例更新
    public const int GameProgressNotify = 326;

    //兑换结果更新
    public const int ExchangeResultNotify = 327;
}

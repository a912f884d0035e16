using System;

/// <summary>
/// 客户端数据中心：登录状态与各模块读写的数据
/// </summary>
public class ClientDataManager
{
    private static ClientDataManager m_instance;
    private static readonly object m_lock = new object();
    public static ClientDataManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                lock (m_lock)
                {
                    if (m_instance == null)
                    {
                        m_instance = new ClientDataManager();
                    }
                }
            }
            return m_instance;
        }
    }

    public byte ClientUserID;
    public byte ClientTeamID;   //0 红方，1 蓝方
    public int LoginStatus { get; set; }

    //按机器人 id 索引：红方 1..11，蓝方 101..111
    public RobotData[] robotsData = new RobotData[200];
    //当前登录的机器人，登录前为空白数据
    public RobotData rdata = new RobotData();

    private ClientDataManager()
    {
        for (byte i = 1; i <= 11; i++)
        {
            robotsData[i] = new RobotData { robotID = i };
            robotsData[i + 100] = new RobotData { robotID = (byte)(i + 100) };
        }
    }

    //图传状态
    public byte current_country_code;
    public ushort current_tx_temperature;
    public int current_freq;
    public ushort tx_connect;
    public ushort current_speed_rate;
    //冗余链路速率，字节每秒
    public UInt32 vtm_down_speed;
    public UInt32 vtm_up_speed;
}

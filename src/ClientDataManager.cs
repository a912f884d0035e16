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
    public int LoginStatus { get; set; }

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

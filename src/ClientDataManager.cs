/*
 * Holds, in one shared instance, the login, match, team, field and robot state that other modules
 * read and write. The instance is created on first access with double-checked locking; its
 * constructor fills robot slots 1..11 and 101..111 and makes slots 42 and 52 share objects with
 * slots 2 and 102. GetRobotDataIterator walks the 22 robots through UserIDConvertor's index
 * mapping. Nothing in the class locks the data fields; only creation of the instance is locked.
 */
using System;
using System.Collections.Generic;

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
            // The first check skips the lock once the instance exists; the second, inside the
            // lock, stops two threads that both saw null from each building an instance.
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

    //机器人编号 1..11 的类型：1 英雄为 2，2 工程为 3，3..5 步兵为 1，6 空中为 5
    private static readonly int[] m_robotTypes = { 0, 2, 3, 1, 1, 1, 5, 0, 0, 0, 0, 0 };

    private ClientDataManager()
    {
        // Fills each red slot i and its blue twin i + 100 with the same type from m_robotTypes;
        // e.g. i = 3 gives robots 3 and 103 with type 1. Slots 7..11 get type 0, and every other
        // index except 42 and 52 stays null.
        for (byte i = 1; i <= 11; i++)
        {
            robotsData[i] = new RobotData { robotID = i, robotType = m_robotTypes[i] };
            // i + 100 is an int, hence the cast; the largest value, 111, fits in a byte.
            robotsData[i + 100] = new RobotData { robotID = (byte)(i + 100), robotType = m_robotTypes[i] };
        }
        //工程客户端 42（红）与 52（蓝）：工程机器人 2 与 102 的数据（血量、在线由同步协议写入）
        robotsData[42] = robotsData[2];
        // Like slot 42, slot 52 is the same object as its source slot, not a copy, so writes
        // through either index show in both.
        robotsData[52] = robotsData[102];
    }

    /// <summary>
    /// The 22 robots of the two teams, in the order of the protocols' robot arrays.
    /// </summary>
    public IEnumerable<RobotData> GetRobotDataIterator()
    {
        // i runs 0..21 and each value maps to a robot id; the iterator reads the array lazily, at
        // enumeration time, and yields null for a mapped id whose slot was never filled.
        for (int i = 0; i < 22; i++)
        {
            yield return robotsData[UserIDConvertor.GetRobotIDByIndex(i)];
        }
    }

    //比赛阶段与时间
    public byte GameProgressStatus;
    public bool isPaused;
    public float GamePassTime;
    public double GameLeftTime;
    public int GameCountDownTime;
    public int PrepareCountDownTime;
    public float 中心增益点冷却时间;
    public int currentRound;
    public int totalRound;
    public string gamemode = "STANDARD_MODE";
    public bool islocal;
    public float MapYawOffset;

    //队伍数据，0 红方，1 蓝方
    public TeamData[] teamInfos = { new TeamData(), new TeamData() };
    public Exchange2023DataPro[] exchange_pro_data = { new Exchange2023DataPro(), new Exchange2023DataPro() };

    //比赛结果
    public ResultDataInfo ResultInfo;
    public byte GameOverReason;
    public byte WinTeamID;
    public byte result_total_round;
    public long result_game_id;

    //场地与道具
    public AirplaneStatusNotify redAirplaneStatus = new AirplaneStatusNotify();
    public AirplaneStatusNotify blueAirplaneStatus = new AirplaneStatusNotify();
    public IslandEnergyData islandInfo;
    /// <summary>
    /// Two entries, matching the two-entry array in AttackRuneStatusSyncData.
    /// </summary>
    public AttackRuneStatus[] attackRuneStatus = new AttackRuneStatus[2];
    public RuneSync redRune = new RuneSync();
    public RuneSync blueRune = new RuneSync();
    public SundryInfo sundryInfo;
    public RFIDSync rfidSync = new RFIDSync();
    public Dictionary<int, SupplySync> supplyStatus = new Dictionary<int, SupplySync>();
    public SiloDevStatusSyncData siloData = new SiloDevStatusSyncData();
    public SHIELDDATA baseShield = new SHIELDDATA();
    public AirportSync redAirport;
    public AirportSync blueAirport;
    public TeamControlZoneInfoSync controlZoneInfo = new TeamControlZoneInfoSync();

    //本机器人
    public byte ChassisPower;
    public byte ShooterPower;
    public byte PanPower;
    public byte performance_hero;
    public byte performance_infantry;
    public int gunType;

    //界面
    public bool allowClick = true;
    public float clickTime;
    public int IsRecordVideo;
    public bool isRMClient = true;

    //图传状态
    public byte current_country_code;
    public ushort current_tx_temperature;
    public int current_freq;
    public ushort tx_connect;
    public ushort current_speed_rate;
    //冗余链路速率，字节每秒
    public UInt32 vtm_down_speed;
    public UInt32 vtm_up_speed;

    //校徽：收到的图片或默认图，0 红方，1 蓝方
    public UnityEngine.Sprite redSchoolIcon;
    public UnityEngine.Sprite blueSchoolIcon;

    //客户端自定义数据（服务器下发，#9 自定义界面）
    public float data1;
    public float data2;
    public float data3;
    public byte mask;
}

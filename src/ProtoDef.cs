/*
 * Defines fixed-layout payload classes and bit-packed structs, the numeric protocol ids, and the
 * table that maps a received id to the class used to decode it. The bit-packed structs keep small
 * fields inside private bytes and reach them only through ProtoManager.GetBitValue and
 * SetBitValue, passing a bit offset and a width. ProtoDef holds the id constants and s_types, and
 * GetType looks an id up in s_types, returning null for any id without an entry. Because several
 * constants share their names with payload classes, the table reaches those classes through
 * global::.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

public class NetworkInfoNotify
{
    public byte robotid;
    
    public UInt32 wifi_uplink_speed;//Bytes per second
    public UInt32 wifi_downlink_speed;//Bytes per second

    public UInt32 vt_uplink_speed;//Bytes per second
    public UInt32 vt_downlink_speed;//Bytes per second

    public byte wifi_uplink_PLR;//%
    public byte wifi_downlink_PLR;//%

    public byte vt_uplink_PLR;//%
    public byte vt_downlink_PLR;//%

    public UInt32 delay;//ping，单位ms
};

/// <summary>
/// The layout is 9 bytes: robotid at offset 0, then the two UInt32 speeds at offsets 1 and 5.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientNetworkInfoNotify
{
    public byte robotid;

    public UInt32 vt_uplink_speed;//Bytes per second
    public UInt32 vt_downlink_speed;//Bytes per second
};

/// <summary>
/// robot_protodata_len comes first, then a fixed 32-byte buffer, 34 bytes in all. The 64, 128, 256
/// and 512 variants below differ only in buffer size (66, 130, 258 and 514 bytes), and s_types maps
/// ids 502 to 506 to them in that order. A 40-byte payload, for example, needs at least the 64-byte
/// variant.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientTransferRobotProto32
{
    public UInt16 robot_protodata_len;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] robot_protodata;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientTransferRobotProto64
{
    public UInt16 robot_protodata_len;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
    public byte[] robot_protodata;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientTransferRobotProto128
{
    public UInt16 robot_protodata_len;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
    public byte[] robot_protodata;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientTransferRobotProto256
{
    public UInt16 robot_protodata_len;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] robot_protodata;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientTransferRobotProto512
{
    public UInt16 robot_protodata_len;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public byte[] robot_protodata;
};


/// <summary>
/// Three bytes followed by two UInt16 values make 7 bytes, with protoid at offset 3 and datalen at
/// offset 5.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ProtoClientHeader
{
    public byte prefix;
    public byte receiver_id;
    public byte sender_id;
 
    public UInt16 protoid;
    public UInt16 datalen;
};

//权重修改---------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ProtoV3Header
{
    /// <summary>
    /// flag, datalen and seqnum take the first 5 bytes. Later offsets depend on the sizes of
    /// robot_property_t and module_propert_t, and crc8 is always the last byte.
    /// </summary>
    public byte flag;       //0x3E 正向，0x3C 反向, 0x3f 广播
    public UInt16 datalen;     //负载数据长度
    public UInt16 seqnum;       //序列号
    public robot_property_t robot;    //机器人属性，当使用3代协议代理，用于区分属于哪个机器人的
    public module_propert_t receiver;
    public module_propert_t sender;
    public UInt16 protoid;      //协议ID
    public byte crc8;          //头CRC8校验
}

/// <summary>
/// Byte constants starting at 0, so a zero byte reads as Disable.
/// </summary>
public class ATTACKRUNE_STATUS
{
    public const byte Disable = 0;
    public const byte Available = 1;
    public const byte Activating = 2;
    public const byte Achieved = 3;
}


//-------中心增益点2021------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct main_buff_t
{
    /// <summary>
    /// Fields lie in declaration order: down_data (6 bytes), up_data (4 bytes), the two countdowns,
    /// innerData1, then the two rate bytes, 17 bytes in all. Properties take no space, so the team
    /// ids live in innerData1 at offset 14, not where their properties are declared.
    /// </summary>
    public tMainBuffDownLinkData down_data;         //下行，控制中心增益点
    public tMainBuffUpLinkData up_data;             //上行，中心增益点状态

    /// <summary>
    /// Both team-id properties read and write the same innerData1 byte, at bit offsets 0 and 4 with
    /// width 4. Because main_buff_t is a struct, a setter run on a copy, such as a value returned
    /// from a method or property, never changes the original.
    /// </summary>
    public byte old_buff_team_id
    {// : <b3:0> 
        get { return ProtoManager.GetBitValue(innerData1, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 4); }
    }
    public byte new_buff_team_id
    {// : <b7:4> 
        get { return ProtoManager.GetBitValue(innerData1, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 4, 4); }
    }

    public UInt16 old_buff_countdown;               //当前状态增益剩余时间
    public UInt16 new_buff_countdown;               //新状态增益开启前倒计时 不变=0
    private byte innerData1;                                       //8bit

    /// <summary>
    /// As bytes, these rates can only range from 0 to 255.
    /// </summary>
    public byte r_extra_harm_rate;                  //红 增伤倍数（百分比，比如200为增幅200%，总伤害为250%）
    public byte b_extra_harm_rate;                  //蓝 增幅倍数（百分比，比如200为增幅200%，总伤害为250%）
}

/// <summary>
/// The layout is 6 bytes: innerData1 (status at bit offset 0 and robotID at bit offset 4, width 4
/// each), then switchtime, reset and version, and remainTime at offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tMainBuffDownLinkData
{
    private byte innerData1;                                        //8bit

    public byte status
    {// : <b3:0> 
        get { return ProtoManager.GetBitValue(innerData1, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 4); }
    }
    public byte robotID
    {// : <b7:4> 常开=7 z形=2 达到倒退=5 指定阵营=1
        get { return ProtoManager.GetBitValue(innerData1, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 4, 4); }
    }

    public byte switchtime;                                    //状态切换间隔（1-255）
    public byte reset;                                         //[1]重置 状态为关闭
    public byte version;                                       //版本号0-255 采用递增方式进行版本管理

    public UInt16 remainTime;                            //专门用于设置Z形状态中增益点剩余时间，默认为0
}

/// <summary>
/// Only the four private bytes are fields, so the struct is 4 bytes. Each pair of properties shares
/// one byte at bit offsets 0 and 4 with width 4: random0 and random1 in innerData1, random2 and
/// random3 in innerData2, random4 and reserved0 in innerData3, and round and beHit in innerData4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tMainBuffUpLinkData
{
    public byte random0
    {// : <b3:0>
        get { return ProtoManager.GetBitValue(innerData1, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 4); }
    }
    public byte random1
    {// : <b7:4>
        get { return ProtoManager.GetBitValue(innerData1, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 4, 4); }
    }
    public byte random2
    {// : <b3:0>
        get { return ProtoManager.GetBitValue(innerData2, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData2, value, 0, 4); }
    }
    public byte random3
    {// : <b7:4>
        get { return ProtoManager.GetBitValue(innerData2, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData2, value, 4, 4); }
    }
    public byte random4
    {// : <b3:0>
        get { return ProtoManager.GetBitValue(innerData3, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData3, value, 0, 4); }
    }
    public byte reserved0
    {// : <b7:4>
        get { return ProtoManager.GetBitValue(innerData3, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData3, value, 4, 4); }
    }
    public byte round
    {// : <b3:0>
        get { return ProtoManager.GetBitValue(innerData4, 0, 4); }
        set { ProtoManager.SetBitValue(ref innerData4, value, 0, 4); }
    }
    public byte beHit
    {// : <b7:4> 0 - 1 - 2
        get { return ProtoManager.GetBitValue(innerData4, 4, 4); }
        set { ProtoManager.SetBitValue(ref innerData4, value, 4, 4); }
    }

    private byte innerData1;                       //8bit
    private byte innerData2;                       //8bit
    private byte innerData3;                       //8bit
    private byte innerData4;                       //8bit
}




//所有机器人能量状态下行（代理网转发或者头部模块->底盘模块）
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct energy_state_upload_t
{
    /// <summary>
    /// The layout is 8 bytes: state, inner_error_state, rotate_deg at offset 2 and rotate_speed at
    /// offset 4. armor_0 to armor_4 each take one bit of inner_error_state at offsets 0 to 4, and
    /// reserve takes two bits from offset 5.
    /// </summary>
    public byte state;
    private byte inner_error_state;            //8bit
    public UInt16 rotate_deg;
    public float rotate_speed;

    public byte armor_0
    {// : <b0:1>
        get { return ProtoManager.GetBitValue(inner_error_state, 0, 1); }
        set { ProtoManager.SetBitValue(ref inner_error_state, value, 0, 1); }
    }
    public byte armor_1
    {// : <b1:1> 
        get { return ProtoManager.GetBitValue(inner_error_state, 1, 1); }
        set { ProtoManager.SetBitValue(ref inner_error_state, value, 1, 1); }
    }
    public byte armor_2
    {// : <b2:1>
        get { return ProtoManager.GetBitValue(inner_error_state, 2, 1); }
        set { ProtoManager.SetBitValue(ref inner_error_state, value, 2, 1); }
    }
    public byte armor_3
    {// : <b3:1>
        get { return ProtoManager.GetBitValue(inner_error_state, 3, 1); }
        set { ProtoManager.SetBitValue(ref inner_error_state, value, 3, 1); }
    }
    public byte armor_4
    {// : <b4:1>
        get { return ProtoManager.GetBitValue(inner_error_state, 4, 1); }
        set { ProtoManager.SetBitValue(ref inner_error_state, value, 4, 1); }
    }
    public byte reserve
    {// : <b5:2>
        get { return ProtoManager.GetBitValue(inner_error_state, 5, 2); }
        set { ProtoManager.SetBitValue(ref inner_error_state, value, 5, 2); }
    }
}
//-----------------------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct tMagazineDownLinkData
{
    /// <summary>
    /// The layout is 5 bytes: innerData1, then apped_bullets at offset 1 and push_bullets at offset
    /// 3. Within innerData1, status uses the bit at offset 0 and reserved0 the seven bits from
    /// offset 1.
    /// </summary>
    private byte innerData1;                    //8bit

    public byte status
    {// : <b0:1>
        get { return ProtoManager.GetBitValue(innerData1, 0, 1); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 0, 1); }
    }
    public byte reserved0
    {// : <b7:1>
        get { return ProtoManager.GetBitValue(innerData1, 1, 7); }
        set { ProtoManager.SetBitValue(ref innerData1, value, 1, 7); }
    }
    public UInt16 apped_bullets;             //本次补给弹量 -  小=加法，大=直接赋值
    public UInt16 push_bullets;              //本次补给推杆布弹数
}


//设置补给站状态-------------------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SetSupplyStateReq
{
    /// <summary>
    /// The UInt16 reportTime comes first and reportReq sits at offset 2, 3 bytes in all.
    /// </summary>
    public UInt16 reportTime;
    public byte reportReq;
};//设置补给站状态


/// <summary>
/// 协议号：服务器协议从 3001 起编号（已用的编号不再改动或复用），CMD_ID_* 为图传串口命令号
/// </summary>
public static class ProtoDef
{
    /// <summary>
    /// Several ids here have no entry in s_types, so GetType returns null for them: BuyRevivalReq,
    /// the C2S chassis-type request, ClientToServer, ClientVTMRongYuLinkInfo, ClientVersionAck,
    /// ClientVersionQuery, GMCommand, the economy-system notify, SiloCtrlReq, TuchuanSpeed and
    /// LoginClientReq.
    /// </summary>
    public const int AirplaneStatusInfo = 3001;
    public const int AirportSync = 3002;
    public const int BuffDataSync = 3003;
    public const int BuyRevivalAck = 3004;
    public const int BuyRevivalReq = 3005;
    public const int C2S_性能体系_Req_设置底盘类型 = 3006;
    public const int ClientHeartBeatAck = 3007;
    public const int ClientToServer = 3008;
    public const int ClientVTMRongYuLinkInfo = 3009;
    public const int ClientVersionAck = 3010;
    public const int ClientVersionQuery = 3011;
    public const int CurGameProgressAck = 3012;
    public const int ElevatorNotify = 3013;
    public const int ExchangeProStateNotify = 3014;
    public const int FirstSyncAck = 3015;
    public const int GMCommand = 3016;
    public const int GuardPathPlanInfoToClient = 3017;
    public const int HitNotify = 3018;
    public const int IslandEnergyDataSync = 3019;
    public const int KickOffRobotNotify = 3020;
    public const int LoginClientAck = 3021;
    public const int MapOffsetAck = 3022;
    public const int MineralExchangeNotify = 3023;
    public const int PerformanceSync = 3024;
    public const int RFIDNotify = 3025;
    public const int RFIDSync = 3026;
    public const int RaderInfoToClient = 3027;
    public const int ReLoginDataSync = 3028;
    public const int ResultDataAck = 3029;
    public const int RobotBattleInfoNotify = 3030;
    public const int RobotDeathNotify = 3031;
    public const int RobotResurgenceNotify = 3032;
    public const int RobotStatusNotifiy = 3033;
    public const int RuneNotify = 3034;
    public const int RuneSync = 3035;
    public const int RuneSyncAck = 3036;
    public const int S2C_中心增益点_Notify_添加血包 = 3037;
    public const int S2C_中心增益点_Notify_状态切换 = 3038;
    public const int S2C_性能体系_Ack_设置底盘类型 = 3039;
    public const int S2C_性能体系_Notify_数据 = 3040;
    public const int S2C_经济系统_Notify_数据 = 3041;
    public const int S2C_设备上电状态_Notify = 3042;
    public const int SendEventTileZone = 3043;
    public const int ServerBaseSyncAck = 3044;
    public const int ServerSyncAck = 3045;
    public const int ServerToClient = 3046;
    public const int ServerVersionAck = 3047;
    public const int ShieldData = 3048;
    public const int ShowMessage = 3049;
    public const int SiloCtrlReq = 3050;
    public const int SiloSyncAck = 3051;
    public const int StudentPCToClient = 3052;
    public const int SundryInfoSync = 3053;
    public const int SyncRobotModuleErrorInfo = 3054;
    public const int TeamControlZoneInfoNotify = 3055;
    public const int TeamLogoNotify = 3056;
    public const int TeamNameAndLogoAck = 3057;
    public const int TeamSupplyInfoSyncNotify = 3058;
    public const int TuchuanSpeed = 3059;
    public const int UpdateSupplyDataSync = 3060;
    public const int WarningAck = 3061;
    /// <summary>
    /// Ids after 3061 take the next free number instead of an alphabetical place, which leaves
    /// every earlier id's number unchanged.
    /// </summary>
    public const int LoginClientReq = 3062;
    public const int MapClickInfoNotify = 3063;

    //图传串口命令
    public const int CMD_ID_QUERY_COUNTRY_CODE = 0x0101;
    public const int CMD_ID_SET_COUNTRY_CODE = 0x0102;
    public const int CMD_ID_SET_FREQ_ID = 0x0103;
    public const int CMD_ID_RESTART = 0x0104;
    public const int CMD_ID_HEART_BEAT = 0x0105;
    public const int CMD_ID_RECV_CUSTOM_DATA = 0x0106;
    //键鼠状态：发往图传与发射机串口（与裁判系统键鼠遥控数据同号）
    public const int CMD_ID_INPUT_DEVICE_STATUS = 0x0304;

    /// <summary>
    /// Keys must be unique, because the collection initializer calls Add, which throws on a
    /// repeated key; since s_types is static, that failure appears as a TypeInitializationException
    /// the first time ProtoDef is used. Values may repeat: ServerToClient and StudentPCToClient
    /// both decode to CommunicationByteData. Inside ProtoDef a bare name such as AirportSync means
    /// the int constant, so the class of the same name must be written with global::.
    /// </summary>
    private static readonly Dictionary<int, Type> s_types = new Dictionary<int, Type>
    {
        //服务器转发给机器人的数据，由冗余下行链路处理
        { 502, typeof(ClientTransferRobotProto32) },
        { 503, typeof(ClientTransferRobotProto64) },
        { 504, typeof(ClientTransferRobotProto128) },
        { 505, typeof(ClientTransferRobotProto256) },
        { 506, typeof(ClientTransferRobotProto512) },
        { CMD_ID_QUERY_COUNTRY_CODE, typeof(COUNTRY_CODE_ACK) },
        { CMD_ID_HEART_BEAT, typeof(VideoHeartBeat) },
        { AirplaneStatusInfo, typeof(AirplaneStatusNotify) },
        { AirportSync, typeof(global::AirportSync) },
        { ClientHeartBeatAck, typeof(ClientHeartBeatDataAck) },
        { HitNotify, typeof(global::HitNotify) },
        { LoginClientAck, typeof(ClientLoginAck) },
        { ResultDataAck, typeof(ResultDataInfo) },
        { RobotBattleInfoNotify, typeof(ServerRobotsBattleInfoSync) },
        { RuneNotify, typeof(global::RuneNotify) },
        { RuneSync, typeof(global::RuneSync) },
        { ServerBaseSyncAck, typeof(ServerBaseSync) },
        { ServerSyncAck, typeof(ServerSync) },
        { SundryInfoSync, typeof(SundryInfo) },
        { SyncRobotModuleErrorInfo, typeof(RobotModuleErrorInfo) },
        { TeamControlZoneInfoNotify, typeof(TeamControlZoneInfoSync) },
        { TeamSupplyInfoSyncNotify, typeof(TeamSupplyInfoSync) },
        { UpdateSupplyDataSync, typeof(SupplySync) },
        //HUD
        { BuffDataSync, typeof(global::BuffDataSync) },
        { CurGameProgressAck, typeof(CurrentProgress) },
        { ElevatorNotify, typeof(global::ElevatorNotify) },
        { ExchangeProStateNotify, typeof(ExchangeProState) },
        { FirstSyncAck, typeof(FirstSync) },
        { IslandEnergyDataSync, typeof(IslandEnergyData) },
        { KickOffRobotNotify, typeof(global::KickOffRobotNotify) },
        { MapOffsetAck, typeof(MapAngleOffset) },
        { PerformanceSync, typeof(global::PerformanceSync) },
        { ReLoginDataSync, typeof(global::ReLoginDataSync) },
        { RFIDNotify, typeof(global::RFIDNotify) },
        { RFIDSync, typeof(global::RFIDSync) },
        { RobotDeathNotify, typeof(global::RobotDeathNotify) },
        { RobotResurgenceNotify, typeof(global::RobotResurgenceNotify) },
        { RobotStatusNotifiy, typeof(RobotStatusNotify) },
        { RuneSyncAck, typeof(AttackRuneStatusSyncData) },
        { S2C_性能体系_Notify_数据, typeof(global::S2C_性能体系_Notify_数据) },
        { S2C_设备上电状态_Notify, typeof(global::S2C_设备上电状态_Notify) },
        { SendEventTileZone, typeof(EventTitleAndZoneNotify) },
        { ServerToClient, typeof(CommunicationByteData) },
        { ServerVersionAck, typeof(ServerVersion) },
        { ShieldData, typeof(SHIELDDATA) },
        { SiloSyncAck, typeof(SiloDevStatusSyncData) },
        { StudentPCToClient, typeof(CommunicationByteData) },
        { TeamNameAndLogoAck, typeof(S1ProtoTeamInfoNotify) },
        //战斗消息、消息中心与遮罩
        { WarningAck, typeof(WarningNotify) },
        { ShowMessage, typeof(global::ShowMessage) },
        { S2C_中心增益点_Notify_添加血包, typeof(global::S2C_中心增益点_Notify_添加血包) },
        { S2C_中心增益点_Notify_状态切换, typeof(global::S2C_中心增益点_Notify_状态切换) },
        //小地图、基地血条、buff 与冻结倒计时
        { GuardPathPlanInfoToClient, typeof(global::GuardPathPlanInfoToClient) },
        { RaderInfoToClient, typeof(global::RaderInfoToClient) },
        { MapClickInfoNotify, typeof(global::MapClickInfoNotify) },
        { TeamLogoNotify, typeof(S1ProtoTeamLogoNotify) },
        //自定义界面、性能设置、复活、飞镖发射站
        { S2C_性能体系_Ack_设置底盘类型, typeof(S2C_性能体系_Ack_设置性能类型) },
        { BuyRevivalAck, typeof(BuyRevivalTypeAck) },
        //兑换站
        { MineralExchangeNotify, typeof(global::MineralExchangeNotify) },
    };

    /// <summary>
    /// The class a received protocol id is decoded to, or null for an id that carries no data.
    /// </summary>
    public static Type GetType(int protoid)
    {
        // TryGetValue keeps an unregistered id from throwing. For example, GetType(3045) returns
        // typeof(ServerSync), while GetType(3005) returns null.
        return s_types.TryGetValue(protoid, out Type t) ? t : null;
    }
}

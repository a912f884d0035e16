/*
 * Declares the fixed byte layouts of the messages for match state, robot self-checks, field
 * devices, logs and results. Every class here that has a StructLayout attribute uses sequential
 * order with Pack = 1. Its fields therefore sit back to back in declaration order with no padding.
 * Each MarshalAs ByValArray or ByValTStr field takes a fixed SizeConst slot, whatever the managed
 * value holds. Several messages embed other types, such as TeamInfo, RobotSyncData or
 * module_errorcode, whose own layouts set the total size. Reordering, retyping or resizing any
 * field shifts every later offset.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// The int robotid takes bytes 0 to 3, followed by 32 single bytes. Each ...Num byte sits just
/// before its group of flags: one power, two rfid, three blood, two small-shooter, one big-shooter,
/// one uwb, ten strike, one camera and one cap, with ishasExShooter standing alone between the
/// blood and small-shooter groups. That puts error_code at offset 36 (4 + 32), so adding or
/// removing any byte above moves it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotModuleErrorInfo
{
    public int robotid;//机器人id
    public byte powerNum;
    public byte power;//电源状态: 0 —自检失败 1 —自检通过
    public byte rfidNum;
    public byte rfid0;//小弹丸RFID状态: 0 —自检失败 1 —自检通过
    public byte rfid1;//大弹丸RFID状态: 0 —自检失败 1 —自检通过
    public byte bloodNum;
    public byte blood0;//下云台血量状态: 0 —自检失败 1 —自检通过
    public byte blood1;//左下板血量状态: 0 —自检失败 1 —自检通过
    public byte blood2;//右下板血量状态: 0 —自检失败 1 —自检通过
    public byte ishasExShooter;//是否有大枪
    public byte smallShooterDetectNum;
    public byte smallshooterDetect0;//小枪电机状态: 0 —自检失败 1 —自检通过
    public byte smallshooterDetect1;//小枪拨盘电机状态: 0 —自检失败 1 —自检通过
    public byte bigShooterDetectNum;
    public byte bigshooterDetect;//大枪拨盘电机状态: 0 —自检失败 1 —自检通过
    public byte uwbNum;
    public byte uwb;//UWB状态: 0 —自检失败 1 —自检通过
    public byte strikeNum;
    public byte strike0;//前装甲板状态：如果是平衡，检测到前装甲板有血则是0，没血则是1, 如果是英雄，检测到前后甲板都没血是1，否则是0
    public byte strike1;//左装甲板状态：检测到有血是0，否则是1
    public byte strike2;//右装甲板状态：检测到有血是0，否则是1
    public byte strike3;//后装甲板状态：如果是平衡，检测到后装甲板有血是0，否则是1，如果是英雄，则是抬升血量状态。
    public byte strike4;//左下板前装甲板状态：检测到有血是0，否则是1
    public byte strike5;//左下板左装甲板状态：如果机器人是英雄，小陀螺状态下视为强制转0。
    public byte strike6;//左下板右装甲板状态：检测到有血是0，否则是1
    public byte strike7;//左下板后装甲板状态：检测到有血是0，否则是1
    public byte strike8;//右下板左装甲板状态：如果机器人是英雄，小陀螺状态下视为强制转0。
    public byte strike9;//右下板右装甲板状态：如果机器人是英雄，小陀螺状态下视为强制转0。
    public byte cameraNum;
    public byte camera;//摄像头+双目检测：0 -自检失败 1-自检通过
    public byte capNum;
    public byte cap;//超级电容状态: 0 -自检失败 1-自检通过
    public module_errorcode error_code;
}

/// <summary>
/// The three floats fill the first 12 bytes, so teaminfo starts at offset 12 and always holds
/// exactly 2 TeamInfo slots. These are followed by 22 RobotSyncData slots, the same 22-slot count
/// used by ServerBaseSync, ServerMapSync, ServerRobotsBattleInfoSync and ResultDataInfo.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerSync
{
	public float passTime;
	public float leftTime;
	public float 中心增益点冷却时间;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
	public TeamInfo[] teaminfo;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public RobotSyncData[] robotsSyncData;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerBaseSync
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public RobotBaseDataSync[] robotsBaseSyncData;
};

/// <summary>
/// ClientHeartBeatData and ClientHeartBeatDataAck have the same one-byte layout, so each is just
/// the clientid byte.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientHeartBeatData
{
    public byte clientid;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientHeartBeatDataAck
{
    public byte clientid;
};

/// <summary>
/// Three bytes followed by three Int32 values make 15 bytes. Because of Pack = 1, hp_reduce starts
/// at offset 3 rather than at an aligned offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class HitNotify
{
	public byte robot_id;
    public byte hit_type;
    public byte armorNumber;
    public Int32 hp_reduce;
	public Int32 hp_curr;
	public Int32 hp_max;
};

//-------------------------------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class first_blood
{
    public byte diedRobotID;
    public byte smoteRobotID;
};

/// <summary>
/// type sits at offset 0 and the float value at offset 1, 5 bytes in all, with the float left
/// unaligned.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class OverLimitNotify
{
    public byte type;
    public float value;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class BuffNotify
{
    public byte excute;
    public byte buffid;
    public byte robotUserid;
};

/// <summary>
/// Offsets run webGameId 0, GameID 4 and gameOverReasonID 12. The 512-byte reason buffer and the
/// 7-int records array (28 bytes) always take their full size, and the 22 RobotDataInfo entries
/// come last.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ResultDataInfo
{
    public int webGameId;
    public Int64 GameID;
    /// <summary>
    /// gameOverReason starts at offset 13. If its 512 bytes are decoded as UTF-8, zero bytes after
    /// the text turn into NUL characters unless decoding stops at the first zero.
    /// </summary>
    public byte gameOverReasonID;
    //内容需要转utf8
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
    public byte[] gameOverReason;
    public Int64 startTime;
    public Int32 durationTime;
    public byte gameOrder;
    public byte total_round;
    /// <summary>
    /// records always occupies 7 × 4 = 28 bytes on the wire, whatever the managed array holds.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
    public int[] records;
    public byte winner;
    public Int32 ScoreRed;
    public Int32 ScoreBlue;
    public Int32 redCurrentHP;
    public Int32 blueCurrentHP;
    public Int32 redTotalHP;
    public Int32 blueTotalHP;
    public Int32 redWarning1;
    public Int32 redWarning2;
    public Int32 redWarning3;
    public Int32 blueWarning1;
    public Int32 blueWarning2;
    public Int32 blueWarning3;
    public Int32 redHits;
    public Int32 blueHits;
    public Int32 redRuneCount;
    public Int32 blueRuneCount;
    public Int32 redKillCount;
    public Int32 blueKillCount;
    public Int32 redDartHitCount;
    public Int32 blueDartHitCount;
    public Int32 redShootSmallCount;
    public Int32 redShootBigCount;
    public Int32 blueShootSmallCount;
    public Int32 blueShootBigCount;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public RobotDataInfo[] RobotsInfo;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class GameFinish
{
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AddBulletNotify
{
	//弹丸补充机器人ID
	public Int32 MagazineUserId;
};

//flush log---
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerLogNotify
{
    public byte colorID;
    /// <summary>
    /// size is a const, so it is static and takes no space in the layout. The record is colorID,
    /// time, logType, subTypeId, logmode and then log, 1 + 4 × 4 + 256 = 273 bytes, and changing
    /// size also resizes log.
    /// </summary>
    public const Int32 size = 256;
    public float time;
    public Int32 logType;
    public Int32 subTypeId;
    public Int32 logmode;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = size)]
    public byte[] log;
}

/// <summary>
/// SchoolNameTolog and SchoolNameToScreenCap share one layout: two 256-byte name buffers, red then
/// blue, 512 bytes each, with schNameBlue at offset 256.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SchoolNameTolog
{
    //学校名称
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] schNameRed;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] schNameBlue;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SchoolNameToScreenCap
{
    //学校名称
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] schNameRed;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] schNameBlue;
}

/// <summary>
/// yaw_offset and anchor_mask fill the first 5 bytes, so the 22 RobotMapData entries start at
/// offset 5.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerMapSync 
{
    public float yaw_offset;
    public byte anchor_mask;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
	public RobotMapData[] MapData;
}

/// <summary>
/// len comes before a fixed 256-byte msg buffer, so the message is always 260 bytes whatever value
/// len carries.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerUIMessage
{
    public Int32 len;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] msg;
}

/// <summary>
/// Two length-plus-buffer pairs make 4 + 256 + 4 + 256 = 520 bytes, with orderlen at offset 260 and
/// order at offset 264.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ConfirmResendOrder
{
    public Int32 msglen;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] msg;
    public Int32 orderlen;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
    public byte[] order;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class GameResultUploadToGameSys
{
    public byte result;
}

//补运用器具报文------------------------------------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SupplySync
{
    /// <summary>
    /// Eleven 4-byte scalars (timespan is a float, the rest Int32) take 44 bytes. Two 20-element
    /// Int32 arrays of 80 bytes each follow, for 204 bytes in all.
    /// </summary>
    public Int32 supplyId;//补给站ID
    public Int32 connect;//连接状态
    public Int32 state;//工作状态
    public Int32 usableBullets;//可兑换弹量
    public Int32 usedBullets;//已兑换弹量
    public Int32 readyBox;//已预约弹量
    public Int32 freedBox;//可预约弹量
    public float timespan;//预约时间
    public Int32 nextaddBullets;//补弹量
    public Int32 makerRobotid;//制弹机器人ID	
    public Int32 makeBullets;

    //---------新增错误类型和rfid
    //机器人ID
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public Int32[] errorCodeArr;
    /// <summary>
    /// rfid_robotIdArr follows errorCodeArr at offset 124, and each array keeps 20 slots on the
    /// wire.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
    public Int32[] rfid_robotIdArr;
}

/// <summary>
/// Fourteen single-byte fields make 14 bytes. round, time and availble_countdown are bytes, so each
/// can carry only 0 to 255.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RuneSync
{
    public byte runeId;
    public byte connect;//连接状态
    public byte state;
    public byte round;
    public byte time;
    public byte error;
    public byte armor0;//第几环
    public byte armor1;
    public byte armor2;
    public byte armor3;
    public byte armor4;
    public byte armor5;
    public byte motor;
    public byte availble_countdown;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RuneControl
{
    public byte runeId;
    public byte controlType;
    public byte parm;
}

/// <summary>
/// Plain byte constants without a layout attribute. Being byte-typed, they can be assigned to or
/// compared with byte fields without a cast.
/// </summary>
public class RuneDirection
{
    public const byte Forward = 0;
    public const byte RollBack = 1;
    public const byte NoChange = 2;
}

/// <summary>
/// Numbering starts at 1, so a zero byte matches none of these states. ATTACKRUNE_STATUS in
/// ProtoDef.cs starts at 0 instead.
/// </summary>
public class EnergyRune_State
{
    public const byte Energy_Disable = 1;
    public const byte Energy_Small_Available = 2;
    public const byte Energy_Small_Activating = 3;
    public const byte Energy_Small_Achieved = 4;
    public const byte Energy_Small_Cooling = 5;
    public const byte Energy_Stop_Between = 6;
    public const byte Energy_Big_Available = 7;
    public const byte Energy_Big_Activating = 8;
    public const byte Energy_Big_Achieved = 9;
    public const byte Energy_Big_Cooling = 10;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RuneNotify
{
    public byte runeId;
    public byte state;
    public byte ringSum;
    public byte atkBuffVal;
    public byte defBuffVal;
    public byte preState;
}

/// <summary>
/// connect takes the first 4 bytes and the embedded ElevatorReport starts at offset 4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ElevatorSync
{
    public Int32 connect;
    public ElevatorReport report;
}

/// <summary>
/// Four Int32 fields and the isCan byte put energy at offset 17 with no padding. shooterTime
/// follows at 21, bullets at 25 and errorType at 29, for 33 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AirportSync
{
	public Int32 envId;
    public Int32 connect;
    public Int32 ctrlType;
    public Int32 state;
    public byte isCan;
    public float energy;
    public Int32 shooterTime;
	public Int32 bullets;
	
	public Int32 errorType;     //故障类型
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AirportControl
{
	public byte planeId;
	public byte state;
	public byte ctrlType;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AirportCalib
{
    public byte airportId;
}

/// <summary>
/// Eleven single bytes: id first, then the connect, state and error bytes in lift1, lift2,
/// flycat/cat order, and flycatBattery last at offset 10.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SafetySync
{
	public byte id;
	public byte lift1Connect;
	public byte lift2Connect;
	public byte flycatConnect;
	public byte lift1State;
	public byte lift2State;
	public byte flycatState;
	public byte lift1Error;
	public byte lift2Error;
	public byte catError; //当前故障，暂时不清除。
	public byte flycatBattery;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SafetyControlReq
{
    public byte id;
    public byte cmd;
};


//雄鹰 哨兵---------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AirplaneStatusNotify
{
    /// <summary>
    /// Mixed widths without padding give 29 bytes. energy sits at offset 1, curbullet at 6,
    /// curshoottime at 10, countleft at 22, cfrefreshcost at 24 and cooling at 28.
    /// </summary>
    public byte robotid;                //机器人的id
    public Int32 energy;                //开火剩余时间
    public byte isFire;                 //正在开火
    public Int16 curbullet;             //剩余弹量
    public Int16 maxbullet;             //携带弹量
    public float curshoottime;          //已扫射的时间
    public float fixshoottime;          //修正扫射时间
    public float cdleft;
    public UInt16 countleft;            //剩余积分
    public Int32 cfrefreshcost;         //积分置换消耗
    public byte cooling;                //散热状态
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AirplaneCtrlReq
{
    public byte robotid;                //指定机器人
    public byte controlCode;            //控制码
};


//技术支持指令----------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TechRoboCtrlReq
{
    /// <summary>
    /// A 2-byte command and a 1-byte robot id are followed by the x, y and z floats from offset 3,
    /// 15 bytes in all. AICtrlReq has exactly the same layout.
    /// </summary>
    public UInt16 custom_cmd;             //控制命令
    public byte robots_id;                //指定机器人
    public float x;
    public float y;
    public float z;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TechRoboEmer
{
    public UInt16 robot_id;             
};

//哨兵AI----------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AILoginReq
{
    /// <summary>
    /// ByValTStr keeps a fixed 22-slot buffer ending in a null terminator, so a longer AI_name is
    /// cut to 21 characters when marshaled. With the default ANSI character set the slot is 22
    /// bytes, and AILogoutReq uses the same slot.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 22)]
    public string AI_name;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AILogoutReq
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 22)]
    public string AI_name;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AICtrlReq
{
    public UInt16 custom_cmd;             //控制命令
    public byte robots_id;                //指定机器人
    public float x;
    public float y;
    public float z;
};

/// <summary>
/// Two UInt16 fields come first, so the x, y and z floats start at offset 4, 16 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AIDataSync
{
    public UInt16 robot_id;             //机器人ID
    public UInt16 robot_hp;             //机器人HP
    public float x;                     //x坐标
    public float y;                     //y坐标
    public float z;                     //z坐标
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AIRoboEmer
{
    public UInt16 robot_id;
}
//----------------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RFIDEffectSync
{
    /// <summary>
    /// red and blue are fixed 6-byte arrays placed back to back, so blue starts at offset 6 and the
    /// message is 12 bytes.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public byte[] red;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public byte[] blue;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RobotHurtData
{
    public Int32 robotID;           //机器人ID
    public Int32 val;               //数值
    public Int32 hitType;           //血量变化类型
    public Int32 strikeId;          //装甲板ID
}
//----------------------------------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SundryInfo
{
    /// <summary>
    /// The ten presence and alive bytes take offsets 0 to 9 and the four floats offsets 10 to 25.
    /// Each team's radar block then takes 25 bytes (five Int32, one byte, one float). The blue
    /// block therefore starts at offset 51 and the message totals 76 bytes.
    /// </summary>
    public byte redHasGuard;
    public byte redHasShield;
    public byte blueHasGuard;
    public byte blueHasShield;

    public byte redGuardAlive;
    public byte blueGuardAlive;

    public byte redHasAirplane;
    public byte blueHasAirplane;

    public byte redAirplaneAlive;
    public byte blueAirplaneAlive;

    public float fixAirplaneEnergy;
    public float fixAirplaneShootime;
    public float curRedDefenceTime;
    public float curBlueDefenceTime;

    //-------雷达的战术指令信息
    //--红方
    public Int32 redShield;
    public Int32 redGuardBullets;
    public Int32 redSupplyBullets;

    public Int32 redAirplaneEnergy;
    public Int32 redAirplaneBullets;
    public byte redAirplanePowerOn;
    public float redAirplaneShootime;

    //--蓝方
    public Int32 blueShield;
    public Int32 blueGuardBullets;
    public Int32 blueSupplyBullets;

    public Int32 blueAirplaneEnergy;
    public Int32 blueAirplaneBullets;
    public byte blueAirplanePowerOn;
    public float blueAirplaneShootime;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SiloCtrlReq
{
    public byte teamid;
    public byte controlCode;
    public byte target;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TeamSupplyInfoSync
{
	/// <summary>
	/// teamid is a single byte, so the three Int32 counters start at offset 1 and the five float
	/// prices at offset 13, 33 bytes in all.
	/// </summary>
	public byte teamid;
	
	//----------累积兑换量
	//小弹丸累积兑换量
    public Int32 exchangeSmallBulletPackageCount;
    //大弹丸累积兑换量
    public Int32 exchangeBigBulletPackageCount;
    //远程补血累积兑换量
    public Int32 exchangeRemoteHealCount;

    //-----------当前兑换单价
    //小弹丸包当前兑换单价
    public float smallBulletPackageUnitPrice;
    //大弹丸包当前兑换单价
    public float bigBulletPackageUnitPrice;
    //大弹丸当前兑换单价
    public float bigBulletUnitPrice;
    //小弹丸当前兑换单价
    public float smallBulletUnitPrice;
    //远程补血每次兑换价格
    public float currentRemoteHealPrice;
};

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ServerRobotsBattleInfoSync
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 22)]
    public RobotBattleInfo[] robotsBattleInfoSyncDatas;
};

/// <summary>
/// Three flag bytes come first, then the leavePatrolAreaLeftTime float at offset 3 and
/// isCountDownActive at offset 7, 8 bytes in all.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class GuardInPatrolAreaInfoSync
{
    //哨兵机器人ID
    public byte robotId;

    //当前是否在巡逻区
    public byte isCurrentInPatrolArea;

    //是否离开巡逻区超时
    public byte isLeavePatrolAreaTimeout;

    //离开巡逻区剩余时长
    public float leavePatrolAreaLeftTime;

    //离开巡逻区倒计时是否处于活跃状态
    public byte isCountDownActive;
}

/// <summary>
/// The layout is 26 bytes: isEffective at 0, the two occupancy-rate floats at 1 and 5, isContention
/// at 9, then four floats from offset 10.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class TeamControlZoneInfoSync
{
    //有效占领状态（例如，场上只有一方机器人处于控制区，或者双方机器人均不能进入控制区，占领状态无效）
    public byte isEffective;

    //红方占领比例
    public float redOccupyRate;
    //蓝方占领比例
    public float blueOccupyRate;

    //是否争夺
    public byte isContention;

    //红方占领时间
    public float redOccupyTotalTime;
    //蓝方占领时间
    public float blueOccupyTotalTime;

    //红方增益效果移速
    public float redOutpostSpeed;
    //蓝方增益效果移速
    public float blueOutpostSpeed;
};

//英雄敲击激活符--------------
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class HitRuneInfoSync
{
    //红方编号才是0，蓝方编号为1
    public byte teamId;
    /// <summary>
    /// Five single bytes are followed by the 5-byte ringNumber array, 10 bytes in all. ringNumber
    /// entries are unsigned, so a value written as (byte)-1 reads back as 255.
    /// </summary>
    public byte robotId;

    //是否可以敲击(true是可以敲击，false是不可敲击)
    public byte isCanHit;

    //当前总环数
    public byte totalRingNumber;

    //当前需要敲击的装甲板编号（5个）
    public byte curTargetArm;

    //个装甲板对应的环数默认为-1，未敲击，敲击的环数自增1
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
    public byte[] ringNumber;
}

/// <summary>
/// Unlike HitRuneInfoSync, this carries only the current target and its score, five single bytes
/// with no array.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class HitRuneNotifySync
{
    //机器人的红蓝方
    public byte teamId;
    //机器人的id
    public byte robotId;

    //是否可以敲击(true是可以敲击，false是不可敲击)
    public byte isCanHit;
    //当前需要敲击的装甲板编号（5个）
    public byte curTargetArm;
    //该装甲板的分数
    public byte curRingNumber;
};

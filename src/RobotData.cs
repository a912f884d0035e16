/*
 * Holds what the client knows about one robot: nested status and module-check objects, performance
 * data, buff and RFID slot lists, and flat fields for live sync, base attributes and battle info.
 * There are two depths of reset. ClearRobotStatus swaps in a fresh status object. ClearData sets
 * every public field to what a new RobotData would hold, keeping id and type.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 单个机器人的数据
/// </summary>
public class RobotData
{
    /// <summary>
    /// Connection, join, survival and fault flags; every field starts false or 0.
    /// </summary>
    public class RobotStatusData
    {
        public bool connState;
        public bool joinState;
        public bool survivalState;
        public bool isCanReliveByClient;
        public byte deathSubState;
        public bool moduleOnline;
        public bool batteryLow;
        public bool wifiWeak;
        public bool idConflict;
    }

    //模块自检状态
    public class RobotModuleData
    {
        public bool powerModule;
        public bool pm;
        public byte rfidNum;
        /// <summary>
        /// Arrays are sized 2, 3, 2 and 10 at creation; the count bytes beside them are separate
        /// fields, not derived from these lengths.
        /// </summary>
        public bool[] rfid = new bool[2];
        public byte bloodNum;
        public bool[] blood = new bool[3];
        public byte smallShooterDetectNum;
        public bool[] smallShooterDetect = new bool[2];
        public byte bigShooterDetectNum;
        public bool bigShooterDetect;
        public bool hasExShooter;
        public byte uwbNum;
        public bool uwb;
        public byte strikeNum;
        public bool[] strike = new bool[10];
        public byte cameraNum;
        public bool camera;
        public byte capNum;
        public bool cap;
    }

    public byte robotID;
    public int robotType;
    public RobotStatusData robotStatus = new RobotStatusData();
    public RobotModuleData robotModule = new RobotModuleData();
    public S2C_性能体系_Notify_数据 performance = new S2C_性能体系_Notify_数据();
    public List<BuffData> buffSlots = new List<BuffData>();
    public List<RFIDData> rfidSlots = new List<RFIDData>();

    //实时同步
    public int curHP;
    public Vector4 position;
    public float smallSpeed;
    public float smallCurHeat;
    public float bigSpeed;
    public float bigCurHeat;
    public float smallFrequence;
    public float bigFrequence;
    public float smallSpeed2;
    public float smallCurHeat2;
    public float smallFrequence2;
    public float curPower;
    public float cachePower;
    public float customData1;
    public float customData2;
    public float customData3;
    public int mask;
    public float exp;
    public int RTSHpChangeVal;
    public int byAttackTotal;
    public int murderId;
    public int warningCredit;
    public int golfSum;
    public int small_shooter1_sum;
    public int small_shooter2_sum;
    public int golf_left_sum;
    public int small_shooter1_left_sum;
    public int small_shooter2_left_sum;
    public int current_performance_point;
    public byte hpLevel;
    public byte chassisPowerLevel;
    public byte shootSpeedLevel;

    //基础属性
    public int fixHP;
    public float smallFixHeat;
    public float smallFixHeat2;
    public float bigFixHeat;
    public float smallFixSpeed;
    public float smallFixSpeed2;
    public float bigFixSpeed;
    public float fixPower;
    public float fixCachePowerRecoverableThreshold;
    public float fixCachePowerUnrecoverableThreshold;
    public byte level;
    public float levelUpExp;
    public float curRebornCD;
    public float expOffer;

    //战斗信息
    public byte battleState;
    public byte canRemoteHeal;
    public byte canRemoteExchangeSmallBullet;
    public byte canRemoteExchangeBigBullet;
    public int remaindBuyRevivalCount;
    public int buyRevivalPrice;

    public void ClearRobotStatus()
    {
        // Replaces the object rather than its fields, so a reference held elsewhere to the old
        // status keeps the old values.
        robotStatus = new RobotStatusData();
    }

    /// <summary>
    /// Back to the data of a robot that has not been synced yet; the id and type stay.
    /// </summary>
    public void ClearData()
    {
        // The blank instance supplies defaults: new nested objects, empty lists and zeros
        // elsewhere. Id and type are copied in so they survive.
        RobotData blank = new RobotData { robotID = robotID, robotType = robotType };
        // GetFields with no flags returns the public fields, and every field here is public
        // instance data, so all are reset. A new public field joins the reset automatically.
        foreach (FieldInfo f in typeof(RobotData).GetFields())
        {
            // Lists and nested objects come from blank, so this instance shares nothing with what
            // it held before the call.
            f.SetValue(this, f.GetValue(blank));
        }
    }
}

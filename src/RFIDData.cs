//机器人所在的 RFID 区域
public class RFIDData
{
    public byte type;
    public byte area;
    public byte data0;
    public byte data1;
    public byte data2;
    public byte data3;
    public byte data4;
    public byte data5;

    /// <summary>
    /// Compares all eight fields by value, so two distinct objects with equal bytes match; both
    /// arguments must be non-null.
    /// </summary>
    public static bool RFIDDataCompare(RFIDData a, RFIDData b)
    {
        return a.type == b.type && a.area == b.area && a.data0 == b.data0 && a.data1 == b.data1
            && a.data2 == b.data2 && a.data3 == b.data3 && a.data4 == b.data4 && a.data5 == b.data5;
    }

    //补血点的 RFID 类型
    const byte HPPointType = 1;

    //是否在某队补血点上：team 为队伍号 + 1（红 1，蓝 2），存于 area
    public static bool CheckHPPoint(System.Collections.Generic.List<RFIDData> slots, int team)
    {
        // True when any slot has type 1 and an area equal to team: team 2 matches a slot with area
        // 2. An empty list gives false.
        return slots.Exists(r => r.type == HPPointType && r.area == team);
    }
}

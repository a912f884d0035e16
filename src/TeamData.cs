/// <summary>
/// 一方队伍的数据
/// </summary>
public class TeamData
{
    /// <summary>
    /// Plain mutable fields with no logic; TeamInfo holds the packed wire form under similar names.
    /// </summary>
    public int totalHurt;
    public int totalHP;
    public int BigBulletAvailableNum;
    public int SmallBulletAvailableNum;
    public int bloodPackNum;
    public int gainPointData;
    public int coinNum;
    public int SmallBulletCanBuyNum;
    public int BigBulletCanBuyNum;
    public int SmallBulletQuotaNum;
    public int BigBulletQuotaNum;
    /// <summary>
    /// Both strings start as null until assigned, while the numeric fields start at zero.
    /// </summary>
    public string college_name;
    public string team_name;
    public int score;

    //兑换
    public int exchangeSmallBulletPackageCount;
    /// <summary>
    /// The exchange counters are int; the prices below are float.
    /// </summary>
    public int exchangeBigBulletPackageCount;
    public int exchangeRemoteHealCount;
    public float smallBulletPackageUnitPrice;
    public float bigBulletPackageUnitPrice;
    public float bigBulletUnitPrice;
    public float smallBulletUnitPrice;
    public float currentRemoteHealPrice;
}

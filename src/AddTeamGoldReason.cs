//队伍获得金币的原因（跑马灯 S0_AddTeamGoldByReason 的第二个参数）
public enum AddTeamGoldReason
{
    /// <summary>
    /// The later members count up from this, so ExchangeFirstGoldMine is 7.
    /// </summary>
    HeroShootAtSniperPoint = 1,
    ExchangeGoldMine,
    ExchangeSilverMine,
    ResearchInstitute,
    Project,
    AirSupportReady,
    ExchangeFirstGoldMine,
}

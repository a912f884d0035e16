//比赛阶段，6 为结束
public enum GameProgressStatus
{
    /// <summary>
    /// Values run 1 to 5 in order; Gaming is 5, like GameProgress.Battle.
    /// </summary>
    Randomize = 1,
    Ready = 2,
    Prepare = 3,
    Freeze = 4,
    Gaming = 5,
}

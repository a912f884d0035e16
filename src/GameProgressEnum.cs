//比赛阶段（与 GameProgressStatus 同号）
public enum GameProgressEnum
{
    GameBattling = 5,
}

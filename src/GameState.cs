//比赛阶段（与 GameProgressStatus 同一编号）
public enum GameState
{
    kReady = 2,
    kPreparationForRoundTwo = 7,
    kBattlePause = 8,
}

//比赛阶段：5 为比赛中
public enum GameProgress
{
    Battle = 5,
}

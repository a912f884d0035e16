//兑换结果：1 成功
public enum TipsResult
{
    Suceessful = 1,
}

//队伍颜色：0 红方，1 蓝方（能量机关 runeId 同此）
public enum TeamColor
{
    RED = 0,
    BLUE = 1,
}

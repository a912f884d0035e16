//队伍：0 红方，1 蓝方
public enum TeamType
{
    Red = 0,
    Blue = 1,
}

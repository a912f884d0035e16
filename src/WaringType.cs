//判罚警告遮罩的样式
public enum WaringType
{
    /// <summary>
    /// YELLOW, RED and ORANGE take the implicit values 0, 1 and 2 in declaration order.
    /// </summary>
    YELLOW,
    RED,
    ORANGE,
}

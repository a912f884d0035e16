/// <summary>
/// buff 图标表的一行：buff 类型、等级、图标名
/// </summary>
public class BuffIconData
{
    public int tid;
    public int level;
    public string iconname;
}

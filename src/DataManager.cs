/// <summary>
/// 界面状态与本地设置
/// </summary>
public class DataManager
{
    private static DataManager m_Ins;
    public static DataManager Instance
    {
        get
        {
            if (m_Ins == null)
            {
                // The first access also runs the field initializers, which read and parse the
                // MouseSensitive setting; a value that is not a float makes this construction
                // throw.
                m_Ins = new DataManager();
            }
            return m_Ins;
        }
    }

    //小地图是否在屏幕中间展开
    public bool isMiddleMapShow;
    //鼠标灵敏度，100 为原始值（设置 Config/MouseSensitive.txt）
    public float MouseSensitive = float.Parse(GameManager.ReadSetting("MouseSensitive"));
}

/// <summary>
/// 回传视频：video_version 0 无，1 CPU，2 GPU（设置 Config/VideoVersion.txt）
/// </summary>
public class VideoConfig
{
    private static VideoConfig m_Ins;
    public static VideoConfig Instance
    {
        get
        {
            if (m_Ins == null)
            {
                m_Ins = new VideoConfig();
            }
            return m_Ins;
        }
    }

    /// <summary>
    /// Read once, when the singleton is first built; a non-numeric setting makes int.Parse throw,
    /// and later setting changes are not picked up.
    /// </summary>
    public int video_version = int.Parse(GameManager.ReadSetting("VideoVersion"));
}

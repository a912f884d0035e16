//地图标记的图标类型（MapClickInfoNotify.mode），5 为带自定义字符的标记
public enum MarkMapMode
{
    /// <summary>
    /// Values start at 1, so a mode byte of 0 matches no icon.
    /// </summary>
    Flag = 1,
    A = 2,
    B = 3,
    I = 4,
    Other = 5,
}

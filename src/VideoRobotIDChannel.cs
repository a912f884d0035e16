/*
 * Fixed lookup of eight entries: keys 1 to 8, with values rising by 20 from 5735 to 5875.
 */
using System.Collections.Generic;

/// <summary>
/// 图传频点：频点编号 → 心跳通道 15 上报的频率值（MHz）
/// </summary>
public static class VideoRobotIDChannel
{
    public static readonly Dictionary<int, ushort> videoFreq = new Dictionary<int, ushort>
    {
        { 1, 5735 }, { 2, 5755 }, { 3, 5775 }, { 4, 5795 }, { 5, 5815 }, { 6, 5835 }, { 7, 5855 }, { 8, 5875 },
    };
}

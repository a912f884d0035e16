/*
 * Byte-packed sequential class of six one-byte fields, so its unmanaged image is six bytes long.
 */
using System.Runtime.InteropServices;

//判罚警告：type 1 黄牌，2 红牌；遮罩时长（秒）分本机器人与队友
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class WarningNotify
{
    public byte type;
    public byte robotID;
    public byte team;
    public byte maskTimeSelf;
    public byte maskTimeOthers;
    public byte hpChangePercent;
}

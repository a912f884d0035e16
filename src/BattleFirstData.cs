/*
 * Two packed bytes: the match progress and a paused flag.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct BattleFirstData
{
    public byte progress;
    public byte isPaused;
}

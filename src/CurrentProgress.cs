/*
 * Packed two bytes: the current progress stage and a paused flag.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class CurrentProgress
{
    public byte curProgress;
    public byte isPaused;
}

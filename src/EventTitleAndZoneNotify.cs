/*
 * Packed message holding a single isLocalData byte, laid out with no padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class EventTitleAndZoneNotify
{
    public byte isLocalData;
}

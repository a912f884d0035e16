/*
 * One packed byte of rune status, laid out for byte-level marshalling.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct AttackRuneStatus
{
    public byte status;
}

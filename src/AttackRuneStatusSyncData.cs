/*
 * Two packed AttackRuneStatus entries, marshalled inline as a two-byte array.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class AttackRuneStatusSyncData
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
    public AttackRuneStatus[] attackRuneStatus;
}

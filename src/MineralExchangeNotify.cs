/*
 * Packed record: team, mineral type and level bytes, then a 32-bit value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class MineralExchangeNotify
{
    public byte teamId;
    public byte mineralType;
    public byte level;
    public Int32 value;
}

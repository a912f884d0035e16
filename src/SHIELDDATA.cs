/*
 * Packed 10-byte record: for each team, a has-shield byte followed by an Int32 shield value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class SHIELDDATA
{
    public byte redHasShield;
    public Int32 redShield;
    public byte blueHasShield;
    public Int32 blueShield;
}

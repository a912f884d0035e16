/*
 * Packs five fields in order with no padding, so the unmanaged block is 13 bytes (1+2+4+2+4).
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class vtm_speed_sync
{
    public byte clientid;
    public UInt16 current_tx_temperature;
    public int current_freq;
    public UInt16 tx_connect;
    public int current_speed_rate;
}

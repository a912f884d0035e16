/*
 * Packed 12-byte keyboard and mouse state: three signed mouse axes, two button bytes, a 16-bit
 * keyboard value and a reserved word.
 */
using System;
using System.Runtime.InteropServices;

//发射机键鼠状态
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct Input_Device_Status_RC
{
    public Int16 mouse_x;
    public Int16 mouse_y;
    public Int16 mouse_z;
    public byte left_button_down;
    public byte right_button_down;
    public UInt16 keyboard_value;
    public UInt16 reserved;
}

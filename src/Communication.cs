/*
 * Packed six-byte header: data id, sender id and receiver id.
 */
using System;
using System.Runtime.InteropServices;

//交互数据头
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class Communication
{
    public UInt16 dataid;
    public UInt16 senderid;
    public UInt16 receiverid;
}

/*
 * A single packed 16-bit state value.
 */
using System;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ElevatorNotify
{
    public UInt16 state;
}

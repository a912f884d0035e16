/*
 * Packed two-byte record with one byte each for hero and infantry.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PerformanceSync
{
    public byte hero;
    public byte infantry;
}

/*
 * Declares a struct with no fields, laid out sequentially with one-byte packing for interop.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct robot_property_t
{
}

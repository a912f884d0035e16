/*
 * Packed one-byte acknowledgement that carries a single country code value.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class COUNTRY_CODE_ACK
{
    public byte country_code;
}

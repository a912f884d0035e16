/// <summary>
/// CRC8 of the A5 serial frame header (reflected polynomial 0x8C, initial value 0xFF).
/// </summary>
public static class CRCCheck
{
    public static byte GetCRC8(byte[] data, int offset, int length)
    {
        byte crc = 0xFF;
        for (int i = offset; i < offset + length; i++)
        {
            crc ^= data[i];
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (byte)((crc & 1) != 0 ? (crc >> 1) ^ 0x8C : crc >> 1);
            }
        }
        return crc;
    }
}

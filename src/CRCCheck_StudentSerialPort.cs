/// <summary>
/// 串口帧校验：帧头 CRC8，整帧 CRC16（reflected polynomial 0x8408, initial value 0xFFFF）
/// </summary>
public static class CRCCheck_StudentSerialPort
{
    /// <summary>
    /// Header CRC8 over the first length bytes, delegated to CRCCheck with offset 0.
    /// </summary>
    public static byte GetCRC8(byte[] data, int length)
    {
        return CRCCheck.GetCRC8(data, 0, length);
    }

    public static ushort GetCRC16(byte[] data, int length)
    {
        // Each byte is XORed into the low byte, then eight shift steps apply 0x8408 whenever the
        // dropped bit is 1; length must not exceed data.Length.
        ushort crc = 0xFFFF;
        for (int i = 0; i < length; i++)
        {
            crc ^= data[i];
            for (int bit = 0; bit < 8; bit++)
            {
                crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0x8408 : crc >> 1);
            }
        }
        return crc;
    }
}

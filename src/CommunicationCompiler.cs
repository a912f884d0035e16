/*
 * Builds outgoing byte frames that start with 0xA5. Each method serializes a FrameHeader with seq
 * 0 and a payload length, stores a CRC8 in the header's last byte and appends the payload bytes.
 * Encoder_A5 sends the payload as it is. Both Encoder_A5_WithTail overloads count two fewer bytes
 * in datalen and end the frame with a two-byte CRC16 computed over everything before it.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
// 编码器


public class CommunicationCompiler
{
    public static byte[] Encoder_A5(object proto)
    {
        byte[] data = null;
        byte[] protoBuf = ProtoManager.StructToBytes(proto);

        int frameheadlen = Marshal.SizeOf(typeof(FrameHeader));
        FrameHeader frameHeader = new FrameHeader();
        frameHeader.sof = 0xa5;
        frameHeader.seq = 0;
        if (protoBuf == null)
        {
            frameHeader.datalen = 0;
        }
        else
        {
            frameHeader.datalen = (UInt16)protoBuf.Length;
        }
        // The CRC8 here covers every header byte, including the last one, which the result is then
        // written into.
        data = ProtoManager.StructToBytes(frameHeader);
        byte crc = CRCCheck.GetCRC8(data, 0, data.Length);
        data[data.Length - 1] = crc;

        byte[] flow = new byte[frameheadlen + frameHeader.datalen];
        Array.Copy(data, flow, data.Length);

        if (protoBuf != null)
        {
            Array.Copy(protoBuf, 0, flow, frameheadlen, protoBuf.Length);
        }

        return flow;
    }

    public static byte[] Encoder_A5_WithTail(object proto)
    {
        byte[] data = null;
        byte[] protoBuf = ProtoManager.StructToBytes(proto);

        var frameheadlen = Marshal.SizeOf(typeof(FrameHeader));
        FrameHeader frameHeader = new FrameHeader();
        frameHeader.sof = 0xa5;
        frameHeader.seq = 0;
        if (protoBuf == null)
        {
            frameHeader.datalen = 0;
        }
        else
        {
            // The payload's last two bytes are copied into the frame but left out of datalen; for
            // a 10-byte payload and header length H, datalen is 8 and the frame is H + 12 bytes,
            // with the payload at H..H+9.
            frameHeader.datalen = (UInt16)(protoBuf.Length - 2);
        }
        data = ProtoManager.StructToBytes(frameHeader);
        byte crc = CRCCheck_StudentSerialPort.GetCRC8(data, data.Length - 1);
        data[data.Length - 1] = crc;

        byte[] flow = new byte[frameheadlen + frameHeader.datalen + 4];
        Array.Copy(data, flow, data.Length);

        if (protoBuf != null)
        {
            Array.Copy(protoBuf, 0, flow, frameheadlen, protoBuf.Length);
        }

        // The CRC16 covers bytes 0..H+datalen+1 and fills the last two bytes, taken from
        // BitConverter in the machine's byte order; with a null payload datalen is 0 and the CRC16
        // lands at H+2.
        Array.Copy(BitConverter.GetBytes(CRCCheck_StudentSerialPort.GetCRC16(flow, flow.Length - 2)), 0, flow, frameheadlen + frameHeader.datalen + 2, 2);  //添加校验       
        return flow;
    }

    public static byte[] Encoder_A5_WithTail(byte[] data)
    {
        byte[] frameHeaderBytes = null;
        byte[] protoBuf = data;

        int frameheadlen = Marshal.SizeOf(typeof(FrameHeader));
        FrameHeader frameHeader = new FrameHeader();
        frameHeader.sof = 0xa5;
        frameHeader.seq = 0;
        if (protoBuf == null)
        {
            frameHeader.datalen = 0;
        }
        else
        {
            // Same layout as the object overload, but the caller supplies the serialized payload
            // directly.
            frameHeader.datalen = (UInt16)(protoBuf.Length - 2);
        }
        frameHeaderBytes = ProtoManager.StructToBytes(frameHeader);
        byte crc = CRCCheck_StudentSerialPort.GetCRC8(frameHeaderBytes, frameHeaderBytes.Length - 1);
        frameHeaderBytes[frameHeaderBytes.Length - 1] = crc;

        byte[] flow = new byte[frameheadlen + frameHeader.datalen + 4];
        Array.Copy(frameHeaderBytes, flow, frameHeaderBytes.Length);

        if (protoBuf != null)
        {
            Array.Copy(protoBuf, 0, flow, frameheadlen, protoBuf.Length);
        }

        Array.Copy(BitConverter.GetBytes(CRCCheck_StudentSerialPort.GetCRC16(flow, flow.Length - 2)), 0, flow, frameheadlen + frameHeader.datalen + 2, 2);  //添加校验       
        return flow;
    }

}

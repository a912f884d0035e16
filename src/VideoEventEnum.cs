/// <summary>
/// Names video-thread events by reusing EventDef ids, so casting a member to int gives the same id
/// used to register handlers, as on VideoSerialPortThread's loop.
/// </summary>
public enum VideoEventEnum
{
    VIDEO_OPEN_SERIAL_PORT = EventDef.VideoOpenSerialPort,
    VIDEO_CLOSE_SERIAL_PORT = EventDef.VideoCloseSerialPort,
    VIDEO_SEND_SERIAL_PROTO = EventDef.VideoSendSerialProto,
    VIDEO_UPDATE_SERIAL_STATUS = EventDef.VideoUpdateSerialPortStatus,
    VIDEO_OPEN_AUTO_IP = EventDef.VideoOpenAutoIP,
    SEND_TC_INPUT_STATUS = EventDef.SendTCInputStatus,
    VIDEO_OPEN_NDI_SAVER = EventDef.SendOpenNDISaver,
    REDUNDANCY_UP_REPLY_PROTO = EventDef.RedundancyUpLink,
    REDUNDANCY_DOWN_RECEIVED_PROTO = EventDef.RedundancyDownLink,
}

/// <summary>
/// Defines the open and close events for the CCS serial port; each passes its EventDef ID to
/// BaseEvent and also exposes it as protoid.
/// </summary>
public class OpenCCSSerialPortEvent : BaseEvent {
    public string portname;

    public readonly int protoid = EventDef.OpenCCSSerialPort;

    public OpenCCSSerialPortEvent() : base(EventDef.OpenCCSSerialPort) {

    }
}

public class CloseCCSSerialPortEvent : BaseEvent {

    public readonly int protoid = EventDef.CloseCCSSerialPort;
    public CloseCCSSerialPortEvent() : base(EventDef.CloseCCSSerialPort) {

    }
}

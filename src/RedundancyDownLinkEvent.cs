/// <summary>
/// Event holding raw bytes in data, raised under the REDUNDANCY_DOWN_RECEIVED_PROTO id.
/// </summary>
public class RedundancyDownLinkEvent : BaseEvent
{
    public byte[] data;
    public RedundancyDownLinkEvent() : base((int)VideoEventEnum.REDUNDANCY_DOWN_RECEIVED_PROTO)
    {
    }
}

/// <summary>
/// Event holding raw bytes in data, raised under the REDUNDANCY_UP_REPLY_PROTO id.
/// </summary>
public class RedundancyUpLinkEvent : BaseEvent
{
    public byte[] data;
    public RedundancyUpLinkEvent() : base((int)VideoEventEnum.REDUNDANCY_UP_REPLY_PROTO)
    {
    }
}

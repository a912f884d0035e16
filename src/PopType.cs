//需要鼠标的弹窗
public enum PopType
{
    /// <summary>
    /// None is 0, the enum default, meaning no popup needs the mouse.
    /// </summary>
    None,
    PressKeyPop,
    Exchange,
    RevivePop,
}

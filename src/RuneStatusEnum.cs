//能量机关状态（RuneNotify.state/preState），取值同 EnergyRune_State
public enum RuneStatusEnum
{
    /// <summary>
    /// Small-rune states use 1 to 3, big-rune states 7 and 8.
    /// </summary>
    SMALL_BULDING = 1,
    SMALL_ACTIVATED = 2,
    SMALL_ACTIVATING = 3,
    BIG_ACTIVATED = 7,
    BIG_ACTIVATING = 8,
}

//飞镖发射站面板状态
public enum SiloSatusType
{
    /// <summary>
    /// Freeze is value 0, the default for an unset field.
    /// </summary>
    Freeze,
    Close,
    Opend,
    Running,
}

//飞镖发射站面板展开、收起动画
public enum SiloAnimation
{
    /// <summary>
    /// Value zero is the default, so an unset field means no animation.
    /// </summary>
    None,
    Spread,
    Shrink,
}

//受击类型（HitNotify.hit_type），与 RobotHurtType 的取值不重叠
public enum HitType
{
    /// <summary>
    /// 1 and 2 are projectile hits; 11 to 16 are the other sources, with a gap between.
    /// </summary>
    PROJECTILE_HIT = 1,
    PROJECTILE_HIT_FORBIDDEN = 2,
    RUNE_HIT_ATTACK = 11,
    RUNE_HIT_DFFENSE = 12,
    MISSLE_BATTLE = 13,
    POCKET_MISSLE_HIT = 14,
    AIR_SUPPORT_HIT = 15,
    HIGH_ENERGE_SHOT = 16,
}

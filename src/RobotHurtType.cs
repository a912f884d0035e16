//扣血与死亡原因（HitNotify.hit_type、RobotDeathNotify.deathReason）：3 撞击，5 超功率，6 超射速，7 超热量，8 模块离线，9 WiFi 离线，10 服务器判罚
public enum RobotHurtType
{
    HURT_TYPE_SHOOT_POWER = 5,
    HURT_TYPE_SHOOt_SPEED = 6,
    HURT_TYPE_SHOOT_HEAT = 7,
    HURT_TYPE_DEATH_SERVER = 10,
}

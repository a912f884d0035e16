//登录状态：RCS_main_in 为已登录
public enum ClientStateEnum
{
    RCS_main_in = 1,
}

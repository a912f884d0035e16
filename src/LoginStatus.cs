//登录状态，与 ClientDataManager.LoginStatus 比较（1 为已登录）
public enum LoginStatus
{
    LoginSever = 1,
}

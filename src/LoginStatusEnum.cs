//登录状态（与 ClientDataManager.LoginStatus 同号）
public enum LoginStatusEnum
{
    LoginOK = 1,
}

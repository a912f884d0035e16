//ClientDataManager.LoginStatus：1 已登录
public enum LoginStatusEnum
{
    LOGIN = 1,
    LoginOK = 1,
}

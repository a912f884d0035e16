/// <summary>
/// Login state of the connection: 0 before login, 1 once established.
/// </summary>
public enum LoginState
{
    UNLOGIN = 0,
    ESTABLISHED = 1,
}

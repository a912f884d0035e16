/*
 * Packed one-byte login request that carries the client id.
 */
using System.Runtime.InteropServices;

//登录请求
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class ClientLoginReq
{
    public byte clientid;
}

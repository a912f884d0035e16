/*
 * Integer codes for the exchange steps; each status constructor stores one in status.
 */
using UnityEngine;
using UnityEngine.UI;

//远程兑换枚举定义 
public class RemoteExchangeState
{
    public static int Init = 1;
    public static int Choose = 2;
    public static int Check = 3;
    public static int Result = 4;
}

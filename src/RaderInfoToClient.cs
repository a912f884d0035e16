/*
 * Packed radar target: id, show and highlight bytes, then float x, y and heading.
 */
using System.Runtime.InteropServices;

//雷达看到的一个敌方机器人（米，场地 28x15；朝向为度）
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class RaderInfoToClient
{
    public byte targetRobotID;
    public byte isShow;
    public byte isHighLight;
    public float targetPosX;
    public float targetPosY;
    public float torwardAngle;
}

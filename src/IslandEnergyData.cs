using System.Runtime.InteropServices;

//能量岛数据，整体保存
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class IslandEnergyData
{
}

/*
 * Reports free space on the drive holding the data path, in whole gigabytes, truncated.
 */
using System.IO;
using UnityEngine;

public static class DeviceInfo
{
    //程序所在磁盘的剩余空间（GB）
    public static long GetDsik()
    {
        return new DriveInfo(Application.dataPath).AvailableFreeSpace / (1024L * 1024 * 1024);
    }
}

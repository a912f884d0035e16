using UnityEngine;

// 占位，仅供 MaskManager 编译：问题 9 把 Reborn.cs 带入编译时删除本文件（复活弹窗的内容在 Reborn.cs）
public class Reborn : MonoBehaviour
{
    public void Reviving(float left_time, float max_time) { }

    public void ReviveReady() { }
}

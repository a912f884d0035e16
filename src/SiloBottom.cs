using UnityEngine;

/// <summary>
/// 飞镖发射站面板底部：当前选中的打击目标
/// </summary>
public class SiloBottom : MonoBehaviour
{
    public int targetId;
}

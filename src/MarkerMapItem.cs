/*
 * Displays one map marker: SetIcon picks the icon sprite for a MarkMapMode, and the two text
 * setters fill in the marker's label and its position text.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = System.Object;

//标记地图模块
public class MarkerMapItem : MonoBehaviour
{
    public Image Icon;
    public Text IconTip;
    public Text Tip;

    /// <summary>
    /// Holds the last mode passed to SetIcon.
    /// </summary>
    private MarkMapMode curmode;

    private void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 设置标记物图片
    /// </summary>
    /// <param name="mode"></param>
    public void SetIcon(MarkMapMode mode)
    {
        curmode = mode;
        // A mode not matched by any branch below leaves the previous sprite in place, though
        // curmode is still updated.
        if (mode == MarkMapMode.Flag)
        {
            Icon.sprite = SpriteManager.Get("ic_fpv_map_cursor_clump_1");
        }
        else if (mode == MarkMapMode.A)
        {
            Icon.sprite = SpriteManager.Get("ic_fpv_map_cursor_attack_1");
        }
        else if (mode == MarkMapMode.B)
        {
            Icon.sprite = SpriteManager.Get("ic_fpv_map_cursor_defense_1");
        }
        else if (mode == MarkMapMode.I)
        {
            Icon.sprite = SpriteManager.Get("ic_fpv_map_cursor_warning_1");
        }
        else if (mode == MarkMapMode.Other)
        {
            Icon.sprite = SpriteManager.Get("ic_fpv_map_cursor_custom_1");
        }
    }

    /// <summary>
    /// 设置标记物文字
    /// </summary>
    /// <param name="tip"></param>
    public void SetIconText(string tip)
    {
        // Overwrites the label each call; passing an empty string clears it.
        IconTip.text = tip;
    }

    /// <summary>
    /// 设置标记物坐标
    /// </summary>
    /// <param name="position"></param>
    public void SetPositionText(string position)
    {
        // The position arrives already formatted as a string and is shown as given, with no
        // parsing here.
        Tip.text = position;
    }
}

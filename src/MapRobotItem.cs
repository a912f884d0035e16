/*
 * Toggles a selection highlight on a map entry: each click on its button flips isSelected and
 * swaps the background between a highlighted sprite and a transparent one from SpriteManager.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = System.Object;

//地图考核队伍模块
public class MapRobotItem : MonoBehaviour
{
    public Image mapSecletBG;//地图里选中时出现的图片
    public Button mapSecletBtn;//选中按钮
    
    public bool isSelected = false;

    private void Start()
    {
        // Reset on start so the first click always selects.
        isSelected = false;
        mapSecletBtn.onClick.AddListener(OnRobotItemSelectd);
    }

    void OnRobotItemSelectd()
    {
        if (!isSelected)
        {
            isSelected = true;
            mapSecletBG.sprite=SpriteManager.Get("Own side2");
        }
        else
        {
            isSelected = false;
            mapSecletBG.sprite=SpriteManager.Get("Transparent");
        }
    }

    private void Update()
    {
    }
}

/*
 * Drives the match minimap. Update runs the marker, guard-path and base-animation timers every
 * frame, and about every 0.1 s DoUpdate reads the shared ClientDataManager to recolor the rune,
 * sensing areas, airplanes and outposts and to rebuild own-team robot icons. Field positions
 * become local pixels by scaling to 424x240 over a 28x15 field, then centering and clamping.
 * Notifier handlers, added in OnEnable and removed in OnDisable and OnDestroy, deliver click
 * markers, base-hit animations and the sentinel's planned path. The path is a VectorLine on
 * GuardPath_Canvas; a replaced or expired line moves into lastLine or hideLine and fades through a
 * DOTween-driven alpha before it is destroyed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using System;

public class MapPanelItem : MonoBehaviour
{

    [Tooltip("红色前哨站")]
    public Image redGuard;
    [Tooltip("红色防御塔")]
    public Image redOutpost;
    [Tooltip("红色飞机")]
    public Image redAirplane;
    [Tooltip("红色基地感应区域图标")]
    public Image redBaseArea;
    [Tooltip("红色前哨站感应区域图标")]
    public Image redOutpostArea;
    [Tooltip("红色飞机出港位置")]
    public Vector2 redAirplaneOnPortPos;
    [Tooltip("红色飞机起飞位置")]
    public Vector2 redAirplaneOutPortPos;
    [Tooltip("红色基地动画")]
    public BaseRobotAnimation redbaseAnimation;

    [Tooltip("中间能量机关")]
    public Image rune;
    [Tooltip("中间能量机关剩余时间")]
    public Text runeCountTime;

    [Tooltip("蓝色前哨站")]
    public Image blueGuard;
    [Tooltip("蓝色防御塔")]
    public Image blueOutpost;
    [Tooltip("蓝色飞机")]
    public Image blueAirplane;
    [Tooltip("蓝色基地感应区域图标")]
    public Image blueBaseArea;
    [Tooltip("蓝色前哨站感应区域图标")]
    public Image blueOutpostArea;
    [Tooltip("蓝色飞机出港位置")]
    public Vector2 blueAirplaneOnPortPos;
    [Tooltip("蓝色飞机起飞位置")]
    public Vector2 blueAirplaneOutPortPos;
    [Tooltip("蓝色基地动画")]
    public BaseRobotAnimation bluebaseAnimation;

    [Tooltip("巡逻线画布")]
    public Canvas GuardPath_Canvas;

    /// <summary>
    /// Red and blue base HP and shield values cached from the previous poll; UpdateBaseAnimation
    /// starts a hit animation only when a new value is lower than the cached one.
    /// </summary>
    private int redcurhp;
    private int bluecurhp;
    private int redShield;
    private int blueShield;
	/// <summary>
	/// Per-team cooldown in seconds before a base animation can trigger again. It is set to 30 on a
	/// trigger and counted down in Update, where it is clamped to exactly 0 because the trigger
	/// test requires it to equal 0.
	/// </summary>
	private float redBaseAnimationTick = 0;
	private float blueBaseAnimationTick = 0;

    /// <summary>
    /// Field size in the units of robot positions; dividing a position by it gives a 0..1 fraction
    /// of the map, e.g. x = 14 gives 0.5.
    /// </summary>
    private Vector2 groundSize = new Vector2(28,15);

    //轮询机器人的OnSync的时间
    private float updateTimeSpan;
    /// <summary>
    /// Shared client state read on every poll; assigned in Start.
    /// </summary>
    private ClientDataManager data;

    private System.Random random = new System.Random();
    //地图机器人的图标挂载位置
	public Transform robotArea;
    //我方机器人预制件
	public GameObject prefabRobot;
    //敌占机器人预制件
	public GameObject prefabEnemyRobot;

    //地图标记预制件
    public GameObject PrefabMapMarkItem;
    // 巡逻路线机器人标记
    public GameObject GuardMarkItem;

    /// <summary>
    /// Icons for own-team robots that are currently connected; CreateRobot rebuilds the whole list
    /// whenever the connected count changes.
    /// </summary>
    private List<GameObject> robots = new List<GameObject>();
    //所有敌占机器人图标数组
    private GameObject[] enimyrobots;

    // 巡逻路线描绘点表
    private List<Vector2> lastGuardPathPoints = new List<Vector2>();

    /// <summary>
    /// Seconds left before the click marker is hidden; this only counts down while showmarker is
    /// true.
    /// </summary>
    private float lasttime = 0;
    private bool showmarker = false;

    //巡逻路线显示不再更新的时间,为0则不显示巡逻路线
    private float pathShowOverTime = 0;

    //巡逻路线描绘点信息（画布坐标系上的）
    private VectorLine lastLine;
    /// <summary>
    /// hideLine holds a line fading out because the path expired or the sentinel went offline.
    /// curLine is the line currently shown, and it is the only line that new packets replace or
    /// hide.
    /// </summary>
    private VectorLine hideLine;
    private VectorLine curLine;

    //巡逻路线渐变过程透明度
    private float lastLineAlpha = 1;
    /// <summary>
    /// Alphas driven by DOTween from 1 to 0. Update writes them into the line colors each frame
    /// while they differ from 1, and the destroy helpers reset them to 1.
    /// </summary>
    private float hideLineAlpha = 1;
    //路线显示坐标
    private float xPos;

    private INotifier notifier;
    /// <summary>
    /// Creates seven enemy icons with ids 1 to 7 under robotArea and hides each one at once.
    /// </summary>
    private void Start()
    {
        robots = new List<GameObject>();
        data = ClientDataManager.Instance;

        notifier = new Notifier(ThreadPool.MainLoop);

        enimyrobots = new GameObject[7];
        for (int i = 0; i < enimyrobots.Length; i++)
        {
            enimyrobots[i] = Instantiate(prefabEnemyRobot, robotArea, false);
            enimyrobots[i].GetComponent<MapEnemyRobot>().SetRobotID(i+1);
            enimyrobots[i].GetComponent<MapEnemyRobot>().Hide();
        }
    }

   /// <summary>
   /// A base-hit event restarts the red base animation for team 0 and the blue one for any other
   /// team id.
   /// </summary>
   private void OnUIBaseBeHit(UIBaseBeHitEvent ev)
    {
        if (ev.teamid == 0)
        {
            redbaseAnimation.Start(5);
            return;
        }
        bluebaseAnimation.Start(5);
    }
   /// <summary>
   /// Shows a marker only if it is for this client's team and has type 1. It is shown either to
   /// everyone (isSendAll == 1) or only when this robot's id is among the first six robotid slots,
   /// where 0 marks an empty slot. Any exception, such as a failed cast of the proto, is logged
   /// instead of propagated.
   /// </summary>
   private void OnMapClickInfo(RecvProtoEvent ev)
   {
        try
        {
            MapClickInfoNotify notify = (MapClickInfoNotify)ev.proto;
            if(notify.teamid != data.ClientTeamID)
            {
                return;
            }
            if (notify.type != 1)
            {
                return;
            }

            if (notify.isSendAll == 1)
            {
                SetMarkFromAirplane(notify);
            }
            else
            {
                List<int> robotIds = new List<int>();
                for (int i = 0; i < 6; i++)
                {
                    if (notify.robotid[i] != 0)
                    {
                        robotIds.Add(notify.robotid[i]);
                    }
                }
                if (robotIds.Contains(data.rdata.robotID))
                {
                    SetMarkFromAirplane(notify);
                }
            }
        }
        catch (Exception ex)
        {
            Debuger.LogError(DebugLogEnum.GAMESERVICE, String.Format("奇怪的错误 {0} {1}", ex.Message, ex.StackTrace));
        }
   }
    /// <summary>
    /// Keeps the click marker active for 10 seconds and places it with the same scale as robot
    /// icons. For example, map_x = 7 and map_y = 3.75 give 7/28*424-212 = -106 and 3.75/15*240-120
    /// = -60. This position is not passed through LimitPos.
    /// </summary>
    private void SetMarkFromAirplane(MapClickInfoNotify info)
    {
        lasttime = 10f;
        showmarker = true;
        if (PrefabMapMarkItem == null)
        {
            return;
        }
        if (!PrefabMapMarkItem.activeSelf)
        {
            PrefabMapMarkItem.SetActive(true);
        }

        Vector2 area = new Vector2(424, 240);

        Vector2 anchoredPosition = new Vector2((info.map_x / groundSize.x) * area.x - 212, (info.map_y / groundSize.y) * area.y - 120);
        PrefabMapMarkItem.transform.localPosition = anchoredPosition;
        PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIcon((MarkMapMode)info.mode);

        // In Other mode the single ascii byte is shown as a one-character label; every other mode
        // clears the label so no text from an earlier marker remains.
        if (info.mode == (byte)MarkMapMode.Other)
        {
            byte[] tmp = new byte[1];
            tmp[0] = info.ascii;
            string ascii = System.Text.Encoding.ASCII.GetString(tmp);
            PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIconText(ascii);
        }
        else
        {
            PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetIconText("");
        }
        // The label shows the field coordinates with two decimals, e.g. (7.00,3.75).
        PrefabMapMarkItem.GetComponent<MarkerMapItem>().SetPositionText(String.Format("({0:F2},{1:F2})",info.map_x, info.map_y));
    }
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // DoUpdate resets updateTimeSpan to 0, so map polling runs about every 0.1 s whatever the
        // frame rate; the timers below run every frame.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }
		// Clamping the overshoot to 0 is what lets the == 0 test in UpdateBaseAnimation pass again
		// once the cooldown has run out.
		if(redBaseAnimationTick > 0)
		{
			redBaseAnimationTick -= Time.deltaTime;
		}
		if(redBaseAnimationTick < 0 ){
			redBaseAnimationTick = 0;
		}
		if(blueBaseAnimationTick > 0){
			blueBaseAnimationTick -= Time.deltaTime;
		}
		if(blueBaseAnimationTick < 0){
			blueBaseAnimationTick = 0;
		}
        if (showmarker)
        {
            if (PrefabMapMarkItem == null)
            {
                return;
            }
            if (lasttime > 0)
            {
                lasttime -= Time.deltaTime;
                if (lasttime <= 0)
                {
                    showmarker = false;
                    lasttime = 0;

                    if (PrefabMapMarkItem.activeSelf)
                    {
                        PrefabMapMarkItem.SetActive(false);
                    }
                }
            }
        }

        // UpdateGuardPath resets this timer to 5 s on each accepted packet, so the line fades only
        // after 5 s without path data.
        if (pathShowOverTime > 0)
        {
            pathShowOverTime -= Time.deltaTime;
            
            // 如果巡逻线显示时间非零的情况下，线段没更新，就消失
            if (pathShowOverTime <= 0)
            {
                if (curLine != null)
                {
                    StartHideGuardPath();
                }                
            }
        }

        // While a fade tween runs, the alpha is below 1, so the line color is rewritten each frame
        // with it; the RGB part matches the color set in DrawGuardPath.
        if (lastLineAlpha != 1 && lastLine != null)
        {
            lastLine.SetColor(new Color(1f / 255f, 186f / 255f, 111f / 255f, lastLineAlpha));
        }
        if (hideLineAlpha != 1 && hideLine != null)
        {
            hideLine.SetColor(new Color(1f / 255f, 186f / 255f, 111f / 255f, hideLineAlpha));
        }
    }


    /// <summary>
    /// When the client is not in the ESTABLISHED login state, the whole map is cleared and nothing
    /// else refreshes. Own-team icons cover ids 1–7 for team 0 and 101–107 for team 1; any other
    /// team id gets no robot icons.
    /// </summary>
    private void DoUpdate()
    {
        updateTimeSpan = 0;


        if (data.LoginStatus != (int)LoginState.ESTABLISHED)
        {
            ClearUI();
            return;
        }

        UpdateRune();
        UpdateRfidArea();

        UpdateRedStatus();
        UpdateBlueStatus();
        UpdateBaseAnimation();

        UpdateGuardPathStatus();

        if(data.ClientTeamID == 0)
        {
            UpdateRobot(1, 7);
        }
        if (data.ClientTeamID == 1)
        {
            UpdateRobot(101, 107);
        }
    }
    #region 小地图UI更新函数
    /// <summary>
    /// Hides map elements by making them transparent rather than deactivating them, and destroys
    /// the own robot icons so the next poll rebuilds them.
    /// </summary>
    private void ClearUI()
    {
        rune.color = Color.clear;
        redBaseArea.color = Color.clear;
        blueBaseArea.color = Color.clear;
        redOutpostArea.color = Color.clear;
        blueOutpostArea.color = Color.clear;
        redbaseAnimation.Stop();
        bluebaseAnimation.Stop();
        redGuard.color = Color.clear;
        redOutpost.color = Color.clear;
        redAirplane.color = Color.clear;
        // Airplanes return to their on-port positions instead of staying at the last tracked spot.
        redAirplane.rectTransform.localPosition = redAirplaneOnPortPos;
        blueGuard.color = Color.clear;
        blueOutpost.color = Color.clear;
        blueAirplane.color = Color.clear;
        blueAirplane.rectTransform.localPosition = blueAirplaneOnPortPos;
        runeCountTime.text = string.Empty;

        if(robots != null)
        {
			foreach(GameObject robot in robots)
            {
                Destroy(robot);
			}
			robots.Clear();
        }
    }

    /// <summary>
    /// 更新中心区域资源岛状态
    /// </summary>
    private void UpdateRune()
    {
        rune.color = Color.white;

        // 显示对应时间
        runeCountTime.text = string.Empty;

        // Branches are tried in priority order. First is the client's own team in state 9, then
        // red or blue in state 4; each of these shows that team's island and time. Next, states 2,
        // 3, 7 or 8 on either side show the active sprite. Then state 1 with a nonzero countdown
        // shows that countdown. If nothing matches, the icon is made transparent.
        if (data.redRune.state == 9 && data.ClientTeamID == 0)
        {
            runeCountTime.text = "" + data.redRune.time;
            rune.sprite = SpriteManager.Get("map_island_red");
        }
        else if(data.blueRune.state == 9 && data.ClientTeamID == 1)
        {
            runeCountTime.text = "" + data.blueRune.time;
            rune.sprite = SpriteManager.Get("map_island_blue");
        }
        else if (data.redRune.state == 4)
        {
            runeCountTime.text = "" + data.redRune.time;
            rune.sprite = SpriteManager.Get("map_island_red");
        }
        else if (data.blueRune.state == 4)
        {
            runeCountTime.text = "" + data.blueRune.time;
            rune.sprite = SpriteManager.Get("map_island_blue");
        }
        else if (data.redRune.state == 7 || 
            data.redRune.state == 8 || 
            data.blueRune.state == 7 || 
            data.blueRune.state == 8 || 
            data.redRune.state == 2 || 
            data.redRune.state == 3 || 
            data.blueRune.state == 2 || 
            data.blueRune.state == 3)
        {
            rune.sprite = SpriteManager.Get("map_island_active");
        }
        else if (data.redRune.availble_countdown != 0 && data.redRune.state == 1)
        {
            rune.sprite = SpriteManager.Get("map_island_counting");
            runeCountTime.text = "" + data.redRune.availble_countdown;
        }
        else if (data.blueRune.availble_countdown != 0 && data.blueRune.state == 1)
        {
            rune.sprite = SpriteManager.Get("map_island_counting");
            runeCountTime.text = "" + data.blueRune.availble_countdown;
        }
        else
        {
            rune.color = Color.clear;
        }
    }

    /// <summary>
    /// 更新感应区域状态
    /// </summary>
    private void UpdateRfidArea()
    {
        // Index 0 holds the red team's areas and index 1 the blue team's. Each icon is white while
        // its enable flag is 1 and transparent otherwise.
        if (data.rfidSync.baseArea != null)
        {
            if (data.rfidSync.baseArea[0].enable == 1)
            {
                redBaseArea.color = Color.white;
            }
            else
            {
                redBaseArea.color = Color.clear;
            }
            if (data.rfidSync.outpostArea[0].enable == 1)
            {
                redOutpostArea.color = Color.white;
            }
            else
            {
                redOutpostArea.color = Color.clear;
            }
            if (data.rfidSync.baseArea[1].enable == 1)
            {
                blueBaseArea.color = Color.white;
            }
            else
            {
                blueBaseArea.color = Color.clear;
            }
            if (data.rfidSync.outpostArea[1].enable == 1)
            {
                blueOutpostArea.color = Color.white;
            }
            else
            {
                blueOutpostArea.color = Color.clear;
            }
        }
    }
    #region 机器人
    //更新机器人,1-7代表红,己方车图标，101-107代表蓝
    private void UpdateRobot(int min,int max)
    {
        // Only the number of connected robots is compared with the icon count. For example, robots
        // 1, 2 and 7 connected give num = 3, and a list that already holds 3 icons is left alone.
        int num = 0;
        for (int id = min; id <= max; id++)
        {
            if (data.robotsData[id].robotStatus.connState)
            {
                num++;
            }
        }
        if (robots.Count != num)
        {
            CreateRobot(min,max);
        }
    }

    /// <summary>
    /// 创建本方车辆地图图标
    /// </summary>
    private void CreateRobot(int min,int max)
    {
        // Rebuilds from scratch: the old icons are destroyed, then one icon is created and
        // initialised for each connected id in range.
        foreach (var item in robots)
        {
            Destroy(item);
        }
		robots.Clear();
        for (int id = min; id <= max; id++)
        {
			if(data.robotsData[id].robotStatus.connState)
            {
				GameObject go = Instantiate(prefabRobot, robotArea, false);

                go.GetComponent<MapRobot>().Init(id);

				// Ids 6 and 106 still get an icon so the list length matches the count in
				// UpdateRobot and no rebuild happens on every poll. The icon is kept inactive
				// because the airplane images in UpdateRedStatus and UpdateBlueStatus show those
				// robots.
				if (id == 6 || id == 106)
				{
					go.SetActive(false);
				}
				robots.Add(go);
			}

        }
    }
	#endregion


	/// <summary>
	/// A base is considered only once robot 11 (red) or 111 (blue) is no longer alive. The HP of
	/// robot 10 or 110 and the team shield are cached on every change, but only a decrease starts
	/// the animation, and only for the client's own base, in the Gaming state, with the cooldown at
	/// 0. For example, cached HP 500 and new HP 450 start it; new HP 600 only updates the cache.
	/// </summary>
	private void UpdateBaseAnimation()
	{
		if (!data.robotsData[11].robotStatus.survivalState)
		{
			int curhp = data.robotsData[10].curHP;
			if (redcurhp != curhp || redShield != data.baseShield.redShield)
			{
				if (redcurhp > curhp || redShield > data.baseShield.redShield)
				{
					if (redBaseAnimationTick == 0 && data.ClientTeamID == 0 && data.GameProgressStatus == (byte)GameProgressStatus.Gaming)
					{
						redBaseAnimationTick = 30;
						redbaseAnimation.Start(5);
					}
				}
				redcurhp = curhp;
                redShield = data.baseShield.redShield;
            }
		}
	    if (!data.robotsData[111].robotStatus.survivalState)
	    {
	        int curhp = data.robotsData[110].curHP;
	        if (bluecurhp != curhp || blueShield != data.baseShield.blueShield)
	        {
	            if (bluecurhp > curhp || blueShield > data.baseShield.blueShield)
	            {
	                if (blueBaseAnimationTick == 0 && data.ClientTeamID == 1 && data.GameProgressStatus == (byte)GameProgressStatus.Gaming)
	                {
						blueBaseAnimationTick = 30;
	                    bluebaseAnimation.Start(5);
                    }
	            }
	            bluecurhp = curhp;
	            blueShield = data.baseShield.blueShield;
	        }
	    }
	}


    /// <summary>
    /// 更新红色方地图UI各component
    /// </summary>
    private void UpdateRedStatus()
    {
        // The airplane image is shown and moved only for the client's own team and is deactivated
        // otherwise; its color is still set below either way.
        if(data.ClientTeamID == 0)
        {
            if(redAirplane.gameObject.activeSelf==false)
            {
                redAirplane.gameObject.SetActive(true);
            }
            UpdateRobotPos(6, redAirplane);
        }
        else if (redAirplane.gameObject.activeSelf)
        {
            redAirplane.gameObject.SetActive(false);
        }
        // 飞机状态
        if (!data.robotsData[6].robotStatus.connState)
        {
            redAirplane.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[6].robotStatus.survivalState)
            {
                redAirplane.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                redAirplane.color = Color.white;
            }
        }

        // 前哨站状态
        if (!data.robotsData[11].robotStatus.connState)
        {
            redOutpost.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[11].robotStatus.survivalState)
            {
                redOutpost.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                redOutpost.color = Color.white;
            }
        }
    }

    /// <summary>
    /// 更新蓝色方地图UI各component
    /// </summary>
    private void UpdateBlueStatus()
    {
        // Mirror of UpdateRedStatus for robots 106 and 111.
        if (data.ClientTeamID == 1)
        {
            if (blueAirplane.gameObject.activeSelf == false)
            {
                blueAirplane.gameObject.SetActive(true);
            }
            UpdateRobotPos(106, blueAirplane);
        }
        else if (blueAirplane.gameObject.activeSelf)
        {
            blueAirplane.gameObject.SetActive(false);
        }
        // 飞机状态
        if (!data.robotsData[106].robotStatus.connState)
        {
            blueAirplane.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[106].robotStatus.survivalState)
            {
                blueAirplane.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                blueAirplane.color = Color.white;
            }
        }

        // 前哨站状态
        if (!data.robotsData[111].robotStatus.connState)
        {
            blueOutpost.color = Color.clear;
        }
        else
        {
            if (!data.robotsData[111].robotStatus.survivalState)
            {
                blueOutpost.color = new Color(1, 1, 1, 0.3f);
            }
            else
            {
                blueOutpost.color = Color.white;
            }
        }
    }

    /// <summary>
    /// 更新巡逻路线显示状态
    /// </summary>
    private void UpdateGuardPathStatus()
    {
        // 如果哨兵或者哨兵机器人离线，就隐藏巡逻线显示
        if (data.ClientTeamID == 0)
        {
            // StartHideGuardPath does nothing once curLine is null, so calling it on every poll
            // while the sentinel stays down starts only one fade.
            if (!data.robotsData[7].robotStatus.connState
                || !data.robotsData[7].robotStatus.survivalState)
            {
                StartHideGuardPath();
            }
        }
        else if (data.ClientTeamID == 1)
        {
            if (!data.robotsData[107].robotStatus.connState
                || !data.robotsData[107].robotStatus.survivalState)
            {
                StartHideGuardPath();
            }
        }
    }
    #endregion

    /// <summary>
    /// Removes the three handlers that OnEnable added.
    /// </summary>
    public void OnDestroy()
    {
        if (notifier != null)
        {
			notifier.RemoveEvent(EventDef.UIBaseBeHit, OnUIBaseBeHit);
            notifier.RemoveEvent(ProtoDef.GuardPathPlanInfoToClient, UpdateGuardPath);
            notifier.RemoveEvent(ProtoDef.MapClickInfoNotify, OnMapClickInfo);
        }
        Debuger.LogFormat(DebugLogEnum.GAMESERVICE,"OnMapClickInfo 回调被释放");
    }

    /// <summary>
    /// Places an image from a robot's field position: x/28*424-212 and y/15*240-120 put the field
    /// center (14, 7.5) at local (0, 0), then LimitPos clamps the result.
    /// </summary>
    private void UpdateRobotPos(int robot_id,Image img)
    {
        Vector4 pos = data.robotsData[robot_id].position;

        Vector2 area = new Vector2(424, 240);

        Vector2 uv = new Vector2((pos.x / groundSize.x), (pos.y / groundSize.y));
        uv.x = Mathf.Clamp01(uv.x);
        uv.y = Mathf.Clamp01(uv.y);

        Vector2 anchoredPosition = new Vector2((pos.x / groundSize.x) * area.x - 212, (pos.y / groundSize.y) * area.y - 120);

        //机器人不出边界限制位置
        anchoredPosition = LimitPos(anchoredPosition);

        img.rectTransform.localPosition = anchoredPosition;
    }
    /// <summary>
    /// Clamps a centered local position to the map rectangle, e.g. (250, -150) becomes (200, -106).
    /// </summary>
    private Vector2 LimitPos(Vector2 postion)
    {
        //地图左下角坐标(-200,-106)
        //地图右上角坐标（200,107）

        if (postion.x < -200)
        {
            postion.x = -200;
        }
        if (postion.x > 200)
        {
            postion.x = 200;
        }
        if (postion.y < -106)
        {
            postion.y = -106;
        }
        if (postion.y > 107)
        {
            postion.y = 107;
        }
        return postion;
    }
    /// <summary>
    /// Besides clearing the map and destroying own robot icons, this removes the handlers so the
    /// disabled panel no longer reacts to events.
    /// </summary>
    public void OnDisable()
    {
        ClearUI();
        if (notifier != null)
        {
			notifier.RemoveEvent(EventDef.UIBaseBeHit, OnUIBaseBeHit);
            notifier.RemoveEvent(ProtoDef.GuardPathPlanInfoToClient, UpdateGuardPath);
            notifier.RemoveEvent(ProtoDef.MapClickInfoNotify, OnMapClickInfo);
        }
    }
    /// <summary>
    /// Creates the notifier on the first enable and adds the three handlers; OnDisable removes the
    /// same three.
    /// </summary>
    public void OnEnable()
    {
        if (notifier == null)
        {
            notifier = new Notifier(ThreadPool.MainLoop);
        }
        notifier.AddEvent(EventDef.UIBaseBeHit, OnUIBaseBeHit);
        notifier.AddEvent(ProtoDef.GuardPathPlanInfoToClient, UpdateGuardPath);
        notifier.AddEvent(ProtoDef.MapClickInfoNotify, OnMapClickInfo);
    }

    // 绘制哨兵的巡逻路线，只显示机器人自己队伍的（先处理本队的机器人是否在线）
    private void UpdateGuardPath(RecvProtoEvent ev)
    {
        // Path packets are ignored while the own sentinel (7 for team 0, 107 for team 1) is
        // disconnected or dead.
        if (data.ClientTeamID == 0)
        {
            if (!data.robotsData[7].robotStatus.connState
                || !data.robotsData[7].robotStatus.survivalState)
            {
                return;
            }
            
        }
        else if (data.ClientTeamID == 1)
        {
            if (!data.robotsData[107].robotStatus.connState
                || !data.robotsData[107].robotStatus.survivalState)
            {
                return;
            }
        }
        GuardPathPlanInfoToClient guardPathInfo = (GuardPathPlanInfoToClient)ev.proto;
        // Points are built by adding offsets onto the start one after another. Start (100, 50)
        // with offsets (10, 0) and (0, 5) gives raw points (100, 50), (110, 50) and (110, 55), and
        // PosToMap maps each one. offset_y is read at the indices of offset_x. After the loop,
        // startPos holds the last raw point, which is where the guard mark goes.
        Vector2 startPos = new Vector2(guardPathInfo.start_pos_x, guardPathInfo.start_pos_y);
        List<Vector2> points = new List<Vector2>();
        points.Add(PosToMap(startPos));
        if (guardPathInfo.offset_x.Length != 0)
        {
            for (int i = 0; i < guardPathInfo.offset_x.Length; i++)
            {
                startPos.x += guardPathInfo.offset_x[i];
                startPos.y += guardPathInfo.offset_y[i];
                points.Add(PosToMap(startPos));
            }
        }
        // The new path replaces the shown one only if one of the first 50 points differs from the
        // recorded path; if all match, the current line stays and only its timer is renewed. With
        // no recorded path, as on the first packet or after StartHideGuardPath cleared it, the
        // path is drawn at once.
        if (lastGuardPathPoints.Count > 0)
        {
            // 假设只有一种路线偏移的情况,检查复数点中是否有不同值,没有就不重绘制线段
            for (int i = 0; i < 50; i++)   // 前50个点是真的轨迹线
            {
                if (lastGuardPathPoints[i] != points[i])
                {
                    HideLastPath();
                    DrawGuardPath(points);
                    ShowGuardMark(guardPathInfo.intention, startPos.x, startPos.y);
                    break;
                }
            }
        }
        // 如果此前哨兵路线长度为0的情况下，显示巡逻路线
        else
        {
            DrawGuardPath(points);
            ShowGuardMark(guardPathInfo.intention, startPos.x, startPos.y);
        }
        // 记录此次巡逻路线的点位。每次更新都替换数据为此时的路线
        lastGuardPathPoints.Clear();
        points.ForEach(point =>
        {
            lastGuardPathPoints.Add(point);
        });
        // 巡逻线显示时间更新为5秒
        pathShowOverTime = 5;
    }

    /// <summary>
    /// 将巡逻路线点位根据缩小倍数转换为小地图View控件的可移动坐标
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    private Vector2 PosToMap(Vector2 point)
    {
        Vector2 area = new Vector2(424, 240);   // 地图UI显示大小
        Vector2 pointArea = new Vector2(280, 150);   // 小地图显示区域大小
        // Path coordinates are ten times field units (280x150 against 28x15). They are scaled to
        // 0..424 by 0..240 without centering, e.g. (140, 75) becomes (212, 120), and then clamped.
        Vector2 anchoredPosition = new Vector2(point.x / pointArea.x * area.x, point.y / pointArea.y * area.y);
        //机器人不出边界限制位置
        anchoredPosition = MapLimitPos(anchoredPosition);
        return anchoredPosition;
    }

    /// <summary>
    /// Keeps path points inside x 12..412 and y 14..227, e.g. (5, 230) becomes (12, 227).
    /// </summary>
    private Vector2 MapLimitPos(Vector2 postion)
    {
        if (postion.x < 12)
        {
            postion.x = 12;
        }
        if (postion.x > 412)
        {
            postion.x = 412;
        }
        if (postion.y < 14)
        {
            postion.y = 14;
        }
        if (postion.y > 227)
        {
            postion.y = 227;
        }
        return postion;
    }
    /// <summary>
    /// 隐藏上次的路线图
    /// </summary>
    private void HideLastPath()
    {
        // 把可视化的线段作为上一条线段，让上一条线段渐变隐藏
        if (curLine != null)
        {
            // A line still fading from an earlier replacement is destroyed at once so lastLine can
            // take the current line.
            if (lastLine != null)
            {
                DestroyLastGuardPath();
            }
            lastLine = curLine;
            curLine = null;
            // The 0.2 s tween drives lastLineAlpha, which Update applies to lastLine. On
            // completion the line is destroyed and the alpha reset to 1.
            DOTween.To(() => lastLineAlpha, x => lastLineAlpha = x, 0, 0.2f).OnComplete(() => DestroyLastGuardPath());
        }
    }

    /// <summary>
    /// 根据哨兵发回的点位，绘制哨兵的巡逻路线
    /// </summary>
    private void DrawGuardPath(List<Vector2> drawPoints)
    {
        // 巡逻路线图不创建预制体，直接画线
        VectorLine line = new VectorLine("line", drawPoints, 2, LineType.Continuous, Joins.Weld);
        line.SetColor(new Color(1f / 255f, 186f / 255f, 111f / 255f, 1));
        line.SetCanvas(GuardPath_Canvas);
        line.Draw();
        // Resetting the anchored position and scale after Draw places the line at the canvas
        // origin with unit scale, so the PosToMap coordinates are used as they are.
        line.rectTransform.anchoredPosition3D = Vector3.zero;
        line.rectTransform.localScale = Vector3.one;
        curLine = line;
    }

    private void ShowGuardMark(byte intention,float x,float y)
    {
        if (!GuardMarkItem.activeSelf)
        {
            GuardMarkItem.SetActive(true);
        }
        // 绘制左边的巡逻状态
        Vector2 area = new Vector2(424, 240);   // 地图UI显示大小
        Vector2 pointArea = new Vector2(280, 150);   // 小地图显示区域大小
        // Uses the centered scale x/280*424-212, so path point (140, 75) lands at (0, 0), then
        // LimitPos clamps it.
        Vector2 anchoredPosition = new Vector2(x / pointArea.x * area.x - 212, y / pointArea.y * area.y - 120);
        //机器人不出边界限制位置
        anchoredPosition = LimitPos(anchoredPosition);
        GuardMarkItem.transform.localPosition = anchoredPosition;
        // 设置机器人的意图 0：急停 1：防守点1 2：防守点2 3：弱位点
        if (intention == 1)
        {
            GuardMarkItem.GetComponent<MarkerMapItem>().SetIcon(MarkMapMode.A);
        }
        else if (intention == 2)
        {
            GuardMarkItem.GetComponent<MarkerMapItem>().SetIcon(MarkMapMode.B);
        }
        else if (intention == 3)
        {
            GuardMarkItem.GetComponent<MarkerMapItem>().SetIcon(MarkMapMode.Flag);
        }
        // Intention values other than 1, 2 and 3, including 0, set no icon above, so the icon from
        // the previous call stays; the label is cleared every time.
        GuardMarkItem.GetComponent<MarkerMapItem>().SetIconText("");
        // 超界的部分标红
        if (x < 0 || x > 280)
        {
            // When both coordinates are outside 0..280 and 0..150, both get the red rich-text tag.
            // Otherwise the checks below color only the value that is out, e.g. (300, 20) marks
            // only 300.
            if (y < 0 || y > 150)
            {
                GuardMarkItem.GetComponent<MarkerMapItem>().SetPositionText(String.Format("(<color=#FF2700>{0:F0}</color>,<color=#FF2700>{1:F0}</color>)", x, y));
                return;
            }
        }
        if (x < 0 || x > 280)
        {
            GuardMarkItem.GetComponent<MarkerMapItem>().SetPositionText(String.Format("(<color=#FF2700>{0:F0}</color>,{1:F0})", x, y));
            return;
        }
        if (y < 0 || y > 150)
        {
            GuardMarkItem.GetComponent<MarkerMapItem>().SetPositionText(String.Format("({0:F0},<color=#FF2700>{1:F0}</color>)", x, y));
            return;
        }
        GuardMarkItem.GetComponent<MarkerMapItem>().SetPositionText(String.Format("({0:F0},{1:F0})", x, y));
    }

    /// <summary>
    /// 销毁上一条巡逻路线线段,并重置透明度为1（放在这是为了应对游戏重新打开的情况）
    /// </summary>
    private void DestroyLastGuardPath()
    {
        if (lastLine != null)
        {
            VectorLine.Destroy(ref lastLine);
            lastLine = null;
        }
        lastLineAlpha = 1;
    }

    /// <summary>
    /// Moves the shown line into hideLine and fades it over 0.5 s, destroying any line already
    /// fading there first. It does nothing when no line is shown, so repeated calls after the first
    /// do nothing.
    /// </summary>
    private void StartHideGuardPath()
    {
        if (curLine != null)
        {
            if (GuardMarkItem.activeSelf)
            {
                GuardMarkItem.SetActive(false);
            }

            if (hideLine != null)
            {
                DestroyHideGuardPath();
            }
            hideLine = curLine;
            curLine = null;
            // 消除记录的哨兵路线点位,防止线段没隐藏完就一直产生新路线的情况
            lastGuardPathPoints.Clear();
            DOTween.To(() => hideLineAlpha, x => hideLineAlpha = x, 0, 0.5f).OnComplete(() => DestroyHideGuardPath());
        }
    }

    /// <summary>
    /// Runs when the hide tween completes; it destroys the faded line and resets the alpha so the
    /// next fade starts from 1.
    /// </summary>
    private void DestroyHideGuardPath()
    {
        if (hideLine != null)
        {
            VectorLine.Destroy(ref hideLine);
            hideLine = null;
        }
        hideLineAlpha = 1;
    }
}

/*
 * Shows one robot icon on the minimap. MapPanelItem instantiates it and calls Init with a robot
 * id, which picks the team, self and number sprites. From then on, Update reads that robot's entry
 * in ClientDataManager every frame, moving and rotating the icon and dimming it to 30% alpha while
 * the robot is not alive.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapRobot : MonoBehaviour
{
    public Image id;
    public Image arrowIcon;
    public Image background;

    public GameObject arrow;


    private int m_id;

    private Vector2 groundSize = new Vector2(28, 15);
    private ClientDataManager data;

    //灰
    private Color deathColor = new Color(1, 1, 1, 0.3f);
    void Start()
    {
        data = ClientDataManager.Instance;
    }
    void Update()
    {
        UpdateRobotPos();
        UpdateRobotState();
    }

    /// <summary>
    /// Init fetches data itself because CreateRobot calls it right after Instantiate, before Start
    /// has run. The checks run in order, so self sprites override team sprites for the client's own
    /// robot. Number sprites exist for 1–5, 101–105, 7 and 107; other ids keep the prefab's.
    /// </summary>
    public void Init(int _id)
    {
        m_id = _id;
        data = ClientDataManager.Instance;

        if(m_id >= 1 && m_id <= 11)
        {
            arrowIcon.sprite = SpriteManager.Get("red_map_arrow");
            background.sprite = SpriteManager.Get("red_map_robot");
        }
        if (m_id >= 101 && m_id <= 111)
        {
            arrowIcon.sprite = SpriteManager.Get("blue_map_arrow");
            background.sprite = SpriteManager.Get("blue_map_robot");
        }
        if(m_id == data.rdata.robotID)
        {
            arrowIcon.sprite = SpriteManager.Get("self_map_arrow");
            background.sprite = SpriteManager.Get("self_map_robot");
        }
        if (m_id == 1 || m_id == 101)
        {
            id.sprite = SpriteManager.Get("map_robot_id_1");
        }
        if (m_id == 2 || m_id == 102)
        {
            id.sprite = SpriteManager.Get("map_robot_id_2");
        }
        if (m_id == 3 || m_id == 103)
        {
            id.sprite = SpriteManager.Get("map_robot_id_3");
        }
        if (m_id == 4 || m_id == 104)
        {
            id.sprite = SpriteManager.Get("map_robot_id_4");
        }
        if (m_id == 5 || m_id == 105 )
        {
            id.sprite = SpriteManager.Get("map_robot_id_5");
        }
        if (m_id == 7)
        {
            id.sprite = SpriteManager.Get("red_guard_avatar");
        }
        if (m_id == 107)
        {
            id.sprite = SpriteManager.Get("blue_guard_avatar");
        }
    }

    /// <summary>
    /// Icons stay at full white while survivalState is true and all three images switch to
    /// deathColor otherwise.
    /// </summary>
    private void UpdateRobotState()
    {
        if (data.robotsData[m_id].robotStatus.survivalState)
        {
            id.color = Color.white;
            arrowIcon.color = Color.white;
            background.color = Color.white;
        }
        else
        {
            id.color = deathColor;
            arrowIcon.color = deathColor;
            background.color = deathColor;
        }
    }

    /// <summary>
    /// Uses the same mapping as MapPanelItem.UpdateRobotPos: center (14, 7.5) lands at (0, 0), then
    /// LimitPos clamps it. The arrow angle is pos.w minus 90, so w = 90 gives 0 and w = 0 gives
    /// -90.
    /// </summary>
    private void UpdateRobotPos()
    {
        Vector4 pos = data.robotsData[m_id].position;
        Vector2 area = new Vector2(424, 240);

        Vector2 uv = new Vector2((pos.x / groundSize.x), (pos.y / groundSize.y));
        uv.x = Mathf.Clamp01(uv.x);
        uv.y = Mathf.Clamp01(uv.y);
        arrow.transform.eulerAngles = new Vector3(0f, 0f, (-90 + pos.w));

        Vector2 anchoredPosition = new Vector2((pos.x / groundSize.x) * area.x - 212, (pos.y / groundSize.y) * area.y - 120);

        //机器人不出边界限制位置
        anchoredPosition = LimitPos(anchoredPosition);

        transform.localPosition = anchoredPosition;
    }

    /// <summary>
    /// Clamps to x -200..200 and y -106..107, e.g. (0, 130) becomes (0, 107).
    /// </summary>
    private Vector2 LimitPos(Vector2 postion)
    {
        //地图左下角坐标(-200,-106)
        //地图右上角坐标（200,107）

        if(postion.x < -200)
        {
            postion.x = -200;
        }
        if(postion.x > 200)
        {
            postion.x = 200;
        }
        if(postion.y < -106)
        {
            postion.y = -106;
        }
        if(postion.y > 107)
        {
            postion.y = 107;
        }
        return postion;
    }
}

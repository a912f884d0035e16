using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Map enemy robot.敌方机甲控制
/// </summary>
public class MapEnemyRobot : MonoBehaviour 
{
	/// <summary>
	/// robot ID 图标
	/// </summary>
	public Image id;
	/// <summary>
	/// 箭头圆环
	/// </summary>
	public Image arrowIcon;
	/// <summary>
	/// The background.
	/// </summary>
	public Image background;
	/// <summary>
	/// The arrow.
	/// </summary>
	public GameObject arrow;
	/// <summary>
	/// The mapitem.
	/// </summary>
	public GameObject mapitem;
	/// <summary>
	/// The lockline.line.
	/// </summary>
	public GameObject lockline;
	/// <summary>
	/// The size of the ground.
	/// </summary>
	Vector2 groundSize = new Vector2(28f,15f);
	/// <summary>
	/// 队伍ID
	/// </summary>
	byte teamid = 0;
	int m_id = 0;
	/// <summary>
	/// The robot ID.
	/// </summary>
	int _id = 0;
	/// <summary>
	/// 客户端数据管理
	/// </summary>
	ClientDataManager data;
	/// <summary>
	/// The displaytimecount.计算显示
	/// </summary>
	float displaytimecount;
	/// <summary>
	/// The death color.
	/// </summary>
	Color deathColor = new Color(1f,1f,1f,0.3f);

	INotifier notifier;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		data = ClientDataManager.Instance;
		displaytimecount = 0;
		notifier = new Notifier(ThreadPool.MainLoop);
		notifier.AddEvent(ProtoDef.RaderInfoToClient,OnRaderInfoToClient);
		// Endless yoyo pulse between normal and 1.5x scale.
		mapitem.transform.DOScale(new Vector3(1.5f,1.5f,1.5f),0.75f).SetLoops(-1,LoopType.Yoyo);
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		displaytimecount += Time.deltaTime;
		// If no shown radar update arrives for 2 seconds the marker is hidden; each shown update
		// resets this count.
		if(displaytimecount >= 2f)
		{
			Hide();
		}
		if(data.LoginStatus == (int)LoginState.ESTABLISHED)
		{
			// Rebuilds the marker when the client's team changes or before the first mapping, so
			// sprites follow the viewer's side.
			if(teamid != data.ClientTeamID || m_id == 0)
			{
				teamid = data.ClientTeamID;
				// For team 1, ids are used as set; otherwise 100 is added, so the same slot number
				// maps to ids 101-111.
				if(teamid == 1)
				{
					m_id = _id;
				}
				else
				{
					m_id = _id + 100;
				}
				Init(m_id);
			}
		}
		else
		{
			Hide();
		}
	}

	/// <summary>
	/// Init the specified _id.
	/// </summary>
	/// <param name="_id">_id.</param>
	public void Init(int _id)
	{
		if (m_id == 0)
			return;
		// Range 1-11 uses red sprites and 101-111 blue; the local robot's check comes last so it
		// overrides either colour.
		if (m_id >= 1 && m_id <= 11)
		{
			arrowIcon.sprite = SpriteManager.Get("red_map_arrow");
		}
		if (m_id >= 101 && m_id <= 111)
		{
			arrowIcon.sprite = SpriteManager.Get("blue_map_arrow");
		}
		if (m_id == data.rdata.robotID)
		{
			arrowIcon.sprite = SpriteManager.Get("self_map_arrow");
		}

		if (m_id == 1 || m_id == 101)
			id.sprite = SpriteManager.Get("map_robot_id_1");
		if (m_id == 2 || m_id == 102)
			id.sprite = SpriteManager.Get("map_robot_id_2");
		if (m_id == 3 || m_id == 103)
			id.sprite = SpriteManager.Get("map_robot_id_3");
		if (m_id == 4 || m_id == 104)
			id.sprite = SpriteManager.Get("map_robot_id_4");
		if (m_id == 5 || m_id == 105)
			id.sprite = SpriteManager.Get("map_robot_id_5");
		// Ids 6 and 7 (and 106, 107) get their own icons instead of a number; ids above 7 keep
		// whatever id sprite was set before.
		if (m_id == 6)
			id.sprite = SpriteManager.Get("red_airplaneitem");
		if (m_id == 106)
			id.sprite = SpriteManager.Get ("blue_airplaneitem");
		if (m_id == 7)
			id.sprite = SpriteManager.Get("red_guard_avatar");
		if (m_id == 107)
			id.sprite = SpriteManager.Get("blue_guard_avatar");
	}

	/// <summary>
	/// Updates the high light.
	/// </summary>
	void UpdateHighLight(bool isHighLight)
	{
		if (isHighLight == true)
		{
			if (m_id == 0)
				return;
			if (m_id >= 1 && m_id <= 11)
			{
				background.sprite = SpriteManager.Get("red_map_robot_lockbg");
			}
			if (m_id >= 101 && m_id <= 111)
			{
				background.sprite = SpriteManager.Get ("blue_map_robot_lockbg");
			}
			if (m_id == data.rdata.robotID)
			{
				background.sprite = SpriteManager.Get ("self_map_robot_lockbg");
			}
			if (arrow.activeSelf == false)
			{
				arrow.SetActive(true);
			}
			if (lockline.activeSelf == false)
			{
				lockline.SetActive(true);
			}
		}
		else
		{
			if (m_id == 0)
				return;
			if (m_id >= 1 && m_id <= 11)
			{
				background.sprite = SpriteManager.Get ("red_map_robot");
			}
			if (m_id >= 101 && m_id <= 111)
			{
				background.sprite = SpriteManager.Get ("blue_map_robot");
			}
			if (m_id == data.rdata.robotID)
			{
				background.sprite = SpriteManager.Get ("self_map_robot");
			}
			if (arrow.activeSelf == true)
			{
				arrow.SetActive(false);
			}
			if (lockline.activeSelf == true)
			{
				lockline.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Updates the state of the robot.
	/// </summary>
	void UpdateRobotState()
	{
		// Indexes robotsData by m_id, so the table must hold an entry for every id that receives
		// radar updates.
		if (data.robotsData[m_id].robotStatus.survivalState == true)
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
	/// Updates the robot pos.
	/// </summary>
	/// <param name="info">Radar info.</param>
	void UpdateRobotPos(RaderInfoToClient info)
	{
		Vector2 limitsize = new Vector2(424f, 240f);
		// normalPos is clamped and never read afterwards, so out-of-field positions are bounded
		// only by LimitPos below.
		Vector2 normalPos = new Vector2(info.targetPosX / groundSize.x, info.targetPosY / groundSize.y);
		normalPos.x = Mathf.Clamp01(normalPos.x);
		normalPos.y = Mathf.Clamp01(normalPos.y);
		// The -90 offset turns a radar heading into the arrow's Z rotation; a heading of 90 leaves
		// the arrow unrotated.
		arrow.transform.eulerAngles = new Vector3(0,0,(info.torwardAngle - 90));

		// X is offset by half of 424 and Y by half of 240, so the field centre lands at the
		// origin; e.g. targetPosX 14 on the 28-wide field gives 0.5*424-212 = 0.
		Vector2 ser = new Vector2(((info.targetPosX / groundSize.x) * limitsize.x) - 424/2, ((info.targetPosY / groundSize.y) * limitsize.y) - 240/2);
		ser = LimitPos(ser);
		this.transform.localPosition = ser;
	}

	/// <summary>
	/// Limits the position.限制区域范围
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="postion">Postion.</param>
	Vector2 LimitPos(Vector2 postion)
	{
		if((postion.x) < -200f)
		{
			postion.x = -200f;
		}
		if((postion.x) > 200f)
		{
			postion.x = 200f;
		}
		// The integer 424/4 is 106, so Y is limited to -106..107, while X is limited to -200..200.
		if(postion.y < -424/4)
		{
			postion.y = -424/4;
		}
		if(postion.y > 107f)
		{
			postion.y = 107f;
		}
		return postion;
	}

	/// <summary>
	/// Hide this instance.
	/// </summary>
	public void Hide()
	{
		if(mapitem.activeSelf)
		{
			mapitem.SetActive(false);
		}
	}

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
		if(!mapitem.activeSelf)
		{
			mapitem.SetActive(true);
		}
	}
	/// <summary>
	/// Sets the team I.
	/// </summary>
	/// <param name="team">Team.</param>
	public void SetTeamID(byte team)
	{
		teamid = team;
	}

	/// <summary>
	/// Sets the robot I.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SetRobotID(int id)
	{
		_id = id;
	}

	void OnRaderInfoToClient(RecvProtoEvent ev)
	{
		RaderInfoToClient info = (RaderInfoToClient)ev.proto;
		// Updates for other robots are ignored; while m_id is still 0 only a target id of 0 would
		// match.
		if (info.targetRobotID != m_id)
			return;

		if (info.isShow == 1)
		{
			displaytimecount = 0;
			Show();
			UpdateRobotPos (info);
			UpdateRobotState ();
			if (info.isHighLight == 1)
				UpdateHighLight (true);
			else
				UpdateHighLight (false);
		}
		else
		{
			// A hidden update only clears the highlight and does not reset the timer, so the
			// marker disappears through the 2-second timeout.
			UpdateHighLight (false);
		}
	}

	public void OnDestroy()
	{
		// Unregisters the handler so radar events stop reaching this destroyed object.
		notifier.RemoveEvent(ProtoDef.RaderInfoToClient,OnRaderInfoToClient);
		Debuger.LogFormat (DebugLogEnum.GAMESERVICE, "RaderInfoToClient 回调被释放");
	}
}

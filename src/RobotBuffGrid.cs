/*
 * Keeps a grid of buff icons for the one robot whose ID is m_id. Start caches ClientDataManager,
 * creates the item list and registers OnUIBuffChange for buff change events on a main-loop
 * notifier. Events for other robots are ignored. Otherwise an add event instantiates an item when
 * the buff is visible, an update event pushes level, times and visibility to items with the same
 * uid, a remove event destroys the first match, and a clear event destroys all items. Roughly
 * every 0.1 s the grid also empties itself while not logged in or while m_id is 0. GetBuffIcon
 * turns a buff into a sprite name.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotBuffGrid : MonoBehaviour
{
    /// <summary>
    /// A value of 0 makes every periodic check clear the grid, so InitId must set a non-zero ID
    /// before buffs can stay.
    /// </summary>
    public int m_id;
    public Transform grid;

    public GameObject buffItem;

    /// <summary>
    /// Items in the order they were added, each matched to events by its id, which holds buff_uid.
    /// </summary>
    List<RobotBuffItem> bufflist;

    float updateTimeSpan = 0f;
    /// <summary>
    /// data and m_data both hold ClientDataManager.Instance; DoUpdate reads data and DestroyAllBuff
    /// uses m_data.
    /// </summary>
    private ClientDataManager data;

    private INotifier notifier;
    private ClientDataManager m_data;

    void Start()
    {
        m_data = ClientDataManager.Instance;
        updateTimeSpan = 0f;
        data = ClientDataManager.Instance;
        bufflist = new List<RobotBuffItem>();
        InitListenEvent();
    }

    private void InitListenEvent()
    {
        notifier = new Notifier(ThreadPool.MainLoop);
        notifier.AddEvent<UIBuffChangeEvent>((int)WorldEventType.WorldEventTypeBuffChange,OnUIBuffChange);
    }

    void OnUIBuffChange(UIBuffChangeEvent ev)
    {
        BuffData buff = ev.buffdata;
        if (ev.robotid != m_id)
        {
            return;
        }

        if(ev.op == (int)OperateType.OperateTypeAdd)
        {
            //如果是显示
            if(ev.buffdata.buff_visible == 1)
            {
                RobotBuffItem item = GameObject.Instantiate(buffItem, grid, false).GetComponent<RobotBuffItem>();
                item.Init(buff.buff_uid, buff.buff_tid, buff.buff_left_time, buff.buff_max_time, buff.buff_level, GetBuffIcon(buff));

                bufflist.Add(item);
            }
        }
        if (ev.op == (int)OperateType.OperateTypeUpdate)
        {
            // Every item with a matching uid is updated. SetMaxTime runs before SetTime so that
            // the fill uses the new maximum.
            for (int i = 0; i < bufflist.Count; i++)
            {
                RobotBuffItem item = bufflist[i];
                if (item.id == buff.buff_uid)
                {
                    item.SetLevel(buff.buff_level);
                    item.SetMaxTime(buff.buff_max_time);
                    item.SetTime(buff.buff_left_time);
                    item.SetVisible(buff.buff_visible == 1);
                    // Only this tid has its icon recomputed on update, since its sprite name
                    // depends on msg_params; other icons stay as chosen at add time.
                    if (buff.buff_tid == 1000411)
                    {
                        item.ChangeSprite(GetBuffIcon(buff));
                    }
                }
            }
        }
        if (ev.op == (int)OperateType.OperateTypeRemove)
        {
            for (int i = 0; i < bufflist.Count; i++)
            {
                RobotBuffItem item = bufflist[i];
                if (item.id == buff.buff_uid)
                {
                    item.SetDestroy();
                    // Returning right after RemoveAt means the loop never continues over the
                    // shifted list.
                    bufflist.RemoveAt(i);
                    return;
                }
            }
        }

        if (ev.op == (int)OperateType.OperateTypeClear)
        {
            Debuger.Log("buff", string.Format("清空buff {0}", m_id));
            DestroyAllBuff();
        }
    }
    public void InitId(int _id)
    {
        m_id = _id;
    }
    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // The span grows until it exceeds 0.1 s, and DoUpdate resets it, so the login check runs
        // about ten times a second rather than every frame.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }
    }

    void DoUpdate()
    {
        updateTimeSpan = 0f;
        if (data.LoginStatus != (int)LoginStatus.LoginSever || m_id == 0)
        {
            DestroyAllBuff();
        }
    }

    void DestroyAllBuff()
    {
        // Also clears rdata.buffSlots on ClientDataManager, not only this grid's items.
        m_data.rdata.buffSlots.Clear();
        if (bufflist.Count > 0)
        {
            foreach (var r in bufflist)
            {
                GameObject.Destroy(r.gameObject);
            }
            bufflist.Clear();
        }
    }

    //buff特殊处理函数
    string GetBuffIcon(BuffData b)
    {
        // Stays empty when no rule below matches.
        string res = "";

        //攻击加成
        if(b.buff_tid == 100161)
        {
            // Example: msg_params "150,…" parses to 150 and gives rune_2023_attack_150. A value
            // outside 50–300, or a failed parse that leaves percent at 0, keeps res empty. The
            // fraction is cut by the int cast, so 150.9 becomes 150.
            if (b.msg_params != null)
            {
                string[] param = b.msg_params.Split(',');
                if (!float.TryParse(param[0], out float percent))
                {
                    Debuger.Warning("BUFF", "Int32.TryParse could not parse '{0}' to an int.", param[0]);
                }
				//1.106: 攻击buff只显示攻击
				int attack = (int)percent;
				if(attack >= 50 && attack <= 300){
					res = "rune_2023_attack_" + attack;
				}
            }
        }

        //防御加成
        else if(b.buff_tid == 10017)
        {
            if(b.msg_params != null)
            {
                // Same parsing as above, with an accepted range of 25–100; for example, 40 gives
                // rune_2023_defense_40.
                string[] param = b.msg_params.Split(',');
                if (!float.TryParse(param[0], out float percent))
                {
                    Debuger.Warning("BUFF", "Int32.TryParse could not parse '{0}' to an int.", param[0]);
                }
				//1.106: 防御buff只显示防御
				int defense = (int)percent;
				if(defense >= 25 && defense <= 100){
					res = "rune_2023_defense_" + defense;
				}
            }
        }

        //特殊处理SpecsEffect
        else if(b.buff_tid == 1000411)
        {
            // 0.1 is the fallback both when msg_params is null and when parsing fails. Example:
            // "0.25" gives hp 25 and buff_2020_addhp_25.
            float percent = 0.1f;
            if (b.msg_params != null)
            {
                string[] param = b.msg_params.Split(',');
                if (!float.TryParse(param[0], out percent))
                {
                    Debuger.Warning("BUFF", "Int32.TryParse could not parse '{0}' to an int.", param[0]);
                    percent = 0.1f;
                }
            }
            int hp = (int)(percent * 100);
            res = "buff_2020_addhp_" + hp;
        }
        else
        {
            // Takes the first config whose tid and level both match. This lookup runs only at add
            // time, so a later level update does not change the icon.
            foreach (BuffIconData t in BuffConfig.Instance.buffconfigs)
            {
                if (t.tid == b.buff_tid && t.level == b.buff_level)
                {
                    res = t.iconname;
                    break;
                }
            }
        }
        return res;
    }
}

/*
 * Shows and spends the robot's performance points for three upgrades: HP, chassis power and
 * shooting speed. Each upgrade has three level dots. The refresh darkens every dot, lights as many
 * as the level in data.rdata, and shows each upgrade's tip while its level is below 3. F1, F2 and
 * F3 send a GM command naming the robot and the upgrade index when points remain. The panel shows
 * the result only once rdata changes and a later refresh redraws it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUpItem : MonoBehaviour
{
    public Image point_1_blood, point_2_blood, point_3_blood;
    public Image point_1_chasis, point_2_chasis, point_3_chasis;
    public Image point_1_speed, point_2_speed, point_3_speed;
    public GameObject skill_tip_blood, skill_tip_chasis, skilll_tip_speed;
    private float updateTimeSpan;
    private ClientDataManager data;
    public Text leftPointLabel;

    /// <summary>
    /// Upgrade indices sent as the second argument of the performance command.
    /// </summary>
    public const int performance_blood = 0;
    public const int performance_fixPower = 1;
    public const int performance_shootSpeed = 2;

    // Start is called before the first frame update
    void Start()
    {
        updateTimeSpan = 0;
        data = ClientDataManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        updateTimeSpan += Time.deltaTime;
        // The refresh runs on each frame once more than 0.1 s has accumulated. The key checks
        // below run on every frame regardless.
        if (updateTimeSpan > 0.1f)
        {
            DoUpdate();
        }

        if(Input.GetKeyDown(KeyCode.F1))
        {
            OnUpBlood();
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            OnUpChssisPower();
        }

        if (Input.GetKeyDown(KeyCode.F3))
        {
            OnUpShootSpeed();
        }
    }

    void DoUpdate()
    {
        // Darkening first lets a lowered level show correctly, since the checks below only ever
        // light dots.
        SetAllDark();
        leftPointLabel.text = LanguageManager.GetString("PointPanel_AssignablePoints") + " " + data.rdata.current_performance_point;
        // Levels light dots cumulatively: level 2 lights dots 1 and 2 and leaves dot 3 dark.
        if (data.rdata.hpLevel >= 1)
        {
            point_1_blood.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (data.rdata.hpLevel >= 2)
        {
            point_2_blood.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (data.rdata.hpLevel >= 3)
        {
            point_3_blood.sprite = SpriteManager.Get("skillup_point_light");
        }

        if (data.rdata.chassisPowerLevel >= 1)
        {
            point_1_chasis.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (data.rdata.chassisPowerLevel >= 2)
        {
            point_2_chasis.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (data.rdata.chassisPowerLevel >= 3)
        {
            point_3_chasis.sprite = SpriteManager.Get("skillup_point_light");
        }

        if (data.rdata.shootSpeedLevel >= 1)
        {
            point_1_speed.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (data.rdata.shootSpeedLevel >= 2)
        {
            point_2_speed.sprite = SpriteManager.Get("skillup_point_light");
        }
        if (data.rdata.shootSpeedLevel >= 3)
        {
            point_3_speed.sprite = SpriteManager.Get("skillup_point_light");
        }

        // The tip stays visible until the level reaches 3.
        if (data.rdata.hpLevel < 3)
        {
            skill_tip_blood.SetActive(true);
        }else
        {
            skill_tip_blood.SetActive(false);
        }

        if (data.rdata.chassisPowerLevel < 3)
        {
            skill_tip_chasis.SetActive(true);
        }
        else
        {
            skill_tip_chasis.SetActive(false);
        }

        if (data.rdata.shootSpeedLevel < 3)
        {
            skilll_tip_speed.SetActive(true);
        }
        else
        {
            skilll_tip_speed.SetActive(false);
        }
    }

    void SetAllDark()
    {
        point_1_blood.sprite = SpriteManager.Get("skillup_point_dark");
        point_2_blood.sprite = SpriteManager.Get("skillup_point_dark");
        point_3_blood.sprite = SpriteManager.Get("skillup_point_dark");

        point_1_chasis.sprite = SpriteManager.Get("skillup_point_dark");
        point_2_chasis.sprite = SpriteManager.Get("skillup_point_dark");
        point_3_chasis.sprite = SpriteManager.Get("skillup_point_dark");

        point_1_speed.sprite = SpriteManager.Get("skillup_point_dark");
        point_2_speed.sprite = SpriteManager.Get("skillup_point_dark");
        point_3_speed.sprite = SpriteManager.Get("skillup_point_dark");
    }

    private void OnUpBlood()
    {
        // With no points left, no command is sent.
        if (data.rdata.current_performance_point == 0)
        {
            return;
        }

        // For robot ID 3 this sends "-performance 3 0".
        SendGMOrder("-performance {0} {1}", data.rdata.robotID, performance_blood);
    }

    /// <summary>
    /// 底盘
    /// </summary>
    private void OnUpChssisPower()
    {
        if (data.rdata.current_performance_point == 0)
        {
            return;
        }

        SendGMOrder("-performance {0} {1}", data.rdata.robotID, performance_fixPower);
    }

    /// <summary>
    /// 攻速
    /// </summary>
    private void OnUpShootSpeed()
    {
        if (data.rdata.current_performance_point == 0)
        {
            return;
        }

        SendGMOrder("-performance {0} {1}", data.rdata.robotID, performance_shootSpeed);
    }

    void SendGMOrder(string order, params object[] args)
    {

        // The format string must match the arguments. For example, ("-performance {0} {1}", 3, 2)
        // gives "-performance 3 2".
        order = string.Format(order, args);
        GameMangerCommand req = new GameMangerCommand();
        req.cmd = System.Text.Encoding.UTF8.GetBytes(order);
        // The length is the character count cast to a byte. For ASCII text such as these commands
        // it equals the UTF-8 byte count, and it wraps above 255 characters.
        req.len = (byte)order.Length;
        byte[] bytes = ProtoManager.StructToBytes(req);
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, bytes);
    }

}

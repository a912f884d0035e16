/*
 * Drives one team's base status panel from the shared ClientDataManager, picking red (team 0) or
 * blue (team 1) data for the school name, shield armor graphic, HP bar and invincibility overlay.
 * Start picks an initial school icon and subscribes to team logo notifications; Update then polls
 * the shared data about ten times a second and animates a trailing HP bar every frame. Logos
 * received from the server are written back into ClientDataManager, so any panel that starts later
 * begins with the same icon.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class BaseItem : MonoBehaviour
{
    public int team;
    public Text schoolName;
    public Image schoolIcon;
    public Image armorMask;
    public Image armor;
    public Text hpLabel;
    public Image blood;
    public Image bloodbg;
    public Text bloodValue;
    public Image bloodAnimation;
    public Image bloodInvincible;
    [SerializeField]
    public TransAlpha lowBloodEffect;
    public Text shield;



    private ClientDataManager data;
    /// <summary>
    /// Seconds since the last data refresh; DoUpdate resets it to zero.
    /// </summary>
    private float updateTimeSpan = 0;
    /// <summary>
    /// Kept in fields so the decoded logo texture and sprite stay referenced while they are on
    /// screen and cached in ClientDataManager.
    /// </summary>
    Texture2D logoTexture;
    Sprite logo;

    private Regex regex;
    private INotifier notifier;
    void Start()
    {
        notifier = new Notifier(ThreadPool.MainLoop);
        // Matches any character in the CJK ideograph range; the name methods use it to pick
        // shorter length limits for such names.
        regex = new Regex("[\u4e00-\u9fa5]");
        data = ClientDataManager.Instance;
        notifier.AddEvent(ProtoDef.TeamLogoNotify, OnTeamLogoNotify);

        // A cached icon from an earlier logo notification wins over the default sprite for the
        // team.
        if (team == 0)
        {
            schoolIcon.sprite = (data.redSchoolIcon != null) ? data.redSchoolIcon : SpriteManager.Get("red");
        }
        else
        {
            schoolIcon.sprite = (data.blueSchoolIcon != null) ? data.blueSchoolIcon : SpriteManager.Get("blue");
        }
    }
    void Update()
    {
        updateTimeSpan += Time.deltaTime;

        // The data refresh runs at most about every 0.1 s, while UpdateBloodAnimation below still
        // runs each frame so the trailing bar moves smoothly.
        if (updateTimeSpan >= 0.1f)
        {
            DoUpdate();
        }
        UpdateBloodAnimation();
    }

    private void DoUpdate()
    {
        updateTimeSpan = 0f;
        // Only team values 0 and 1 are handled; any other value leaves the panel unchanged.
        if (team == 0)
        {
            UpdateRedSchool();
            UpdateRedShield();
            UpdateRedBlood();
            // This runs after the shield update, so the shield method sees last tick's invincible
            // overlay state when it decides whether to show the HP number.
            UpdateRedInvincibleEffect();
        }
        if (team == 1)
        {
            UpdateBlueSchool();
            UpdateBlueShield();
            UpdateBlueBlood();
            UpdateBlueInvincibleEffect();
        }
    }

    private void UpdateRedSchool()
    {
        var teamName = Utility.TrimString(data.teamInfos[0].team_name);
        var collegeName = Utility.TrimString(data.teamInfos[0].college_name);
        // A name of "default" becomes the localized red team label.
        teamName = teamName == "default" ? LanguageManager.GetString("Message_RedTeam") : teamName;
        collegeName = collegeName == "default" ? LanguageManager.GetString("Message_RedTeam") : collegeName;

        // Names with an ideograph are cut to 9 (college) or 8 (team) characters, other names to 16
        // or 14, and ".." is appended; e.g. a 17-letter Latin college name keeps its first 16
        // letters plus "..".
        if (regex.IsMatch(collegeName))
        {
            if (collegeName.Length > 9)
            {
                collegeName = string.Format("{0}..", collegeName.Substring(0, 9));
            }
        }
        else
        {
            if (collegeName.Length > 16)
            {
                collegeName = string.Format("{0}..", collegeName.Substring(0, 16));
            }
        }

        if (regex.IsMatch(teamName))
        {
            if (teamName.Length > 8)
            {
                teamName = string.Format("{0}..", teamName.Substring(0, 8));
            }
        }
        else
        {
            if (teamName.Length > 14)
            {
                teamName = string.Format("{0}..", teamName.Substring(0, 14));
            }
        }
        // Red shows team then college; the blue method shows college then team.
        schoolName.text = string.Format("{0}   {1}", teamName, collegeName);
    }
    private void UpdateRedShield()
    {
        shield.text = $"{data.baseShield.redShield}";
        // The armor is hidden when there is no shield flag, the shield is 0, or the entry with key
        // 11 reports survivalState true; the HP number then shows only if the invincible overlay
        // is not active.
        if (data.baseShield.redHasShield == 0 || data.baseShield.redShield == 0 || data.robotsData[11].robotStatus.survivalState)
        {
            armorMask.gameObject.SetActive(false);
            bloodValue.gameObject.SetActive(!bloodInvincible.gameObject.activeSelf);
        }
        else
        {
            bloodValue.gameObject.SetActive(false);
            armorMask.gameObject.SetActive(true);
            if (data.baseShield.redShield == 500)
            {
                // A full shield of 500 uses fixed positions, close to what the formula below would
                // give at 500.
                armorMask.rectTransform.localPosition = new Vector3(-180, 0f, 0f);
                armor.rectTransform.localPosition = new Vector3(3.1f, -2.7f, 0);
            }
            else
            {
                int tempShield = data.baseShield.redShield;
                // Values from 1 to 99 are raised to 100 so a small shield still shows a visible
                // piece of armor.
                if (tempShield < 100 && tempShield > 0)
                {
                    tempShield = 100;
                }
                Vector3 armorPos = new Vector3();
                // Worked example for shield 250: armor x = 250/500*28+3.1 = 17.1, y = -16+8-2.7 =
                // -10.7, mask x = -211+15 = -196.
                armorPos.x = (500 - tempShield) / 500f * 28f + 3.1f;
                armorPos.y = -16 + tempShield / 500f * 16f - 2.7f;
                armor.rectTransform.localPosition = armorPos;
                Vector3 maskPos = new Vector3();
                maskPos.x = -211 + tempShield / 500f * 30;
                maskPos.y = 0;
                armorMask.rectTransform.localPosition = maskPos;
            }
        }
    }
    private void UpdateRedBlood()
    {
        int hp = data.robotsData[10].curHP;
        int fixhp = data.robotsData[10].fixHP;
        // A zero max HP also takes this branch, so the width formula below never divides by zero.
        if (hp == 0 || fixhp == 0)
        {
            bloodAnimation.gameObject.SetActive(false);
            blood.rectTransform.sizeDelta = Vector2.zero;
        }
        else if (hp == fixhp)
        {
            if (lowBloodEffect.running)
            {
                lowBloodEffect.StopAndFull();
            }
            blood.rectTransform.sizeDelta = new Vector2(880, 80);
            bloodAnimation.gameObject.SetActive(false);
            blood.sprite = SpriteManager.Get("red_base_blood_top_full");
        }
        else
        {
            // Width runs from 39 up toward 880; e.g. hp 1500 of 5000 gives 0.3*841+39 = 291.3.
            blood.rectTransform.sizeDelta = new Vector2(hp * 1f / fixhp * 841f + 39f, 80);
            // At or below 20% (1000 of 5000) the trailing bar is hidden and the pulsing low-HP
            // effect starts once; above it the effect is stopped.
            if (hp <= fixhp * 0.2f)
            {
                bloodAnimation.gameObject.SetActive(false);
                if (!lowBloodEffect.running)
                {
                    lowBloodEffect.StartByOne();
                }
                blood.sprite = SpriteManager.Get("red_base_blood_middle_lowhp_0");
            }
            else
            {
                bloodAnimation.gameObject.SetActive(true);
                if (lowBloodEffect.running)
                {
                    lowBloodEffect.StopAndFull();
                }
                blood.sprite = SpriteManager.Get("red_base_blood_top");
            }
        }
        bloodValue.text = hp.ToString();
    }
    private void UpdateRedInvincibleEffect()
    {
        if (Utility.CheckInvincibleBuffExist(10))
        {
            this.bloodInvincible.gameObject.SetActive(true);
        }
        else
        {
            this.bloodInvincible.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Handles a logo notification only when its team id matches this panel.
    /// </summary>
    void OnTeamLogoNotify(RecvProtoEvent ev)
    {
        // A nonzero length means encoded image data; a zero length resets the icon to the team
        // default.
        var p = (S1ProtoTeamLogoNotify)ev.proto;
        if (this.team == p.teamid)
        {
            if (p.dataLen != 0)
            {
                try
                {
                    logoTexture = new Texture2D(128, 128);
                    // The bytes are read as GB2312 text, NUL padding is trimmed, and the Base64
                    // text is decoded into image file bytes; the local name shadows the data
                    // field, hence this.data below.
                    var data = System.Text.Encoding.GetEncoding("gb2312").GetString(p.data).Trim('\0');
                    var imgdata = Convert.FromBase64String(data);
                    // LoadImage replaces the 128x128 placeholder size with the image's own
                    // dimensions.
                    logoTexture.LoadImage(imgdata);
                    logo = Sprite.Create(logoTexture, new Rect(0, 0, logoTexture.width, logoTexture.height), new Vector2(0, 0));
                    schoolIcon.sprite = logo;
                    if (team == 0)
                    {
                        this.data.redSchoolIcon = logo;
                    }
                    else
                    {
                        this.data.blueSchoolIcon = logo;
                    }
                    Resources.UnloadUnusedAssets();
                }
                catch (Exception e)
                {
                    Debuger.LogError(DebugLogEnum.GAMESERVICE, string.Format("校徽同步错误 {0} {1}", e.Message, e.StackTrace));
                }
            }
            else
            {
                if (team == 0)
                {
                    data.redSchoolIcon = SpriteManager.Get("red");
                    schoolIcon.sprite = data.redSchoolIcon;
                }
                else
                {
                    data.blueSchoolIcon = SpriteManager.Get("blue");
                    schoolIcon.sprite = data.blueSchoolIcon;
                }
            }
        }
    }
    private void UpdateBlueSchool()
    {
        var teamName = Utility.TrimString(data.teamInfos[1].team_name);
        var collegeName = Utility.TrimString(data.teamInfos[1].college_name);
        // Mirror of UpdateRedSchool with the blue label and blue team info; only the output order
        // differs.
        teamName = teamName == "default" ? LanguageManager.GetString("Message_BlueTeam") : teamName;
        collegeName = collegeName == "default" ? LanguageManager.GetString("Message_BlueTeam") : collegeName;

        if (regex.IsMatch(collegeName))
        {
            if (collegeName.Length > 9)
            {
                collegeName = string.Format("{0}..", collegeName.Substring(0, 9));
            }
        }
        else
        {
            if (collegeName.Length > 16)
            {
                collegeName = string.Format("{0}..", collegeName.Substring(0, 16));
            }
        }

        if (regex.IsMatch(teamName))
        {
            if (teamName.Length > 8)
            {
                teamName = string.Format("{0}..", teamName.Substring(0, 8));
            }
        }
        else
        {
            if (teamName.Length > 14)
            {
                teamName = string.Format("{0}..", teamName.Substring(0, 14));
            }
        }
        schoolName.text = string.Format("{0}   {1}", collegeName, teamName);
    }
    private void UpdateBlueShield()
    {
        shield.text = $"{data.baseShield.blueShield}";
        // Same rules as the red shield, but the survival check reads the entry with key 111.
        if (data.baseShield.blueHasShield == 0 || data.baseShield.blueShield == 0 || data.robotsData[111].robotStatus.survivalState)
        {
            armorMask.gameObject.SetActive(false);
            bloodValue.gameObject.SetActive(!bloodInvincible.gameObject.activeSelf);
        }
        else
        {
            armorMask.gameObject.SetActive(true);
            bloodValue.gameObject.SetActive(false);
            if (data.baseShield.blueShield == 500)
            {
                armorMask.rectTransform.localPosition = new Vector3(180, 0f, 0f);
                armor.rectTransform.localPosition = new Vector3(-3.1f, -2.7f, 0);
            }
            else
            {
                Vector3 armorPos = new Vector3();
                int tempShield = data.baseShield.blueShield;
                if (tempShield < 100 && tempShield > 0)
                {
                    tempShield = 100;
                }
                // Mirrored for the right side: for shield 250, armor x = -(250/500*28)-3.1 =
                // -17.1, y = -10.7, mask x = 180+15 = 195; at 500 the mask formula gives 180, the
                // same as the fixed position.
                armorPos.x = (500 - tempShield) / 500f * -28f - 3.1f;
                armorPos.y = -16 + tempShield / 500f * 16f - 2.7f;
                armor.rectTransform.localPosition = armorPos;
                Vector3 maskPos = new Vector3();
                maskPos.x = 180 + (500 - tempShield) / 500f * 30;
                maskPos.y = 0;
                armorMask.rectTransform.localPosition = maskPos;
            }
        }
    }
    /// <summary>
    /// Same thresholds and widths as UpdateRedBlood, reading the entry with key 110 and blue
    /// sprites.
    /// </summary>
    private void UpdateBlueBlood()
    {
        int hp = data.robotsData[110].curHP;
        int fixhp = data.robotsData[110].fixHP;
        if (hp == 0 || fixhp == 0)
        {
            bloodAnimation.gameObject.SetActive(false);
            blood.rectTransform.sizeDelta = Vector2.zero;
        }
        else if (hp == fixhp)
        {
            if (lowBloodEffect.running)
            {
                lowBloodEffect.StopAndFull();
            }
            bloodAnimation.gameObject.SetActive(false);
            blood.sprite = SpriteManager.Get("blue_base_blood_top_full");
            blood.rectTransform.sizeDelta = new Vector2(880, 80);
        }
        else
        {
            blood.rectTransform.sizeDelta = new Vector2(hp * 1f / fixhp * 841f + 39f, 80);
            if (hp <= fixhp * 0.2f)
            {
                bloodAnimation.gameObject.SetActive(false);
                if (!lowBloodEffect.running)
                {
                    lowBloodEffect.StartByOne();
                }
                blood.sprite = SpriteManager.Get("blue_base_blood_middle_lowhp_0");
            }
            else
            {
                bloodAnimation.gameObject.SetActive(true);
                if (lowBloodEffect.running)
                {
                    lowBloodEffect.StopAndFull();
                }
                blood.sprite = SpriteManager.Get("blue_base_blood_top");
            }
        }
        bloodValue.text = $"{hp}";
    }
    private void UpdateBlueInvincibleEffect()
    {
        if (Utility.CheckInvincibleBuffExist(110))
        {
            this.bloodInvincible.gameObject.SetActive(true);
        }
        else
        {
            this.bloodInvincible.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Makes bloodAnimation trail the real bar: it snaps to the bar when the bar is empty or wider,
    /// otherwise it closes 1/50 of the gap each frame and stops once the gap is 0.1 or less. For
    /// example, a gap of 100 shrinks by 2, then by 1.96, and so on.
    /// </summary>
    private void UpdateBloodAnimation()
    {
        bloodAnimation.color = blood.color;
        Vector2 bloodSize = blood.rectTransform.sizeDelta;
        Vector2 bloodAnimationSize = bloodAnimation.rectTransform.sizeDelta;
        float interval = (bloodAnimationSize.x - bloodSize.x) / 50;
        if (bloodSize.x == 0 || bloodAnimationSize.x < bloodSize.x)
        {
            bloodAnimation.rectTransform.sizeDelta = bloodSize;
        }
        else
        {
            if (bloodAnimationSize.x - bloodSize.x <= 0.1f)
            {
                return;
            }
            bloodAnimationSize.x -= 1 * interval;
            bloodAnimation.rectTransform.sizeDelta = bloodAnimationSize;
        }
    }
    void OnDestroy()
    {
    }
}

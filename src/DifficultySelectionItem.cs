/*
 * Drives one selectable row in an exchange level list. Start caches the row's child Image and Text
 * components, fills the labels from values that SetData must already have stored, and hooks the
 * row's Button to OnBtnOnCheck. A row can be selected only while the parent ExchangePanel2023's
 * total exchanged coin is below this row's uplimit. Clicking a selectable row reports levelindex
 * to that panel, and Update greys the row out on any frame the limit is reached.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class DifficultySelectionItem : MonoBehaviour {
    Image check;
    Image gold_icon;
    Image silver_icon;
    Text level;
    Text gold_label;
    Text silver_label;

    Button btnOnCheck;//关卡选择按钮

    Image BG;
    Color checked_blue = new Color(11 / 255f, 215 / 255f, 247 / 255f);
    Color checked_grey_bg = new Color(100 / 255f, 100 / 255f, 100 / 255f);
    Color hover_grey = new Color(46 / 255f, 46 / 255f, 46 / 255f);
    Color disable_grey = new Color(125 / 255f, 125 / 255f, 125 / 255f);
    Color hide = new Color(1f, 1f, 1f, 0);

    int levelindex;
    string level_str;
    int goldnum;
    int silvernum;
    int uplimit;//兑换的钱币上限
    /// <summary>
    /// Visual state: 0 disabled, 1 checked, 2 unchecked. Each Set method returns early when the row
    /// is already in its state, so repeated calls from Update repaint nothing.
    /// </summary>
    int cur_state;
    ExchangePanel2023 parentpanel;
    private void Start() {
        check = this.transform.Find("check").GetComponent<Image>();
        gold_icon = this.transform.Find("gold_icon").GetComponent<Image>();
        silver_icon = this.transform.Find("silver_icon").GetComponent<Image>();
        level = this.transform.Find("level").GetComponent<Text>();
        gold_label = this.transform.Find("gold_coin").GetComponent<Text>();
        silver_label = this.transform.Find("silver_coin").GetComponent<Text>();

        btnOnCheck= transform.GetComponent<Button>();
        btnOnCheck.onClick.AddListener(OnBtnOnCheck);

        BG = this.transform.GetComponent<Image>();
        // Assumes the row sits exactly four levels below the object that carries
        // ExchangePanel2023. Moved anywhere else, GetComponent finds nothing and every selection
        // check here fails.
        parentpanel = transform.parent.parent.parent.parent.GetComponent<ExchangePanel2023>();
        // SetData has to run before Start; otherwise these labels are built from unset fields.
        level.text = level_str;
        gold_label.text = goldnum + LanguageManager.GetString("Exchange_Gold");
        silver_label.text= silvernum + LanguageManager.GetString("Exchange_Gold");
        // cur_state is set to 0 first so that SetUnChecked, which skips only when already at 2,
        // runs and paints the unchecked colours.
        cur_state = 0;
        BG.color = hide;
        SetUnChecked();
    }
    private void OnBtnOnCheck() {
        if (CheckCanSelect()) {
            parentpanel.SetCurSelected(levelindex);
        }
    }
    public void Init() {
        SetUnChecked();
        // A row that has hit the limit is disabled unless it is the panel's current selection,
        // which keeps its unchecked look.
        if (!CheckCanSelect()&&parentpanel.GetCurSelected()!=levelindex) {
            SetDisable();
        }
    }
    public void SetDisable() {
        if (cur_state == 0) {
            return;
        }
        gold_icon.color = disable_grey;
        silver_icon.color = disable_grey;
        check.color = disable_grey;
        gold_label.color = disable_grey;
        silver_label.color = disable_grey;
        level.color = disable_grey;
        cur_state = 0;
        // The check mark is greyed along with the rest and then hidden, so a disabled row shows no
        // check.
        BG.color = hide;
        check.color = hide;
    }
    public void SetChecked() {
        if (cur_state == 1) {
            return;
        }
        gold_icon.color = Color.white;
        silver_icon.color = Color.white;
        check.color = Color.white;
        gold_label.color = checked_blue;
        silver_label.color = checked_blue;
        level.color = checked_blue;
        cur_state = 1;
        BG.color = hover_grey;
    }
    public void SetUnChecked() {
        if (cur_state == 2) {
            return;
        }
        gold_icon.color= Color.white;
        silver_icon.color = Color.white;
        check.color = hide;
        gold_label.color = Color.white;
        silver_label.color = Color.white;
        level.color = Color.white;
        cur_state = 2;
        BG.color = hide;
    }
    public void SetData(int _levelindex,string _level,int _silvernum,int _goldnum,int _uplimit) {
        levelindex = _levelindex;
        level_str = _level;
        goldnum = _goldnum;
        silvernum = _silvernum;
        uplimit = _uplimit;

    }

    public bool CheckCanSelect() {
        // Example: a total of 300 with uplimit 500 gives true. At exactly 500 the strict
        // comparison fails and the row can no longer be selected.
        if (parentpanel.GetTotalExchangeCoin() < uplimit) {
            return true;
        }
        return false;
    }
    public bool CheckSelected(int level) {
        if (level == levelindex) {
            return true;
        }
        return false;
    }

    // Update is called once per frame
    void Update() {
        // Runs every frame and never re-enables the row, so leaving the disabled state needs an
        // explicit SetChecked or SetUnChecked call, such as the one Init makes.
        if (!CheckCanSelect()) {
            SetDisable();
        }
    }
}

/*
 * Static helpers shared by the UI. They cover cursor and input locking, team tests from robot ids,
 * localized robot names, buff lookups on ClientDataManager's robot data, and sending formatted GM
 * commands to the server.
 */
using UnityEngine;

/// <summary>
/// 公共工具方法
/// </summary>
public static class Utility
{
    /// <summary>
    /// Shows and frees the cursor for a popup, or hides and locks it; the robot takes no user
    /// input while the cursor is shown.
    /// </summary>
    public static void SetCursorVisible(PopType type, bool visible)
    {
        Cursor.visible = visible;
        Cursor.lockState = visible ? CursorLockMode.None : CursorLockMode.Locked;
        // Input reading is always the opposite of cursor visibility, so every popup that shows the
        // cursor must hide it again to restore control.
        GameManager.Instance.bReadUserInput = !visible;
    }

    public static string GetGB2312FromBase64(string base64)
    {
        return UserIDConvertor.GetGB2312FromBase64(base64);
    }

    //红方 1..11 为 0，蓝方 101..111 为 1
    public static int GetTeamByRobotId(int robotId)
    {
        // Every id below 100 counts as red and every other id as blue, with no range check.
        return robotId < 100 ? 0 : 1;
    }

    //GM 指令：按格式生成后发给服务器
    public static void SendGMOrder(string order, params object[] args)
    {
        // The arguments are formatted into order first, so the command sent is the final text.
        order = string.Format(order, args);
        GameMangerCommand req = new GameMangerCommand();
        req.cmd = System.Text.Encoding.UTF8.GetBytes(order);
        // len is the character count of the formatted string cast to byte; for example, "hp 1"
        // gives 4.
        req.len = (byte)order.Length;
        UINetManager.Instance.SendProto(ProtoDef.GMCommand, ProtoManager.StructToBytes(req));
    }

    //消息与遮罩
    public static bool BelongSameTeam(int robotIdA, int robotIdB)
    {
        // Compares only the team each id falls in, so any two ids below 100 match.
        return GetTeamByRobotId(robotIdA) == GetTeamByRobotId(robotIdB);
    }

    //如 "红方3号步兵"；不是 1..7 号机器人时为空串
    public static string GetRobotNameFromRobotID(int robotId)
    {
        string[] names = { "Robot_Hero", "Robot_Engineer", "Robot_Standard", "Robot_Standard", "Robot_Standard", "Message_RobotAir", "Message_RobotGuard" };
        // For example, 105 gives number 5, the blue label and the Robot_Standard string, while 203
        // passes the 1 to 7 check but is rejected because it is above 107.
        int no = robotId % 100;
        if (no < 1 || no > 7 || robotId > 107)
        {
            return "";
        }
        return LanguageManager.GetString(robotId < 100 ? "Message_Red" : "Message_Blue") + no + "号" + LanguageManager.GetString(names[no - 1]);
    }

    //机器人身上某类 buff，没有时为 null
    public static BuffData GetBuffByRobotID(int robotId, int buffType)
    {
        // Returns the first matching slot, looking robotsData up by the raw robot id.
        foreach (BuffData buff in ClientDataManager.Instance.robotsData[robotId].buffSlots)
        {
            if (buff.buff_tid == buffType)
            {
                return buff;
            }
        }
        return null;
    }

    //去掉名字首尾的空白，空名为 ""
    public static string TrimString(string str)
    {
        // Null becomes an empty string instead of throwing.
        return str == null ? string.Empty : str.Trim();
    }

    //机器人身上有无敌 buff：防御加成（tid 10017）达到 100%
    public static bool CheckInvincibleBuffExist(int robotId)
    {
        foreach (BuffData buff in ClientDataManager.Instance.robotsData[robotId].buffSlots)
        {
            // Only the first comma-separated value of msg_params is parsed; for example, "100,30"
            // counts and "99.5" does not.
            if (buff.buff_tid == 10017 && buff.msg_params != null && float.TryParse(buff.msg_params.Split(',')[0], out float percent) && percent >= 100)
            {
                return true;
            }
        }
        return false;
    }
}

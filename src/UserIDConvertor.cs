/*
 * Stateless conversions between robot ids and array indexes, and between text and Base64-wrapped
 * GB2312 bytes.
 */
using System;
using System.Text;

/// <summary>
/// 机器人 id 与协议数组下标的换算，以及 Base64(GB2312) 文本的编解码
/// </summary>
public static class UserIDConvertor
{
    //红方 1..11 对应下标 0..10，蓝方 101..111 对应 11..21
    public static int GetRobotIndexByID(int id)
    {
        // For example, 3 becomes 2 and 103 becomes 13; GetRobotIDByIndex reverses this, so 13
        // gives back 103.
        return id < 100 ? id - 1 : id - 101 + 11;
    }

    public static int GetRobotIDByIndex(int index)
    {
        return index < 11 ? index + 1 : index - 11 + 101;
    }

    public static string GetGB2312FromBase64(string base64)
    {
        // Convert.FromBase64String throws FormatException on malformed Base64 input.
        return Encoding.GetEncoding("gb2312").GetString(Convert.FromBase64String(base64));
    }

    public static string GetBase64FromStr(string text)
    {
        return Convert.ToBase64String(Encoding.GetEncoding("gb2312").GetBytes(text));
    }
}

/*
 * Looks up interface text by key. It reads the whole table on the first call and serves later
 * calls from memory. A missing key is logged and returned unchanged.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 界面文本：StreamingAssets/Language.txt，每行 "键=文本"
/// </summary>
public static class LanguageManager
{
    private static Dictionary<string, string> m_texts;

    public static string GetString(string key)
    {
        if (m_texts == null)
        {
            m_texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "Language.txt")))
            {
                int eq = line.IndexOf('=');
                // Splits at the first '=', so text may contain '='; lines with no '=' or an empty
                // key are skipped, and a repeated key keeps its last line.
                if (eq > 0)
                {
                    m_texts[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            }
        }
        if (m_texts.TryGetValue(key, out string text))
        {
            return text;
        }
        Debuger.LogError(DebugLogEnum.GAMESERVICE, "缺少文本 " + key);
        return key;
    }
}

/*
 * Loads the buff icon table once, on the first access of Instance, from a text file under
 * StreamingAssets. Each line loses everything after '#', is split on commas, and becomes one entry
 * only when it has exactly three fields.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// buff 图标表：StreamingAssets/BuffConfig.txt，每行 "tid,level,iconname"
/// </summary>
public class BuffConfig
{
    private static BuffConfig m_instance;
    public static BuffConfig Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new BuffConfig();
            }
            return m_instance;
        }
    }

    public List<BuffIconData> buffconfigs = new List<BuffIconData>();

    private BuffConfig()
    {
        foreach (string line in File.ReadAllLines(Path.Combine(Application.streamingAssetsPath, "BuffConfig.txt")))
        {
            string[] cols = line.Split('#')[0].Split(',');
            if (cols.Length == 3)
            {
                // tid and level must parse as integers or the constructor throws; e.g. "3,1,icon_a
                // # note" gives tid 3, level 1, iconname "icon_a".
                buffconfigs.Add(new BuffIconData { tid = int.Parse(cols[0]), level = int.Parse(cols[1]), iconname = cols[2].Trim() });
            }
        }
    }
}

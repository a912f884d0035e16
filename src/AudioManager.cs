/*
 * Plays sounds by name through one lazily created shared instance. PlayByName looks the name up in
 * a cache, creating and storing an empty AudioClip on the first request, and then logs it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按名称播放音效（音频资源为空白占位）
/// </summary>
public class AudioManager
{
    private static AudioManager m_Ins;
    public static AudioManager GetInstance()
    {
        if (m_Ins == null)
        {
            m_Ins = new AudioManager();
        }
        return m_Ins;
    }

    private readonly Dictionary<string, AudioClip> m_clips = new Dictionary<string, AudioClip>();

    //最近播放的音效
    public AudioClip playing;

    public void PlayByName(string name, bool loop)
    {
        // A later call with the same name reuses the clip made by the first, so playing refers to
        // one object per name.
        if (!m_clips.TryGetValue(name, out playing))
        {
            playing = new AudioClip { name = name };
            m_clips.Add(name, playing);
        }
        Debuger.Log(DebugLogEnum.GAMESERVICE, "播放音效 " + name);
    }
}

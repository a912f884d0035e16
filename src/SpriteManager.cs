/*
 * Caches one blank 1×1 sprite per name, creating it on first request, so repeated calls with the
 * same name return the same Sprite. Null or empty names return null and are never cached.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 按名称取图片；同名总是同一个对象（美术资源为空白占位）
/// </summary>
public static class SpriteManager
{
    private static readonly Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();

    public static Sprite Get(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;    //没有图标名（如 buff 无对应图标）
        }
        if (!m_sprites.TryGetValue(name, out Sprite sprite))
        {
            sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
            sprite.name = name;
            m_sprites.Add(name, sprite);
        }
        return sprite;
    }
}

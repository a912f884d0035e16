// Stand-in for UnityEngine (see README.md): assets are blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    static class Asset
    {
        internal static bool IsAssetType(Type t)
        {
            return typeof(Sprite).IsAssignableFrom(t) || typeof(Texture).IsAssignableFrom(t) || typeof(Material).IsAssignableFrom(t) || typeof(AudioClip).IsAssignableFrom(t) || typeof(Font).IsAssignableFrom(t);
        }

        internal static Object Blank(Type t, string name)
        {
            Object o = t == typeof(Texture) ? new Texture2D(1, 1) : (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] m_data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class ImageConversion
    {
        /// <summary>Keeps the bytes; the size is read from a PNG header when there is one.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            tex.m_data = data;
            // Only a PNG signature counts here, so JPG data gives false, unlike Unity, which also
            // decodes JPG.
            bool png = data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            if (png)
            {
                tex.width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                tex.height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            }
            return png;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot argument is dropped in this stub, whereas a Unity sprite keeps it.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Material : Object
    {
        readonly HashSet<string> m_keywords = new HashSet<string>();

        public void EnableKeyword(string keyword) { m_keywords.Add(keyword); }

        public void DisableKeyword(string keyword) { m_keywords.Remove(keyword); }

        public bool IsKeywordEnabled(string keyword) { return m_keywords.Contains(keyword); }
    }

    public class AudioClip : Object
    {
    }

    public class Font : Object
    {
    }
}

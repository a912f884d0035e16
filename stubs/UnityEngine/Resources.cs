// Stand-in for UnityEngine (see README.md): Resources.Load reads a plain view file,
// Resources/<path>.prefab beside the program, into a prefab that is not in the scene. One object
// a line, children indented by two spaces:
//   name: Component Component...      (class names from UnityEngine, UnityEngine.UI or the scripts)
//   field = Other/Prefab/Path         (a serialized field of the object above: another prefab,
//                                      or a plain value for a field that is not an engine object;
//                                      a Color as "r g b a"; for a property of an engine
//                                      component: alpha = 0)
//   field = . | ./child/path          (an object of this view: the one above, or its descendant)
// '#' starts a comment.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_loaded = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static Object Load(string path)
        {
            if (!s_loaded.TryGetValue(path, out GameObject prefab))
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ".prefab");
                prefab = File.Exists(file) ? Build(File.ReadAllLines(file)) : null;
                s_loaded[path] = prefab;
            }
            return prefab;
        }

        public static void UnloadUnusedAssets() { }

        static GameObject Build(string[] lines)
        {
            List<(GameObject go, string[] types)> objects = new List<(GameObject, string[])>();
            List<(GameObject go, string field, string path)> refs = new List<(GameObject, string, string)>();
            Stack<(int indent, GameObject go)> parents = new Stack<(int, GameObject)>();
            foreach (string raw in lines)
            {
                string line = raw.Split('#')[0].TrimEnd();
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                int indent = line.Length - line.TrimStart().Length;
                while (parents.Count > 0 && parents.Peek().indent >= indent)
                {
                    parents.Pop();
                }
                if (line.Contains('='))
                {
                    string[] kv = line.Split('=');
                    refs.Add((parents.Peek().go, kv[0].Trim(), kv[1].Trim()));
                    continue;
                }
                string[] parts = line.Trim().Split(':');
                GameObject go = new GameObject(parts[0].Trim(), true);
                if (parents.Count > 0)
                {
                    go.transform.SetParent(parents.Peek().go.transform, false);
                }
                parents.Push((indent, go));
                objects.Add((go, parts.Length > 1 ? parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0]));
            }

            // Children's components first, so that their parents' fields find them; the
            // prefab references before the remaining fields are wired.
            List<Component> added = new List<Component>();
            foreach ((GameObject go, string[] types) in Enumerable.Reverse(objects))
            {
                foreach (string name in types)
                {
                    Type t = FindType(name);
                    added.Add(go.GetComponent(t) ?? go.AddComponent(t, false));
                }
            }
            foreach ((GameObject go, string field, string path) in refs)
            {
                foreach (Component c in go.m_components)
                {
                    System.Reflection.FieldInfo f = c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                    if (f != null && typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(c, Serialization.As(path.StartsWith(".") ? InView(go, path) : (GameObject)Load(path), f.FieldType));
                    }
                    else if (f != null)
                    {
                        f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, path) : f.FieldType == typeof(Color) ? ParseColor(path) : Convert.ChangeType(path, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                    // a serialized value an engine component keeps in a property (CanvasGroup.alpha...)
                    else if (c.GetType().GetProperty(field) is System.Reflection.PropertyInfo p && p.CanWrite)
                    {
                        p.SetValue(c, Convert.ChangeType(path, p.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            foreach (Component c in added)
            {
                Serialization.WireFields(c);
            }
            return objects[0].go;
        }

        // The scripts' classes live in Assembly-CSharp, as in Unity.
        static Type FindType(string name)
        {
            Type t = Type.GetType(name + ", Assembly-CSharp") ?? typeof(Object).Assembly.GetType("UnityEngine." + name) ?? typeof(Object).Assembly.GetType("UnityEngine.UI." + name);
            return t ?? throw new TypeLoadException("no component class " + name);
        }

        // A Color field's value: "r g b a", each 0..1.
        static object ParseColor(string value)
        {
            float[] v = value.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Color(v[0], v[1], v[2], v[3]);
        }

        // "." is the object holding the field, "./a/b" its descendant, as an inspector could point them.
        static GameObject InView(GameObject go, string path)
        {
            return path == "." ? go : go.transform.Find(path.Substring(2)).gameObject;
        }
    }
}

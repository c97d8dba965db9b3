// Part of the Unity engine stand-in: Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>There are no assets, so Load answers with placeholders: an empty prefab (its missing children and components
    /// made when asked for), a blank texture or sprite. The same path gives the same object again.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object o;
            if (s_Loaded.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject prefab = StandIn.Placeholder(name, null);
                prefab.m_Asset = true;
                StandIn.s_Roots.Remove(prefab);
                o = systemTypeInstance.IsSubclassOf(typeof(Component)) ? (Object)prefab.GetComponent(systemTypeInstance) : prefab;
            }
            else if (systemTypeInstance == typeof(Sprite)) o = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            else if (typeof(Texture).IsAssignableFrom(systemTypeInstance)) o = new Texture2D(2, 2);
            else return null;
            o.m_Name = name;
            s_Loaded[key] = o;
            return o;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}

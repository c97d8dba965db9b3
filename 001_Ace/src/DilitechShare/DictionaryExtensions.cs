// DilitechShare: the maker's shared helpers for collections (the members the app calls).
using System.Collections.Generic;

namespace DilitechShare
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// 按key删除: destroys the entry's value when it is a Unity object (a loading box, a queued
        /// object) and removes the key. A missing key does nothing.
        /// </summary>
        public static void Destroy<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key)
        {
            TValue value;
            if (!dic.TryGetValue(key, out value))
            {
                return;
            }
            UnityEngine.Object obj = value as UnityEngine.Object;
            if (obj != null)
            {
                UnityEngine.Object.Destroy(obj);
            }
            dic.Remove(key);
        }
    }
}

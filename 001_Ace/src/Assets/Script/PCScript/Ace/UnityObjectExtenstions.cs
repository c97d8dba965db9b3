/*
 * Extension methods on any Unity object for confirm, alert and toast prompts. Confirm always
 * returns true, Alert and Toast do nothing, and ShortToast forwards to Toast with a fixed
 * five-second duration.
 */
using UnityEngine;
using System;
using LitJson;
using DilitechUnityShare;

namespace Assets.Script.PCScript.Ace
{
    public static class UnityObjectExtenstions
    {
        public static bool Confirm(this UnityEngine.Object a, string msg, string title)
        {
            return true;
        }

        public static void Alert(this UnityEngine.Object a, string msg, string title)
        {

        }

        public static void Toast(this UnityEngine.Object a, string msg, TimeSpan  timeSpan)
        {

        }

        public static void ShortToast(this UnityEngine.Object a, string msg)
        {
            TimeSpan t = TimeSpan.FromSeconds(5);
            Toast(a, msg, t);
        }

    }

}

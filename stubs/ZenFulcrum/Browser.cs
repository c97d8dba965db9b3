// Stand-in for the ZenFulcrum embedded browser, a renderer: it draws nothing. It records the URL it
// is given, shows it as its text, and raises its navigation events as a page load starts and, one
// frame later, ends.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZenFulcrum.EmbeddedBrowser
{
    public class Browser : MonoBehaviour
    {
        private string url = string.Empty;

        public event Action onNavStateChange = () => { };
        public event Action onTextureUpdated = () => { };

        /// <summary>True from the moment a URL is set until the page has loaded.</summary>
        public bool IsLoadingRaw { get; private set; }

        public string Url
        {
            get { return url; }
            set
            {
                url = value;
                (GetComponent<Text>() ?? gameObject.AddComponent<Text>()).text = value;
                IsLoadingRaw = true;
                onNavStateChange();
            }
        }

        void Update()
        {
            if (!IsLoadingRaw) return;
            IsLoadingRaw = false;
            onNavStateChange();
            onTextureUpdated();
        }
    }

    public static class BrowserNative
    {
        public struct RenderData
        {
            public IntPtr pixels;
            public int w;
            public int h;
        }

        public delegate RenderData GetImageFunc(int browserId, bool forceUpdate);

        /// <summary>The native side asks this for a browser's latest image; nothing asks here.</summary>
        public static GetImageFunc zfb_getImage;
    }
}

// Stand-in for the AdMob plug-in, which can't be reached here: it keeps the names of the native banners
// that show and logs each one shown or removed.
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public class Admob
    {
        static readonly Admob instance = new Admob();
        public readonly HashSet<string> banners = new HashSet<string>();

        public static Admob Instance() => instance;

        public void showNativeBannerRelative(AdSize size, int position, int marginY, string unitId, string name)
        {
            if (banners.Add(name))
                Debug.Log("Banner " + name + " shows");
        }

        public void removeNativeBanner(string name)
        {
            if (banners.Remove(name))
                Debug.Log("Banner " + name + " removed");
        }
    }

    public class AdSize
    {
        public AdSize(int width, int height) { }
    }

    public static class AdPosition
    {
        public const int TOP_CENTER = 1, BOTTOM_CENTER = 2;
    }
}

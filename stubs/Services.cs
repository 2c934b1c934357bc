// Stand-ins for outside services that are not rebuilt: Unity Ads (no ad network is reached: an ad
// "shown" is a printed line), URP's Light2D (nothing is drawn) and the anti-addiction (age check)
// service, which can't be reached, so TestAntiAddiction.flag stays false and the check stays in force.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static bool ready;

        public static void Initialize(string gameId, bool testMode)
        {
            ready = true;
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show()
        {
            Console.WriteLine("ad shown");
        }
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }
}

public class TestAntiAddiction : UnityEngine.MonoBehaviour
{
    public bool flag;
}

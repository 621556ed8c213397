// Stand-in for the ad SDKs (banner and interstitial manager, rewarded video), which no registry
// here serves and which are not rebuilt: each call prints a line; the rewarded video reports
// that it was watched to the end.
using System;

namespace AdExtension
{
    public class Singleton<T> where T : class, new()
    {
        static T instance;
        public static T Instance { get { return instance ?? (instance = new T()); } }
    }
}

public class AdManager
{
    public static AdManager Instance { get; } = new AdManager();

    static void Print(string call, string name = null) { Console.WriteLine("ad: " + call + (name == null ? "" : " " + name)); }

    public void Init() { Print("Init"); }
    public void BannerShow(string name) { Print("BannerShow", name); }
    public void BannerHide(string name) { Print("BannerHide", name); }
    public void RectanShow(string name) { Print("RectanShow", name); }
    public void RectangleHide(string name) { Print("RectangleHide", name); }
}

public static class AdUtility
{
    public static bool IsAd { get { return true; } }
}

public class AdInterstitial : AdExtension.Singleton<AdInterstitial>
{
    public void InterstitialShow() { Console.WriteLine("ad: InterstitialShow"); }
    public void StageSelectAdShow() { Console.WriteLine("ad: StageSelectAdShow"); }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: Show " + placementId);
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

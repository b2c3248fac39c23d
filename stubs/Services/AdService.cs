// Stand-in for the banner ad service (not rebuilt): a request gives a banner, and showing or
// hiding it prints a line.
using System;
using StandIn;

public static class AdService
{
    public static bool bannerShown { get; private set; }

    static AdService() { Engine.Cleared += () => bannerShown = false; }

    public static bool RequestBanner(string unitId)
    {
        Console.WriteLine("Ads: banner loaded " + unitId);
        return true;
    }

    public static void ShowBanner()
    {
        bannerShown = true;
        Console.WriteLine("Ads: banner shown");
    }

    public static void HideBanner()
    {
        bannerShown = false;
        Console.WriteLine("Ads: banner hidden");
    }
}

// Stand-in for the ad network's plug-in: no ad service is rebuilt; each ad request is printed.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }
}

public class AllAdsScript
{
    public static AllAdsScript Instance = new AllAdsScript();

    public void ShowAllAdsFunc(GoogleMobileAds.Api.AdPosition position, params bool[] flags)
    {
        Console.WriteLine("Ad request: " + position + " " + string.Join(" ", flags));
    }
}

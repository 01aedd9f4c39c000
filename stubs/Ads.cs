// Stand-in for the ads SDK's scripts: no ad network and nothing paid; each call prints which ad was
// asked for or closed.
using System;

public class AdsSequence
{
    public static AdsSequence instance = new AdsSequence();

    public void ShowInterstitialAds(int index) => Console.WriteLine("ad: interstitial " + index);
}

public class NativeAdScene
{
    public static NativeAdScene ins = new NativeAdScene();

    public void OnDestroy() => Console.WriteLine("ad: native ad closed");
}

public class NativeBannerAdScene
{
    public static NativeBannerAdScene ins = new NativeBannerAdScene();

    public void OnDestroy() => Console.WriteLine("ad: native banner closed");
}

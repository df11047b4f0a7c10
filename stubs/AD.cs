// Stand-in for the ad service: keeps one interstitial loaded or not and prints when one is shown;
// no ad network is reached.
using UnityEngine;

public class AD : MonoBehaviour
{
    bool interstitialLoaded;

    public void RequestInterstitial()
    {
        interstitialLoaded = true;
        Debug.Log("interstitial loaded");
    }

    public void ShowInterstitial()
    {
        Debug.Log(interstitialLoaded ? "interstitial shown" : "interstitial not ready");
        interstitialLoaded = false;
    }
}

// Stand-in for the ad service. There is no ad network here: no ad is ever shown, each request is
// logged and counted, and the callback form reports the ad as failed.
using System;
using UnityEngine;

public class AdManager
{
    public static readonly AdManager Instance = new AdManager();

    public int requests;

    public void ShowVideoSkippableOrFull(int placement)
    {
        requests++;
        Debug.Log("Ad requested (" + placement + "): no ad network, none shown");
    }

    public void ShowVideoSkippableOrFull(Action onFinished, Action onSkipped, Action onFailed)
    {
        requests++;
        Debug.Log("Ad requested: no ad network, it failed");
        onFailed();
    }
}

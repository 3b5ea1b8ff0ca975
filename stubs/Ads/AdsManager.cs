// Stand-in for the ad network manager (rewarded videos, interstitials, offer wall); compiled into src/Game.csproj.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdsManager : SingletonMono<AdsManager>
{
    public enum AdsVideoEndError
    {
        None,
        NotAvailable,
        Skipped
    }

    private readonly List<Action<bool>> adsAvailableCallbacks = new List<Action<bool>>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void RegisterAdsAvailableCallback(Action<bool> callback)
    {
        adsAvailableCallbacks.Add(callback);
    }

    public void UnRegisterAdsAvailableCallback(Action<bool> callback)
    {
        adsAvailableCallbacks.Remove(callback);
    }

    public bool IsVideoAvaiable()
    {
        return true;
    }

    // The video plays for a frame and ends watched; a new one is loaded at once.
    public bool ShowVideo(Action<AdsVideoEndError> callback)
    {
        Engine.Print("[ads] rewarded video shown");
        StartCoroutine(PlayVideo(callback));
        return true;
    }

    IEnumerator PlayVideo(Action<AdsVideoEndError> callback)
    {
        yield return null;
        Engine.Print("[ads] rewarded video watched");
        callback?.Invoke(AdsVideoEndError.None);
        foreach (var c in adsAvailableCallbacks.ToArray())
            c(IsVideoAvaiable());
    }

    // Shown and closed at once.
    public void ShowInterstitial()
    {
        Engine.Print("[ads] interstitial shown");
    }

    public bool IsShowInterstitial()
    {
        return false;
    }

    public bool IsOfferWallAvaiable()
    {
        return false;
    }

    public void ShowOfferWall(Action<int> onReward)
    {
        Engine.Print("[ads] offer wall not available");
    }
}

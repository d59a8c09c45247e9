// Stand-in for the Android native plug-in: the ad controller keeps its banners and counts the
// interstitials it was asked to show (no ad network exists, nothing is shown); dialogs are asked
// through the player (typed: dialog yes|no) and messages are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    /// <summary>The one object holding T, created on first use and kept across scenes.</summary>
    public static T instance
    {
        get
        {
            foreach (GameObject go in Player.world) if (go.GetComponent<T>() is T found) return found;
            GameObject holder = new GameObject(typeof(T).Name);
            DontDestroyOnLoad(holder);
            return holder.AddComponent<T>();
        }
    }
}

public enum GADBannerSize { BANNER }

public class GoogleMobileAdBanner
{
    public readonly int id;
    public GoogleMobileAdBanner(int id) { this.id = id; }
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
    public List<GoogleMobileAdBanner> banners = new List<GoogleMobileAdBanner>();
    public string bannerUnitID, interstitialUnitID;
    public bool interstitialLoaded;
    public int interstitialsShown;
    int nextID = 1;

    public void Init(string adUnitID) { bannerUnitID = adUnitID; }
    public void SetInterstisialsUnitID(string adUnitID) { interstitialUnitID = adUnitID; }
    public void LoadInterstitialAd() { interstitialLoaded = true; }
    public void ShowInterstitialAd() { interstitialsShown++; }

    public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
    {
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner(nextID++);
        banners.Add(banner);
        return banner;
    }

    public void DestroyBanner(int id) { banners.RemoveAll(b => b.id == id); }
}

public enum AndroidDialogResult { YES, NO }

public class AndroidDialog
{
    public event Action<AndroidDialogResult> OnComplete;

    public static AndroidDialog Create(string title, string message, string yes, string no)
    {
        AndroidDialog dialog = new AndroidDialog();
        Player.Ask(title + ": " + message + " (" + yes + " / " + no + ")", answer =>
        {
            if (dialog.OnComplete != null) dialog.OnComplete(answer ? AndroidDialogResult.YES : AndroidDialogResult.NO);
        });
        return dialog;
    }
}

public class AndroidMessage
{
    public static AndroidMessage Create(string title, string message)
    {
        Player.Print("message: " + title + ": " + message);
        return new AndroidMessage();
    }
}

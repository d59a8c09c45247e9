/*
 * Initialises the AndroidAdMobController singleton with the banner unit ID and preloads an
 * interstitial when the component starts. Any caller can then show or remove one bottom-centred
 * standard banner through static methods that share the banner1 field.
 */
using UnityEngine;

public class AdsController : MonoBehaviour {

    const string MY_BANNERS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
    const string MY_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

    public static GoogleMobileAdBanner banner1;

    void Start() {
        SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
        SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);
        SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
    }

    public static void CreateBanner() {
        banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
    }
    public static void DestroyBanner() {
        // Clearing banner1 makes repeat calls do nothing, and no call is made while the controller
        // instance is null.
        if (banner1 != null && SA_Singleton<AndroidAdMobController>.instance != null) {
            SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(banner1.id);
            banner1 = null;
        }
    }
    void Update() {
    }
}

using UnityEngine;
using GoogleMobileAds.Api;
using System;

/// <summary>
/// This class handles all ADs. It helps to show BannerADs and InterstitialAds
/// </summary>
public class GoogleMobileAdsImplement : MonoBehaviour
{
	private static bool objCreated = false;
	
	private BannerView bannerView;
	private InterstitialAd interstitial;
	public string adBackgroundColor = "9B30FF";

    private void Awake()
    {
        if (!objCreated)
        {
            DontDestroyOnLoad(gameObject);
            objCreated = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        RequestBanner();
        RequestInterstitial();
    }

    public void ShowHeyzapInterstitials()
    {
        HZInterstitialAd.show("default");
    }

    void DisplayAds()
    {
        ShowBanner();
    }

    /// <summary>
    /// Show interstitial if it is loaded, otherwise request a new one
    /// </summary>
    public void ShowInterstitial()
    {
            if (interstitial.IsLoaded())
            {
                print("Admob- Showing Interstitial Ad");
                interstitial.Show();
            }
            else
            {
                print("Admob- Interstitial is not ready yet.");
                interstitial.LoadAd(createAdRequest());
            }
    }

    /// <summary>
    /// Show banner
    /// </summary>
    public void ShowBanner()
    {
        print("Admob- Showing Banner Ad");
        bannerView.Show();
    }

    /// <summary>
    /// Hide banner
    /// </summary>
    public void HideBanner()
    {
        print("Admob- Hide Banner Ad");
        bannerView.Hide();
    }

    private void RequestBanner()
    {
        #if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	    #elif UNITY_IPHONE
		string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE";
	    #else
		string adUnitId = "unexpected_platform";
        #endif

        // Create a smart banner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.AdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.AdFailedToLoad += HandleAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.AdOpened += HandleAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.AdClosing += HandleAdClosing;
        // Called when the user returned from the app after an ad click.
        bannerView.AdClosed += HandleAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.AdLeftApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(createAdRequest());
    }

    private void RequestInterstitial()
    {
        #if UNITY_ANDROID
		string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	    #elif UNITY_IPHONE
		string adUnitId = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
	    #else
		string adUnitId = "unexpected_platform";
        #endif

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request has successfully loaded.
        interstitial.AdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
       interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.AdOpened += HandleInterstitialOpened;
        // Called when the user returned from the app after an ad click.
        interstitial.AdClosing += HandleInterstitialClosing;
        // Called when the ad is closed.
        interstitial.AdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad
        interstitial.LoadAd(createAdRequest());
    }

    // Returns an ad request with custom ad targeting.
    AdRequest createAdRequest()
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
            .AddKeyword("game")
            .SetGender(Gender.Male)
            .SetBirthday(new DateTime(1985, 1, 1))
            .TagForChildDirectedTreatment(false)
            .AddExtra("color_bg", adBackgroundColor)
            .Build();
    }

    #region Banner callback handlers

    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("Admob- HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Admob- HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("Admob- HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("Admob- HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("Admob- HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("Admob- HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("Admob- HandleInterstitialLoaded event received.");
    }

   public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("Admob- HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
		print("Admob- HandleInterstitialOpened event received");
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
		print("Admob- HandleInterstitialClosing event received");
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
		print("Admob- HandleInterstitialClosed event received");
		interstitial.LoadAd(createAdRequest());
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
		print("Admob- HandleInterstitialLeftApplication event received");
    }
    #endregion
}

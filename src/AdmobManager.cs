using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
	public static System.Action OnAdLoaded;
	public static AdmobManager INSTANCE = null;

	BannerView bannerView;
	InterstitialAd interstitial;
	[SerializeField] bool showTestAds = false;

	private void Awake()
	{
		if (INSTANCE == null)
		{
			INSTANCE = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	// Use this for initialization
	void Start()
	{
		string appId = "ca-app-pub-0000000000000000~0000000000";
		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(appId);
		if (PlayerData.ADS)
		{
			RequestBanner();
			RequestInterstitial();
		}
	}

	private void RequestBanner()
	{
		#if UNITY_EDITOR
		string adUnitId = "unused";
		#elif UNITY_ANDROID
		string adUnitId = "ca-app-pub-0000000000000000/0000000001";
		#elif UNITY_IPHONE
		string adUnitId = "ca-app-pub-0000000000000000/0000000002";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		if (bannerView != null)
		{
			bannerView.Destroy();
		}

		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

		// Called when an ad request has successfully loaded.
		bannerView.OnAdLoaded += HandleAdLoaded;
		// Called when an ad request failed to load.
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		// Called when an ad is clicked.
		bannerView.OnAdOpening += HandleAdOpened;
		// Called when the user returned from the app after an ad click.
		bannerView.OnAdClosed += HandleAdClosed;
		// Called when the ad click caused the user to leave the application.
		bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

		bannerView.LoadAd(CreateAdRequest());
	}

	private void RequestInterstitial()
	{

		#if UNITY_EDITOR
		string adUnitId = "unused";
		#elif UNITY_ANDROID
			string adUnitId = "ca-app-pub-0000000000000000/0000000003";
		#elif UNITY_IPHONE
		string adUnitId = "ca-app-pub-0000000000000000/0000000004";
		#else
		string adUnitId = "unexpected_platform";
		#endif
		
		Debug.Log("RequestInterstitial adUnitId " + adUnitId);
		
		if (interstitial != null)
		{
			interstitial.Destroy();
		}

		interstitial = new InterstitialAd(adUnitId);

		// Called when an ad request has successfully loaded.
		interstitial.OnAdLoaded += HandleInterstitialLoaded;
		// Called when an ad request failed to load.
		interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
		// Called when an ad is shown.
		interstitial.OnAdOpening += HandleInterstitialOpened;
		// Called when the ad is closed.
		interstitial.OnAdClosed += HandleInterstitialClosed;
		// Called when the ad click caused the user to leave the application.
		interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

		interstitial.LoadAd(CreateAdRequest());
	}

	// Returns an ad request with custom ad targeting.
	private AdRequest CreateAdRequest()
	{
		if (showTestAds)
			return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice(SystemInfo.deviceUniqueIdentifier.ToUpper()).Build();
		return new AdRequest.Builder().Build();
	}

	public void ShowInterstitial()
	{
		if (PlayerData.ADS)
		{
			if (interstitial != null && interstitial.IsLoaded())
			{
				if(OnAdLoaded != null)
					OnAdLoaded();
				interstitial.Show();
				PlayerData.SHOW_AD = 0;
			}
			else
			{
				RequestInterstitial();
				print("Interstitial is not ready yet");
			}
		}
	}

	public void HideBanner()
	{
		if (bannerView != null)
		{
			bannerView.Hide();
		}
	}

	#region Banner callback handlers

	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		print("HandleAdLoaded event received");
	}

	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: " + args.Message);
	}

	public void HandleAdOpened(object sender, System.EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	public void HandleAdClosed(object sender, System.EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
		print("HandleAdLeftApplication event received");
	}
	#endregion

	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, System.EventArgs args)
	{
		print("HandleInterstitialLoaded event received");
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, System.EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
	{
		print("HandleInterstitialLeftApplication event received");
	}
	#endregion
	private string DeviceId
	{
		get
		{
			AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaObject contentResover = activity.Call<AndroidJavaObject>("getContentResolver");
			AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
			string androidId = secure.CallStatic<string>("getString", contentResover, "android_id");

			Debug.Log("android_id " + androidId);
			Debug.Log("33 android_id " + SystemInfo.deviceUniqueIdentifier);
			return androidId;
		}
	}
}

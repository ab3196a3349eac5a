using Assets.Code.game.core;
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

/// <summary>
/// Ad callbacks turn clicks and views into game currency, so a GameCurrencyHelper must sit on the
/// same GameObject; Start fetches it before any callback can need it.
/// </summary>
public class AppodealHelper : MonoBehaviour, IBannerAdListener, IInterstitialAdListener, IVideoAdListener {

	private const string APPODEAL_APP_KEY = "YOUR_APPODEAL_APP_KEY";

	/// <summary>
	/// Ad type flags passed to Appodeal; 8 is the bottom banner placement.
	/// </summary>
	private const int AD_INTERSTITIAL = 1;
	private const int AD_VIDEO = 2;
	private const int AD_BANNER_BOTTOM = 8;

	private GameCurrencyHelper game_currency;
	// Use this for initialization
	void Start () {
		game_currency = gameObject.GetComponent<GameCurrencyHelper>();
		Appodeal.initialize(APPODEAL_APP_KEY);
		Appodeal.setBannerCallbacks(this);
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setVideoCallbacks(this);
        // Only onBannerShown sets this true, so a show request that never displays leaves it
        // false.
        banner_shown = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public bool isInterstitialLoaded(){
		return Appodeal.isLoaded(AD_INTERSTITIAL);
	}


	public void showInterstitial(){
		if (isInterstitialLoaded()) Appodeal.show(AD_INTERSTITIAL);
	}

	public bool isVideoLoaded(){
		return Appodeal.isLoaded(AD_VIDEO);
	}

	public void showVideo(){
		if (isVideoLoaded()) Appodeal.show(AD_VIDEO);
	}

	public bool isBannerLoaded(){
		return Appodeal.isLoaded(AD_BANNER_BOTTOM);
	}

	public void showBanner(){
		if (isBannerLoaded()) Appodeal.show(AD_BANNER_BOTTOM);
	}

	public void hideBanner(){
		Appodeal.hide(AD_BANNER_BOTTOM);
		banner_shown = false;
	}
	

    private bool banner_shown;
    public bool isBannerShown{ get{ return banner_shown; } }

    public void onBannerLoaded()
    {
        // Called when banner loaded
    }

    public void onBannerFailedToLoad()
    {
        // Called when banner failed to load
    }

    public void onBannerShown()
    {
		banner_shown = true;
    }

    public void onBannerClicked()
    {
		// A zero change is accepted and stores nothing, so a banner click gives no currency.
		game_currency.changeGameCurrency(GameMetaData.GAME_CURRENCY_PER_BANNER);
    }

    public void onInterstitialLoaded()
    {
        // Called when interstitial loaded
    }

    public void onInterstitialFailedToLoad()
    {
        // Called when interstitial failed to load
    }

    public void onInterstitialShown()
    {
        // Called when interstitial is shown
    }

	/// <summary>
	/// Limits the click reward to one per interstitial; closing it clears the flag for the next
	/// one.
	/// </summary>
	private bool interstitial_bonus_received;
    public void onInterstitialClosed()
    {
        // Called when interstitial is closed
		interstitial_bonus_received = false;
    }

    public void onInterstitialClicked()
    {
		if (!interstitial_bonus_received){
			game_currency.changeGameCurrency(GameMetaData.GAME_CURRENCY_PER_INTERSTITIAL);
			interstitial_bonus_received = true;
		}
    }
    public void onVideoLoaded()
    {
        // Called when video loaded
    }

    public void onVideoFailedToLoad()
    {
        // Called when video failed to load
    }

    public void onVideoShown()
    {
		// Pays on shown rather than on finished, so a video closed early still gives 10.
		game_currency.changeGameCurrency(GameMetaData.GAME_CURRENCY_PER_VIDEO);
        // Called when video is shown
    }

    public void onVideoClosed()
    {
        // Called when video is closed
    }

    public void onVideoClicked()
    {
        // Called when video is clicked
    }

    public void onVideoFinished()
    {
        // Called when video is fully shown
    }

}

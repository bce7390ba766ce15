/*
 * Keeps one shared set of Google Mobile Ads objects behind the static Instance. Init builds the
 * banner, native-express, interstitial and reward video objects, each only while its field is
 * null, and hooks up the reward callbacks. The Load methods then request ads, and the Show and
 * Hide methods display them. Finishing a reward video adds 25 coins and saves, and closing it
 * requests the next video.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdManager
{
	/// <summary>
	/// Created when the type loads, so Instance never returns null.
	/// </summary>
	static AdManager sInstance = new AdManager ();
	private InterstitialAd mInterstitial;
	private BannerView mBanner;
	private NativeExpressAdView mNativeExpress;
	private RewardBasedVideoAd mRewardVideo;
	public int mCnt;

	public AdManager(){
	}

	public static AdManager Instance{ 
		get {
			return sInstance;
		}
	}

	public void Init(){
		mCnt = 0;
		if (mBanner == null) {
			mBanner = new BannerView ("ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		}
		if (mNativeExpress == null) {
			mNativeExpress = new NativeExpressAdView ("", new AdSize(320, 250), AdPosition.BottomLeft);
		}
		if (mInterstitial == null) {
			mInterstitial = new InterstitialAd ("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_AD_UNIT_ID");
		}
		if (mRewardVideo == null) {
			mRewardVideo = RewardBasedVideoAd.Instance;
			// Subscribing inside the null check attaches each handler once, so calling Init again
			// does not pay out duplicate rewards.
			mRewardVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			mRewardVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		}
	}
	/// <summary>
	/// Init must run first, because this method and LoadNativeBanner call the field without a null
	/// check.
	/// </summary>
	public void LoadBanner(){
        AdRequest request = new AdRequest.Builder().Build();
        mBanner.LoadAd(request);
	}

	public void LoadNativeBanner(){
        AdRequest request = new AdRequest.Builder().Build();
        mNativeExpress.LoadAd(request);
	}

	public void ShowRectBanner(){
		if (mNativeExpress != null) {			
			mNativeExpress.Show ();
		}
	}

	public void HideRectBanner(){		
		if (mNativeExpress != null) {			
			mNativeExpress.Hide ();
		}
	}

	public void ShowBanner(){		
		if (mBanner != null) {			
			mBanner.Show ();
		}
	}

	public void HideBanner(){		
		if (mBanner != null) {			
			mBanner.Hide ();
		}
	}


	public void LoadInterstitial(){		
		// Skips the request while an interstitial is already loaded.
		if (!mInterstitial.IsLoaded ()) {			
			mInterstitial.LoadAd (new AdRequest.Builder ().Build ());
		}
	}

	public void ShowInterstitial(){
		if (mInterstitial.IsLoaded ()) {			
			mInterstitial.Show ();
		}
	}

	public void LoadRewardVideo(){
		if (mRewardVideo != null && !mRewardVideo.IsLoaded()) {
	        AdRequest request = new AdRequest.Builder().Build();
			mRewardVideo.LoadAd(request, "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_AD_UNIT_ID");
		}
	}

	public bool isLoadReward(){
		return mRewardVideo.IsLoaded ();
	}

	public void ShowRewardVideo(){		
		if (mRewardVideo.IsLoaded ()) {
			mRewardVideo.Show ();
		}
	}

	public void HandleRewardBasedVideoRewarded (object sender, Reward args) {
		CPlayer.mTotalCoin += 25;
		UiManager.SavaData ();
	}

	public void HandleRewardBasedVideoClosed (object sender, EventArgs args) {
		// Reloads right away so a video is ready for the next ShowRewardVideo.
		LoadRewardVideo ();
	}
}

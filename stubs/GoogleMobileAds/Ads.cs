// Stand-in for the Google Mobile Ads plugin: ads load at once, and showing one prints a line
// instead of drawing it. A shown interstitial or reward video is used up until its next load.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize {
		public static AdSize Banner = new AdSize(320, 50);

		public int Width, Height;

		public AdSize(int width, int height) {
			Width = width;
			Height = height;
		}
	}

	public enum AdPosition {
		Bottom,
		BottomLeft
	}

	/// <summary>A view prints when its visibility changes; it shows only once loaded.</summary>
	public class AdView {
		bool mLoaded, mShown;

		public void LoadAd(AdRequest request) { mLoaded = true; }

		public void Show() {
			if (mLoaded && !mShown) {
				mShown = true;
				Console.WriteLine(GetType().Name + " shown");
			}
		}

		public void Hide() {
			if (mShown) {
				mShown = false;
				Console.WriteLine(GetType().Name + " hidden");
			}
		}
	}

	public class BannerView : AdView {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
		}
	}

	public class NativeExpressAdView : AdView {
		public NativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position) {
		}
	}

	public class InterstitialAd {
		bool mLoaded;

		public InterstitialAd(string adUnitId) {
		}

		public void LoadAd(AdRequest request) { mLoaded = true; }
		public bool IsLoaded() => mLoaded;

		public void Show() {
			if (mLoaded) {
				mLoaded = false;
				Console.WriteLine("InterstitialAd shown");
			}
		}
	}

	public class Reward : EventArgs {
	}

	public class RewardBasedVideoAd {
		bool mLoaded;

		public static RewardBasedVideoAd Instance = new RewardBasedVideoAd();

		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId) { mLoaded = true; }
		public bool IsLoaded() => mLoaded;

		/// <summary>Plays the video to its end: rewards, then closes.</summary>
		public void Show() {
			if (mLoaded) {
				mLoaded = false;
				Console.WriteLine("RewardBasedVideoAd shown");
				OnAdRewarded?.Invoke(this, new Reward());
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}

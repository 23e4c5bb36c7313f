// Stand-in for the mobile ads plug-in (GoogleMobileAds.Api): nothing is served here, so a load
// succeeds at once and showing or hiding an ad only says so on the console.
using System;

namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Bottom
	}

	public enum Gender
	{
		Male
	}

	public sealed class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize ();
	}

	public sealed class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public sealed class Builder
		{
			public Builder AddTestDevice (string deviceId)
			{
				return this;
			}

			public Builder AddKeyword (string keyword)
			{
				return this;
			}

			public Builder SetGender (Gender gender)
			{
				return this;
			}

			public Builder SetBirthday (DateTime birthday)
			{
				return this;
			}

			public Builder TagForChildDirectedTreatment (bool tag)
			{
				return this;
			}

			public Builder AddExtra (string key, string value)
			{
				return this;
			}

			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	/// <summary>The events and loading that banners and interstitials share.</summary>
	public abstract class Ad
	{
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
		protected bool loaded;

		public void LoadAd (AdRequest request)
		{
			Console.WriteLine ("[ads] " + GetType ().Name + " requested");
			loaded = true;
			if (AdLoaded != null) {
				AdLoaded (this, EventArgs.Empty);
			}
		}
	}

	public sealed class BannerView : Ad
	{
		public BannerView (string adUnitId, AdSize size, AdPosition position)
		{
		}

		public void Show ()
		{
			Console.WriteLine ("[ads] banner shown");
		}

		public void Hide ()
		{
			Console.WriteLine ("[ads] banner hidden");
		}
	}

	/// <summary>A shown interstitial is used up until it is loaded again.</summary>
	public sealed class InterstitialAd : Ad
	{
		public InterstitialAd (string adUnitId)
		{
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			Console.WriteLine ("[ads] interstitial shown");
			loaded = false;
		}
	}
}

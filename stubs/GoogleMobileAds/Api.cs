// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), which can't be had here. No ad network is
// reached: this machine counts as the simulator, so a request that names AdRequest.TestDeviceSimulator among its
// test devices, for a non-empty ad unit id, gets a test ad; any other request fails with the reason.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        private static bool _initialized;

        public static void Initialize(string appId)
        {
            // Only a flag is set and the app id is ignored, unlike the real plug-in, which starts
            // the SDK with that id.
            _initialized = true;
        }

        /// <summary>
        /// The body is empty here, while the real plug-in uses this setting to pause the app on iOS
        /// while a full-screen ad shows.
        /// </summary>
        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }

        /// <summary>
        /// Why the request gets no ad, or null when it gets a test ad.
        /// </summary>
        internal static string Refusal(string adUnitId, AdRequest request)
        {
            if (!_initialized)
            {
                return "MobileAds.Initialize was not called";
            }
            if (string.IsNullOrEmpty(adUnitId))
            {
                return "no ad unit id";
            }
            return request.testDevices.Contains(AdRequest.TestDeviceSimulator) ? null : "no fill: only test devices get ads here";
        }
    }

    public enum AdPosition
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    public enum Gender
    {
        Male
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class AdRequest
    {
        public const string TestDeviceSimulator = "SIMULATOR";
        internal readonly List<string> testDevices = new List<string>();

        public class Builder
        {
            private readonly AdRequest _request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                _request.testDevices.Add(deviceId);
                return this;
            }

            /// <summary>
            /// Keywords, gender, birthday, the child-directed tag and extras are dropped in this
            /// stub, whereas the real builder carries them in the request.
            /// </summary>
            public Builder AddKeyword(string keyword) => this;
            public Builder SetGender(Gender gender) => this;
            public Builder SetBirthday(DateTime birthday) => this;
            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment) => this;
            public Builder AddExtra(string key, string value) => this;

            public AdRequest Build()
            {
                return _request;
            }
        }
    }

    public class Reward
    {
    }

    public class CustomNativeTemplateAd
    {
    }

    /// <summary>
    /// A loaded banner stays on screen at its position until Destroy.
    /// </summary>
    public class BannerView
    {
        public static readonly List<BannerView> onScreen = new List<BannerView>();
        public readonly AdSize size;
        public readonly AdPosition position;
        private readonly string _adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            _adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            string refusal = MobileAds.Refusal(_adUnitId, request);
            Engine.Report("ad: banner " + position + (refusal == null ? " loaded" : " failed to load: " + refusal));
            if (refusal != null)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = refusal });
                return;
            }
            onScreen.Remove(this);
            onScreen.Add(this);
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            onScreen.Remove(this);
        }
    }

    /// <summary>
    /// A loaded interstitial shows once: it stays on screen until the user closes it.
    /// </summary>
    public class InterstitialAd
    {
        public static readonly List<InterstitialAd> onScreen = new List<InterstitialAd>();
        public readonly string adUnitId;
        private bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            string refusal = MobileAds.Refusal(adUnitId, request);
            Engine.Report("ad: interstitial " + adUnitId + (refusal == null ? " loaded" : " failed to load: " + refusal));
            _loaded = refusal == null;
            if (refusal != null)
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = refusal });
                return;
            }
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            if (!_loaded)
            {
                return;
            }
            _loaded = false;
            onScreen.Add(this);
            Engine.Report("ad: interstitial " + adUnitId + " on screen");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The user closes the ad (the host's close).
        /// </summary>
        public void Close()
        {
            onScreen.Remove(this);
            Engine.Report("ad: interstitial " + adUnitId + " closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            _loaded = false;
        }
    }
}

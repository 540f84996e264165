using System;

namespace GoogleMobileAds.Api
{
    // The arguments for the CustomNativeTemplate Received callback.
    public class CustomNativeEventArgs : EventArgs
    {
        /// <summary>
        /// nativeAd stays null until it is assigned.
        /// </summary>
        public CustomNativeEventArgs() {}

        // The received ad.
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}

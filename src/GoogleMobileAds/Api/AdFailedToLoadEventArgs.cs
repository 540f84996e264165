using System;

namespace GoogleMobileAds.Api
{
    // The event arguments for the AdFailedToLoad event.
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Message stays null until it is set.
        /// </summary>
        public AdFailedToLoadEventArgs()
        {
        }

        // message contains information about why the request failed/
        public string Message { get; set; }
    }
}

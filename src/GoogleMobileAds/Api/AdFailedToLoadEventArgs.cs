using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The event args used when failing to receive an ad.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Constructs an AdFailedToLoadEventArgs.
        /// </summary>
        public AdFailedToLoadEventArgs()
        {
        }

        /// <summary>
        /// The error message explaining why the ad request failed.
        /// </summary>
        public string Message
        {
            // Settable so the raiser can fill it after construction. The constructor leaves it
            // null.
            get;
            set;
        }
    }
}

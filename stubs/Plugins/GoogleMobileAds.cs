// Stand-in for the Google Mobile Ads plug-in: the types that src's ad-loader interfaces name.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}

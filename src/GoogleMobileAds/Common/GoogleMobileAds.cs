/*
 * Declares the contracts between the ad loading layer and a loaded custom native template ad.
 * LoadAd takes an AdRequest. The two events deliver either AdFailedToLoadEventArgs or
 * CustomNativeEventArgs to subscribers through the standard EventHandler sender-and-arguments
 * signature. On the loaded ad, assets are reached by string key: GetAvailableAssetNames lists the
 * text keys, GetText reads them, and GetImageByteArray returns raw image bytes that callers must
 * decode themselves. PerformClick and RecordImpression report user interaction back to the SDK.
 */
namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an AdLoader client.
    /// </summary>
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Handlers for both events must be attached before this call, so that an immediate result
        /// still reaches a subscriber.
        /// </summary>
        void LoadAd(AdRequest request);
    }

    /// <summary>
    /// Represents a CustomNativeTemplateAd client.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {

        /// <summary>
        /// Gets the custom native template id.
        /// </summary>
        /// <returns>The template id.</returns>
        string GetTemplateId();

        /// <summary>
        /// Gets the image associated with key <c>key</c> in bytes array format.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The image in bytes.</returns>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the list of asset names that were loaded with the ad. Only text assets are returned.
        /// </summary>
        /// <returns>List of text assets.</returns>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the text for a given key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The text as a string.</returns>
        string GetText(string key);

        /// <summary>
        /// Notifies the Google Mobile Ads SDK that the specified asset name has been
        /// clicked, sets off the ad's click-tracking and redirect URLs.
        /// </summary>
        /// <param name="assetName">Asset name.</param>
        void PerformClick(string assetName);

        /// <summary>
        /// Notifies the Google Mobile Ads SDK that the ad has been displayed to the user. Allows the
        /// SDK to keep track of viewable impressions.
        /// </summary>
        void RecordImpression();
    }
}

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The type of native ad to request.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom native template ad.
        /// </summary>
        CustomTemplate
    }

    /// <summary>
    /// Gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male.
        /// </summary>
        Male,

        /// <summary>
        /// Female.
        /// </summary>
        Female,
    }
}

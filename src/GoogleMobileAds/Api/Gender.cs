namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the set of genders used for specifying the gender on an ad target
    /// form.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is zero and is therefore the default for an unset field.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}

/*
 * Three gender values; Unknown is first, so it is the default.
 */
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum class representing a user's gender.
    /// </summary>
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}

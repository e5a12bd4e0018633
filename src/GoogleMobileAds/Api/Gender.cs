/*
 * Three gender values; Unknown comes first, so it is the default, zero.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown, Male, Female
    }
}

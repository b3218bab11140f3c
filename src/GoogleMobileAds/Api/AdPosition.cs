/*
 * Seven screen anchors a banner may request: top, bottom, four corners, or center.
 */
namespace GoogleMobileAds.Api
{
    /// The ad position represents a hint for positioning the banner ad view on the screen.
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}

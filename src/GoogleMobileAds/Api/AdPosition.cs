/*
 * Lists the screen anchors an ad view can be placed at: top and bottom edges, the four corners, or
 * the center.
 */
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Android UI layout override option for positioning the AdView inside of
    /// the displaying activity.
    /// Used  when calling <see cref="GoogleMobileAds.Api.AdPosition"/>.
    /// </summary>
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
    }

}

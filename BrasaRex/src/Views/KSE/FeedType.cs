/*
 * Feed categories News, Investment and Event, numbered 0 to 2, unlike CONTENT_TYPE's 5 to 7.
 */
namespace BrasaRex.Views.KSE
{
    public enum FeedType
    {
        News,
        Investment,
        Event
    }
}

/*
 * Content codes start at 5, so the default value 0 has no name.
 */
namespace BrasaRex.Views.KSE
{

    public enum CONTENT_TYPE
    {
        NEWFEED = 5, INVESTMENTUPDATE = 6, EVENTBOOKING = 7
    }
}

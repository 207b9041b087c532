// The stand-in for the bank's servers: the landing-page service (LandingPageService.aspx), which the app calls
// before sign-in: the latest app version, the rooted-device notice and the announcement.
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Landing
    {
        [Route("LandingPageService.aspx", "getversionandroid")]
        [Route("LandingPageService.aspx", "getversionios")]
        static object Version(Call call) => new { ResultID = (string)call.Bank.Data["settings"]?["AppVersion"] };

        // The rooted-device notice: none (the bank gives no warning to show).
        [Route("LandingPageService.aspx", "getjailbreak")]
        static object JailBreak(Call call) => new { FlagResult = true, IsWarning = false, AnnouncementEN = "", AnnouncementTH = "" };

        // The announcement that the store holds, if any (an empty reply otherwise).
        [Route("LandingPageService.aspx", "getannouncementmessagenew")]
        static object Announcement(Call call) => call.Bank.Data["announcement"] as JObject ?? new JObject();

        [Route("LandingPageService.aspx", "updatelogannouncement")]
        static object AnnouncementSeen(Call call) => new { Result = true };
    }
}

// The stand-in for the bank's servers: the landing-page service (LandingPageService.aspx), which the app calls
// before sign-in: the latest app version, the rooted-device notice, the announcement, the auto-approve settings,
// the profile picture; and the menus switched off for now.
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

        // An auto-approve setting by its key (e.g. TURNONLIGHT), from the store's settings (none: empty).
        [Route("LandingPageService.aspx", "getautoapprovever3bykey")]
        static object AutoApprove(Call call) => new { ResultValue = (string)call.Bank.Data["settings"]?["AutoApprove"]?[call["key"] ?? ""] ?? "" };

        // The signed-in customer's profile picture address, if the store holds one (none before sign-in).
        [Route("LandingPageService.aspx", "geturlimageprofile")]
        static object ProfileImage(Call call) => new { ResultValue = call.Session?.CustomerId == null ? "" : (string)call.Customer["ProfileImageUrl"] ?? "" };

        // The menus that the bank has switched off for now (the store's "breakerMenus"; none: every menu works).
        [Route("CommonThreadService.aspx", "getbreakermenulist")]
        static object BreakerMenus(Call call) => new { BreakerMenus = call.Bank.Data["breakerMenus"] ?? new JArray() };
    }
}

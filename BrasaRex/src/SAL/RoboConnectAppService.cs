namespace BrasaRex.SAL
{
    /// <summary>
    /// Connection settings of the robo-advisor service that its requests carry in their headers:
    /// the robo app version (appended to APPVERSION) and the API key of its v2 API (APIKEY). Both
    /// stay null until set.
    /// </summary>
    public class RoboConnectAppService
    {
        public static RoboConnectAppService Current { get; } = new RoboConnectAppService();

        public RoboAppServiceSettings RoboAppService { get; } = new RoboAppServiceSettings();

        public class RoboAppServiceSettings
        {
            public string RoboAppVersion { get; set; }
            public string RoboV2APIKey { get; set; }
        }
    }
}

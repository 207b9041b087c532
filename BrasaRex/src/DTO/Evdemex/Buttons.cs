namespace BrasaRex.DTO.Evdemex
{
    /// <summary>
    /// An action button of an Evdemex push message. action_type is "open_app", "open_url" (action
    /// holds the URL) or "dismiss".
    /// </summary>
    public class Buttons
    {
        public string title { get; set; }

        public string action_type { get; set; }

        public string action { get; set; }
    }
}

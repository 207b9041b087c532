namespace BrasaRex.DTO.Evdemex
{
    /// <summary>
    /// The Evdemex payload of a push message (the "_sw" data value, JSON): what the Android head
    /// shows in the notification. Property names are the JSON names.
    /// </summary>
    public class EvdemexPushMessage
    {
        public string title { get; set; }

        public string subtitle { get; set; }

        public string icon_url { get; set; }

        public EvdemexPushMedia media { get; set; }

        public Buttons[] buttons { get; set; }
    }

    /// <summary>The picture of a push message.</summary>
    public class EvdemexPushMedia
    {
        public string url { get; set; }
    }
}

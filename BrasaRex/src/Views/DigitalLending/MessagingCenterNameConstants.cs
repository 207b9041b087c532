namespace BrasaRex.Views.DigitalLending
{
    /// <summary>
    /// Message names shared with the platform projects' photo capture (the Android side sends and
    /// listens on the same strings).
    /// </summary>
    public static class MessagingCenterNameConstants
    {
        public const string ProfilePhotoCaptured = "profile_photo_captured";
        public const string ProfilePhotoCatureImage = "profile_photo_cature_image";
    }
}

namespace BrasaRex.Services
{
    /// <summary>
    /// Names of the server's system config entries that the app reads (SystemConfigEntity.ConfigName).
    /// </summary>
    public static class SyrorelConstants
    {
        /// <summary>Link to the charge-bill sticker page shown by menu "1".</summary>
        public const string PATH_CHARGE_BILL_STICKER = "PATH_CHARGE_BILL_STICKER";
    }
}

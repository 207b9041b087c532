namespace BrasaRex.DTO
{
    /// <summary>
    /// Sign-up / user type (RegisterInfoEntity.RegisterType, UserType), sent as its number. It
    /// follows RegisterProduct where the two meet (BELNERIO 3, CASAWOCard 4 as TemporaryUser); the
    /// sample user status gives 3, 4, 5 and 7 to the four types the login flows handle, and only
    /// type 4 carries a reference number.
    /// </summary>
    public enum RegisterType
    {
        SYRORELAppform = 1,
        KCCOffline = 2,
        BELNERIO = 3,
        CASAWOCard = 4,
        ELVELIAOffline = 5,
        BELNERIOOnline = 6,
        CASA = 7,
    }
}

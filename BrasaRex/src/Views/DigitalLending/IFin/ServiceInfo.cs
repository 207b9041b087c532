/*
 * Enumerations for the IFin e-signature flow: new or existing customer, job category, customer
 * type codes, identification channel and route.
 */
namespace BrasaRex.Views.DigitalLending.IFin
{
    public enum ESignatureFlow
    {
        NewCustomer,
        ExistingCustomer,
    }
    public enum ESignatureJobCategory
    {
        Individual,
        Juristic
    }

    /// <summary>
    /// NOT_SPECIFIED is value 0 and so the default; the other codes have implicit values that shift
    /// if a member is inserted before them.
    /// </summary>
    public enum ESigCustomerType
    {
        NOT_SPECIFIED,

        E1A_AC_CASA,
        E1B_AC_CASA,
        E1C_AC_CASA,

        E2_AU,

        E4A_AC_CASA,
        E4B_AC_CASA,
        E4C_AC_CASA,

        E_MATCH_ID_AND_MOBILE, 
        E_ID_OR_MOBILE, 

        N1A_AC_CASA,
        N1B_AC_CASA,

        N2A_AC,
        N2B_AC,

        N3_AU,

        N8,

        AC_SA,
        AC_SE,

        AU_SA,
        AU_SE
    }

    public enum IdentificationChannel
    {
        /// <summary>
        /// Members are lower case, so ToString gives names such as ndid.
        /// </summary>
        none,
        ndid,
        iconfirm,
        selfidp
    }

    public enum IFinRoute
    {
        NewApp,
        SubmitApp
    }
}

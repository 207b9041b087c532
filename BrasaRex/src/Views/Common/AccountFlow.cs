/*
 * Account flow kinds: CASA at 0 as the default, then ZENVARO at 1 and BELNERIO at 2.
 */
namespace BrasaRex.Views.Common
{
    public  enum AccountFlow
    {
        CASA,
        ZENVARO,
        BELNERIO
    }
}

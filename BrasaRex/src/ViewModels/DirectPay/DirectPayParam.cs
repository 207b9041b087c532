/*
 * Holds the key names for the navigation dictionary passed to the DirectPay terms page.
 */
using BrasaRex.ViewModels.Base;
using BrasaRex.ViewModels.Parameters;

namespace BrasaRex.ViewModels.DirectPay
{
    public class DirectPayParam : BaseViewParam
    {
        public const string SUBTYPE = "subtype";
        public const string ENTITY = "entity";

        public DirectPayParam() : base(null)
        {
        }
    }
}

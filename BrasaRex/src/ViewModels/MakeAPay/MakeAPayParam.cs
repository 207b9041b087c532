/*
 * Declares two string key constants, subtype and entity, and calls its base constructor with null.
 */
using BrasaRex.ViewModels.Parameters;

namespace BrasaRex.ViewModels.MakeAPay
{
    public class MakeAPayParam : BaseViewParam
    {
        public const string SUBTYPE = "subtype";
        public const string ENTITY = "entity";

        public MakeAPayParam() : base(null)
        {
        }
    }
}

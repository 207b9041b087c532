/*
 * Holds the key names for Deeplink4Verify navigation parameters; ENTITY has the same value as the
 * "entity" key the result view model reads.
 */
using BrasaRex.ViewModels.Parameters;

namespace BrasaRex.ViewModels.Deeplink4Verify
{
    public class D4VParam : BaseViewParam
    {
        public const string Deeplink4VerifyToken = "Deeplink4VerifyToken";
        public const string ActionPanelIsVisible = "ActionPanelIsVisible";
        public const string ENTITY = "entity";

        public D4VParam() : base(null)
        {
        }
    }
}

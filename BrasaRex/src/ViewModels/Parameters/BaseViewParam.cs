/*
 * Shared base for view parameters: button titles, an optional transaction entity fixed at
 * construction, and an overridable hook.
 */
using BrasaRex.DTO;
using BrasaRex.ViewModels.Base;

namespace BrasaRex.ViewModels.Parameters
{
    public abstract class BaseViewParam
    {
        public string PreviousButtonTitle { get; set; }

        public string NextButtonTitle { get; set; }

        public TransactionEntity TransactionEntity { get; private set; }

        protected BaseViewParam(TransactionEntity transactionEntity = null)
        {
            this.TransactionEntity = transactionEntity;
        }

        /// <summary>
        /// Receives the created view model; the base version does nothing, so overriding is
        /// optional.
        /// </summary>
        public virtual void ViewModelCreated(ViewModelBase vm)
        {

        }
    }
}

/*
 * Base for transfer parameters that build a list of result rows from a transaction while being
 * constructed.
 */
using System.Collections.Generic;
using BrasaRex.DTO;

namespace BrasaRex.ViewModels.Parameters
{
    public abstract class BaseTransferParam : BaseViewParam
    {
        public List<ResultRowItem> ResultItems { get; protected set; } = new List<ResultRowItem>();

        public BaseTransferParam(TransactionEntity transactionEntity)
            : base(transactionEntity)
        {
            // PrepareItems runs inside the base constructor, so an override sees ResultItems
            // already created but derived constructor bodies not yet run.
            PrepareItems();
        }

        protected abstract void PrepareItems();
    }
}

namespace BrasaRex.DTO.OpenAccOnline
{
	public enum JHWFlowEnum
    {
        /// <summary>
        /// Each flow combines what is applied for with whether the customer is new or existing,
        /// numbered 1 to 4.
        /// </summary>
        JHApplyAccount_NewCust = 1,
        JHApplyAccount_ExistCust = 2,
        JHApplyDebit_NewCust = 3,
        JHApplyDebit_ExistCust = 4,
        // The debit card flows of a new and an existing customer.
        NewCustomer = JHApplyDebit_NewCust,
        ExistingCustomer = JHApplyDebit_ExistCust,
    }
}

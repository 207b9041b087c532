namespace BrasaRex.DTO
{
    /// <summary>
    /// State of a request-to-pay item (RTPTransactionEntity.RTPStatus), in the order of its life:
    /// waiting states, then expired, the paid states, the ITMX failures and the maker/checker steps.
    /// </summary>
    public enum RTPSendStatus
    {
        NONE = 0,
        PROCESSING,
        SENT,
        NEW_INCOMING,
        VIEWED,
        IGNORE,
        OVERDUE,
        PAID,
        PARTIAL_PAID,
        PAID_AFTER_EXPIRE,
        PAID_OVER,
        ITMX_REJECT,
        ITMX_EXCEPTION,
        MAKER_RESEND,
        CHECKER_APPROVE,
        CHECKER_REJECT,
    }
}

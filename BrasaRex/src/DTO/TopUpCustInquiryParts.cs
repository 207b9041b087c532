namespace BrasaRex.DTO
{
    /// <summary>
    /// Parts of SyrorelRs (TopUpCustInquiryModel): the message header, the request status and the
    /// inquiry data block. No code reads their fields yet, so they carry none.
    /// </summary>
    public class SyrorelHeader
    {
    }

    public class SyrorelBodyTopupRequestStatusReceive
    {
    }

    public class SyrorelBodyTopupCustInquiryReceive
    {
    }
}

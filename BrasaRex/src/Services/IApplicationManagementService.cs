/*
 * Platform contract for closing the app, toggling the status bar, and reporting partner outcomes.
 * The Facebook Pay call takes a status and an invoice id. The MakeAPay, DirectPay and D4V calls
 * each take a status, a token id and a callback partner URL.
 */
namespace BrasaRex.Services
{
    public interface IApplicationManagementService
    {
        void CloseApp();

        void PaymentStatusFacebookPay(string paymentStatus, string invoiceId);

        void ShowHideStatusBar(bool hidden);

        void PaymentStatusMakeAPay(string status, string makeAPayTokenId, string callBackPartnerUrl);

        void DirectPayCallBackPartner(string status, string directPayTokenId, string callBackPartnerUrl);

		void VerifyStatusD4V(string status, string D4VTokenId, string callBackPartnerUrl);
		
    }
}

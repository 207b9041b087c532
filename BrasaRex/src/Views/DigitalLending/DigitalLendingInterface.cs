/*
 * Shared types for the digital lending flow: product type, reasons an application is refused,
 * register result, callbacks for barcode scan and form preview pages, document type codes and the
 * credit card address page.
 */
using BrasaRex.DTO;
using Xamarin.Forms;

namespace BrasaRex.Views.DigitalLending
{
    public enum DigitalLendingType {
        None,
        Loan,
        CreditCard
    }

    /// <summary>
    /// Loan and credit card entries are grouped by prefix; values are implicit, so inserting a
    /// member shifts the number of every member after it.
    /// </summary>
    public enum DigitalLendingUnsuccessType {
        None,
        Situation ,
        InvalidProductData,

        FromLoanLowerAge20,
        FromLoanOverAge60,
        FromLoanNoSaving,
        FromLoanNoAccount,
        FromLoanNoCompany,
        FromLoanInvalidData,
        FromLoanInvalidDataCancel,

        FromCreditCardLowerAge20,
        FromCreditCardOverAge60,
        FromCreditCardNoAccount,
        FromCreditCardNoCompany,
        FromCreditCardInvalidData,
        FromCreditCardInvalidDataCancel,
        FromCreditCardInvalidIDType,
        FromCreditCardDuplicate,

        FromNationalityInvalid
    }

    /// <summary>
    /// Error comes first and is therefore the default value 0, so an unset result compares equal to
    /// Error.
    /// </summary>
    public enum DigitalLendingOfRegisterResult {
        Error,
        Success
    }

    public interface IDigitalLendingOfScanBarcodePageCallback {
        void OnBarcodeDetected(string text);
    }

    public interface IDigitalLendingOfPreviewFormPageCallback {
        void OnRetake(ContentPage page);
        void OnSave(ContentPage page, Attachment attachment);
    }
    /// <summary>
    /// Same members as the like-named interfaces in the Car4Cash and IFin namespaces, but a
    /// distinct type; implementing one does not implement the others.
    /// </summary>
    public interface IDigitalLendingOfPreviewFormBackPageCallback {
        void OnRetake(ContentPage page);
        void OnSave(ContentPage page);
        void OnBack(ContentPage page);
    }
    /// <summary>
    /// Several names share one value; for example IdCard, CID and PLOAN01 are all 1. They compare
    /// equal, cannot be separate case labels in one switch, and ToString on 1 yields only one of
    /// them.
    /// </summary>
    public enum DigitalLendingDocumentType {
        IdCard = 1,
        CID = 1,
        PLOAN01 = 1,
        FirstBooking = 2,
        PLOAN03 = 2,
        Statement = 3,
        PLOAN02 = 3,
        FirstBookingPay = 4,
        PLOAN04 = 4,
        BBP = 5,
        BS3 = 6,
        PAS = 7,
        PSL = 8,
        TRG = 9,
        WPM = 10,
    }

    public enum DigitalLendingOfCreditCardAddressPage {
        Page2,
        Page3
    }
}

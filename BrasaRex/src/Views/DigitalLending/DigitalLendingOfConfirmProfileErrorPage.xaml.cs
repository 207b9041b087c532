/*
 * Error page for a digital lending flow that holds display strings and a set of boolean flags,
 * each marking one case, all false unless a caller sets them. The only constructor here takes an
 * unsuccess type plus optional branch name and phone, and hands them to a four-argument
 * constructor.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DigitalLendingOfConfirmProfileErrorPage : ContentPage
	{
        /// <summary>
        /// These are plain auto-properties, so they raise no change notification; set them before
        /// any binding reads them.
        /// </summary>
        public string TxtTitle { get; set; }
        public string TxtMessage { get; set; }
        public string TxtBranchName { get; set; }
        public string TxtBranchPhone { get; set; }
        public string TxtBtnBack { get; set; }
        public string TxtInvalidData { get; set; }
        public bool IsFromSituation { get; set; }
        public bool IsInvalidProductData { get; set; } = false;

        //App loan
        public bool IsFromLoanLowerAge20 { get; set; } = false;
        /// <summary>
        /// Explicit false initializers match the bool default; these flags change only when a
        /// caller sets them.
        /// </summary>
        public bool IsFromLoanOverAge60 { get; set; } = false;
        public bool IsFromLoanNoSaving { get; set; } = false;
        public bool IsFromLoanNoAccount { get; set; } = false;
        public bool IsFromLoanNoCompany { get; set; } = false;
        public bool IsFromLoanInvalidData { get; set; } = false;
        public bool IsFromLoanInvalidDataCancel { get; set; } = false;

        //App credit card
        public bool IsFromCreditCardLowerAge20 { get; set; } = false;
        public bool IsFromCreditCardOverAge60 { get; set; } = false;
        public bool IsFromCreditCardNoAccount { get; set; } = false;
        public bool IsFromCreditCardNoCompany { get; set; } = false;
        public bool IsFromCreditCardInvalidData { get; set; } = false;
        public bool IsFromCreditCardInvalidDataCancel { get; set; } = false;
        public bool IsFromCreditCardInvalidIDType { get; set; } = false;
        public bool IsFromCreditCardDuplicate { get; set; } = false;

        //Other
        public bool IsFromNationalityInvalid { get; set; } = false;
        /// <summary>
        /// This is private, so callers can choose the type only through a constructor argument.
        /// </summary>
        DigitalLendingUnsuccessType Type { get; set; }
        /// <summary>
        /// Both optional arguments default to empty strings, and an empty string is passed as the
        /// fourth argument.
        /// </summary>
        public DigitalLendingOfConfirmProfileErrorPage (DigitalLendingUnsuccessType type, string branchName = "", string phoneNumber = "") : this(type, branchName, phoneNumber, "")
        {
            
        }
    }
}

/*
 * Fills the unsuccess page's texts and contact details in its constructor, before the XAML loads.
 * The constructor trims the caller's branch name and message and reads the profile validation text
 * from RegisterDetailModel.Current. It then picks the Thai only or standard resource set and
 * switches on the unsuccess type to set the title, back text, message, branch name, branch phone
 * and CallNumber, setting one Is... flag for most types. After the switch it derives
 * IsShowBranchPhone from the final CallNumber, loads the XAML and binds the page to itself. All of
 * this runs in one try block whose failures are logged.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using Rg.Plugins.Popup.Services;

namespace BrasaRex.Views.DigitalLending
{
    public partial class DigitalLendingOfConfirmProfileErrorPage : ContentPage
    {
        /// <summary>
        /// This is the fallback number used when the caller passes no phone, but only in cases that
        /// keep a fallback. Cases that clear it or take the raw caller phone can leave it empty.
        /// </summary>
        private string CallNumber { get; set; } = "1555";
        /// <summary>
        /// This starts true but is always recomputed from CallNumber before binding, so the initial
        /// value never reaches the view.
        /// </summary>
        public bool IsShowBranchPhone { get; set; } = true;

        /// <summary>
        /// The type selects the title, back text, default message and branch contact. Texts come
        /// from the Thai only or standard resource set, chosen by RegisterDetailModel.Current. A
        /// caller message or branch name is trimmed and preferred over the resource default where a
        /// case allows it.
        /// </summary>
        public DigitalLendingOfConfirmProfileErrorPage(DigitalLendingUnsuccessType type, string branchName, string phoneNumber, string message)
        {
            // Argument handling, text selection, XAML loading and binding all share this one try.
            // An exception at any step skips every later step, including InitializeComponent and
            // the BindingContext assignment if they have not run yet.
            try
            {
                // Type keeps the requested value even when the switch falls through to the default
                // situation texts, so it can differ from what the page actually shows.
                Type = type;
                // When branchName has no value, TxtBranchName keeps whatever it held before this
                // line. Every case below overwrites it, except the credit card cases, which only
                // fill it when it is still empty.
                TxtBranchName = !Helper.IsNoValue(branchName) ? Helper.Trim(branchName) : TxtBranchName;
                // A message with no value is kept exactly as given, which may be null or blank.
                // Each case below tests it again with Helper.IsNoValue and substitutes its own
                // resource text, so a caller message always wins over the default.
                TxtMessage = !Helper.IsNoValue(message) ? Helper.Trim(message) : message;
                // This is null when there is no current RegisterDetailModel. Only the invalid ID
                // type cases replace it, with their own resource text.
                TxtInvalidData = RegisterDetailModel.Current?.StrValidCustomerProfile;

                // The Thai only resource set is used only when a current model exists and flags
                // IsThaiOnly. A null model falls through to the standard texts in the else branch.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    // Contact handling falls into four groups. Situation, product and nationality
                    // cases keep a phone but blank both contact texts. Loan cases use resource
                    // branch texts with a defaulting phone. Credit card cases keep the caller's
                    // branch name and take the caller's phone with no default. The no saving and
                    // no account cases of both products drop the contact entirely.
                    switch (type)
                    {
                        case DigitalLendingUnsuccessType.Situation:
                            IsFromSituation = false;
                            // For this case, every text in the Thai only branch comes from a
                            // _thaionly resource key, and the standard branch reads the same key
                            // without that suffix.
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_situation_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_situation_thaionly;
                            // The trimmed caller phone replaces the default only when it has a
                            // value; otherwise the initial CallNumber stays. This case still
                            // clears the branch name and phone text, yet CallNumber stays
                            // non-empty, so IsShowBranchPhone ends up true.
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            // Blanking the branch name here overrides any branchName the caller
                            // passed, so for this type the argument has no visible effect.
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_situation_thaionly;
                            break;

                        // Invalid product data follows the situation pattern and differs only in
                        // its resource texts. It keeps the caller phone or the default CallNumber,
                        // blanks the branch name and phone line, and uses the caller message or
                        // the product resource message.
                        case DigitalLendingUnsuccessType.InvalidProductData:
                            IsInvalidProductData = false;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_invaliddata_product_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_invaliddata_product_thaionly;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_invaliddata_product_thaionly;
                            break;
                            
                        // The nationality case reads the same resource keys as the standard
                        // branch, without the _thaionly suffix, so both language modes show the
                        // same nationality title, back text and message.
                        case DigitalLendingUnsuccessType.FromNationalityInvalid:
                            IsFromNationalityInvalid        = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_nationality;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_nationality;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_nationality;
                            break;
                            
                        // All loan cases share one title and one back text. Only the message
                        // resource names the specific reason, unless the caller supplied a
                        // message.
                        case DigitalLendingUnsuccessType.FromLoanLowerAge20:
                            IsFromLoanLowerAge20            = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan_thaionly;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            // For example, a caller branchName of " North " is trimmed to "North"
                            // on entry and then replaced here, so it never reaches the view for
                            // this reason.
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname_thaionly;
                            // The phone line is the localized label, a space, then CallNumber. For
                            // example, a phoneNumber of " 021 " trims to "021", giving label + "
                            // 021". With no phone passed, the default CallNumber is appended
                            // instead.
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone_thaionly + " " + CallNumber;
                            // For example, a null message shows the loan under-20 resource text,
                            // while a message of " Age check failed " shows the trimmed "Age check
                            // failed" instead.
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_lowerage20_thaionly;
                            break;
                            
                        // Over-60 loans get the same contact details as under-20 loans; only the
                        // flag and the default message differ.
                        case DigitalLendingUnsuccessType.FromLoanOverAge60:
                            IsFromLoanOverAge60             = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan_thaionly;
                            // A caller phone with no value falls back to the initial CallNumber
                            // here. This loan reason therefore shows a branch phone even when the
                            // caller passed none: the line reads the label, a space and "1555".
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_overage60_thaionly;
                            break;
                            
                        case DigitalLendingUnsuccessType.FromLoanNoSaving:
                            IsFromLoanNoSaving              = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan_thaionly;
                            // For no savings, CallNumber is cleared on purpose rather than
                            // defaulted, so IsShowBranchPhone turns false and no branch contact is
                            // shown. The caller's phoneNumber is ignored here.
                            CallNumber                      = "";
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_nosaving_thaionly;
                            break;
                            
                        // No account handles the contact exactly like no saving. CallNumber and
                        // both branch texts are emptied, so IsShowBranchPhone ends up false
                        // whatever phone or branch name the caller passed.
                        case DigitalLendingUnsuccessType.FromLoanNoAccount:
                            IsFromLoanNoAccount             = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan_thaionly;
                            CallNumber                      = "";
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_noaccount_thaionly;
                            break;
                            
                        case DigitalLendingUnsuccessType.FromLoanNoCompany:
                            // This case sets no Is... flag, unlike the other loan reasons. Only
                            // the texts and contact details tell it apart.
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan_thaionly;
                            // As with the other defaulting loan cases, a trimmed caller phone wins
                            // and the initial CallNumber is the fallback.
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_nocompany_thaionly;
                            break;
                            
                        // Invalid data and its cancel variant keep the standard loan contact. Each
                        // differs from the age cases only in its flag and its message resource.
                        case DigitalLendingUnsuccessType.FromLoanInvalidData:
                            IsFromLoanInvalidData           = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan_thaionly;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_invaliddata_thaionly;
                            break;
                            
                        // The cancel variant has its own message resource but shares the title,
                        // back text and contact rules of the plain invalid data case.
                        case DigitalLendingUnsuccessType.FromLoanInvalidDataCancel:
                            IsFromLoanInvalidDataCancel     = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan_thaionly;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_invaliddata_cancel_thaionly;
                            break;

                        // Credit card cases use their own title, back text and branch labels,
                        // separate from the loan ones, so changing a loan resource does not affect
                        // them.
                        case DigitalLendingUnsuccessType.FromCreditCardLowerAge20:
                            IsFromCreditCardLowerAge20      = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard_thaionly;
                            // The credit card cases take the caller's phone as given, with no
                            // fallback to the default CallNumber. A missing phone gives an empty
                            // CallNumber, which hides the branch phone through IsShowBranchPhone
                            // below.
                            CallNumber                      = Helper.Trim(phoneNumber);
                            // Credit card cases keep the branch name the caller passed, trimmed on
                            // entry. They fall back to the resource text only when none was given.
                            // The loan cases instead always replace it with their own resource
                            // text.
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname_thaionly;
                            // For example, a phoneNumber of " 0212 " trims to "0212", and the line
                            // becomes the credit card phone label, a space and "0212". The line is
                            // built even when CallNumber is empty; IsShowBranchPhone then hides
                            // it.
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_lowerage20_thaionly;
                            break;

                        case DigitalLendingUnsuccessType.FromCreditCardOverAge60:
                            IsFromCreditCardOverAge60       = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard_thaionly;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            // For example, a branchName of " Central " reaches this line as
                            // "Central" and is kept. A branchName with no value leaves
                            // TxtBranchName unchanged on entry, so this test replaces it with the
                            // credit card resource name.
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_overage60_thaionly;
                            break;
                            
                        case DigitalLendingUnsuccessType.FromCreditCardNoAccount:
                            IsFromCreditCardNoAccount       = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard_thaionly;
                            // For a credit card without an account, the branch contact is dropped
                            // entirely. The empty CallNumber hides the phone, and any branch name
                            // the caller passed is discarded.
                            CallNumber                      = "";
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_noaccount_thaionly;
                            break;

                        // This case sets no Is... flag, unlike the other credit card reasons. Only
                        // the texts and contact details tell it apart.
                        case DigitalLendingUnsuccessType.FromCreditCardNoCompany:
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard_thaionly;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_nocompany_thaionly;
                            break;

                        // Invalid data shares all contact handling with the other credit card
                        // reasons: caller phone with no fallback and caller branch name with a
                        // resource fallback.
                        case DigitalLendingUnsuccessType.FromCreditCardInvalidData:
                            IsFromCreditCardInvalidData     = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard_thaionly;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_invaliddata_thaionly;
                            break;
                            
                        // The cancel variant differs from plain credit card invalid data only in
                        // its flag and its message resource.
                        case DigitalLendingUnsuccessType.FromCreditCardInvalidDataCancel:
                            IsFromCreditCardInvalidDataCancel = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard_thaionly;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_invaliddata_cancel_thaionly;
                            break;
                            
                        // Besides its flag, this is the only credit card reason that also
                        // overwrites TxtInvalidData, so the page gets two changed texts for this
                        // one type.
                        case DigitalLendingUnsuccessType.FromCreditCardInvalidIDType:
                            IsFromCreditCardInvalidIDType   = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard_thaionly;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone_thaionly + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_invaliddata_thaionly;
                            // This replaces the profile validation text taken from
                            // RegisterDetailModel, so the page names the ID type as the invalid
                            // field. The message itself reuses the general invalid data text.
                            TxtInvalidData                  = DigitalLendingResources.confirm_profile_error_message_creditcard_invaliddata_idtype_thaionly;
                            break;
                            
                        case DigitalLendingUnsuccessType.FromCreditCardDuplicate:
                            IsFromCreditCardDuplicate       = false;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard_thaionly;
                            // Duplicate applications take the caller's phone with no fallback,
                            // like every credit card reason except no account.
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname_thaionly;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone_thaionly + " " + CallNumber;
                            // A caller message still wins here, so the duplicate resource text
                            // appears only when no message was passed.
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_duplicate_thaionly;
                            break;
                            
                        // Any reason not listed above is shown with the situation texts, so a new
                        // DigitalLendingUnsuccessType value still produces a complete page.
                        default:
                            IsFromSituation = false;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_situation_thaionly;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_situation_thaionly;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_situation_thaionly;
                            break;
                    }
                    
                }
                else
                {
                    // The standard switch mirrors the Thai only one case for case, with the same
                    // contact rules and resource keys without the _thaionly suffix. A change to
                    // one case's contact handling usually needs the matching change in the other
                    // branch.
                    switch (type)
                    {
                        case DigitalLendingUnsuccessType.Situation:
                            IsFromSituation = false;
                            TxtTitle = DigitalLendingResources.confirm_profile_error_title_situation;
                            TxtBtnBack = DigitalLendingResources.confirm_profile_error_back_to_main_page_situation;
                            // As in the Thai only branch, the branch name and phone text are
                            // cleared, while CallNumber keeps the caller phone or the default.
                            CallNumber = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName = "";
                            TxtBranchPhone = "";
                            TxtMessage = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_situation;
                            break;

                        // As in the Thai only branch, invalid product data keeps a phone in
                        // CallNumber but blanks both branch texts.
                        case DigitalLendingUnsuccessType.InvalidProductData:
                            IsInvalidProductData = false;
                            TxtTitle = DigitalLendingResources.confirm_profile_error_title_invaliddata_product;
                            TxtBtnBack = DigitalLendingResources.confirm_profile_error_back_to_main_page_invaliddata_product;
                            CallNumber = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName = "";
                            TxtBranchPhone = "";
                            TxtMessage = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_invaliddata_product;
                            break;

                        // In the standard language branch, this case also resets the situation and
                        // invalid product flags before marking nationality. The Thai only branch
                        // sets only the nationality flag.
                        case DigitalLendingUnsuccessType.FromNationalityInvalid:
                            IsInvalidProductData            = false;
                            IsFromSituation                 = false;
                            IsFromNationalityInvalid        = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_nationality;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_nationality;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_nationality;
                            break;

                        // Standard loan cases take the branch name and phone label from the keys
                        // without the suffix. The phone fallback and the branch override work as
                        // in the Thai only branch.
                        case DigitalLendingUnsuccessType.FromLoanLowerAge20:
                            IsFromLoanLowerAge20            = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname;
                            // For example, a phoneNumber of " 021 " gives the standard loan phone
                            // label, a space and "021". With no caller phone, "1555" is appended
                            // instead.
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_lowerage20;
                            break;

                        case DigitalLendingUnsuccessType.FromLoanOverAge60:
                            IsFromLoanOverAge60             = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_overage60;
                            break;

                        case DigitalLendingUnsuccessType.FromLoanNoSaving:
                            IsFromLoanNoSaving              = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan;
                            // Clearing CallNumber here hides the branch phone for the no savings
                            // reason in the standard language, as in the Thai only branch.
                            CallNumber                      = "";
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_nosaving;
                            break;

                        // No account clears the contact the same way as no saving, leaving
                        // IsShowBranchPhone false.
                        case DigitalLendingUnsuccessType.FromLoanNoAccount:
                            IsFromLoanNoAccount             = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan;
                            CallNumber                      = "";
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_noaccount;
                            break;

                        // No company sets no flag here either, matching its Thai only counterpart.
                        // Only its message resource tells it apart from the other loan reasons.
                        case DigitalLendingUnsuccessType.FromLoanNoCompany:
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_nocompany;
                            break;
                            
                        // Invalid data and its cancel variant keep the loan branch name and the
                        // defaulting phone. They differ from each other only in flag and message.
                        case DigitalLendingUnsuccessType.FromLoanInvalidData:
                            IsFromLoanInvalidData           = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_invaliddata;
                            break;

                        case DigitalLendingUnsuccessType.FromLoanInvalidDataCancel:
                            IsFromLoanInvalidDataCancel     = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_ploan;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_ploan;
                            CallNumber                      = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName                   = DigitalLendingResources.confirm_profile_error_message_ploan_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_ploan_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_ploan_invaliddata_cancel;
                            break;

                        // Standard credit card cases keep the caller's trimmed branch name and
                        // fall back to the standard credit card branch name resource only when
                        // none was given.
                        case DigitalLendingUnsuccessType.FromCreditCardLowerAge20:
                            IsFromCreditCardLowerAge20      = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard;
                            // With no fallback, a missing caller phone leaves CallNumber empty and
                            // the branch phone hidden.
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_lowerage20;
                            break;

                        case DigitalLendingUnsuccessType.FromCreditCardOverAge60:
                            IsFromCreditCardOverAge60       = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_overage60;
                            break;
                            
                        // The branch contact is dropped for a credit card without an account,
                        // whatever branchName and phoneNumber were passed, so IsShowBranchPhone
                        // ends up false.
                        case DigitalLendingUnsuccessType.FromCreditCardNoAccount:
                            IsFromCreditCardNoAccount       = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard;
                            CallNumber                      = "";
                            TxtBranchName                   = "";
                            TxtBranchPhone                  = "";
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_noaccount;
                            break;

                        // No company sets no flag, as in the Thai only branch. Its contact
                        // handling matches the other credit card reasons.
                        case DigitalLendingUnsuccessType.FromCreditCardNoCompany:
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_nocompany;
                            break;
                            
                        // Invalid data and its cancel variant below share all contact handling and
                        // differ only in flag and message resource.
                        case DigitalLendingUnsuccessType.FromCreditCardInvalidData:
                            IsFromCreditCardInvalidData     = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_invaliddata;
                            break;
                            
                        case DigitalLendingUnsuccessType.FromCreditCardInvalidDataCancel:
                            IsFromCreditCardInvalidDataCancel = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_invaliddata_cancel;
                            break;
                            
                        case DigitalLendingUnsuccessType.FromCreditCardInvalidIDType:
                            IsFromCreditCardInvalidIDType   = true;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard;
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_invaliddata;
                            // This overrides the model's validation text with the ID type text
                            // from the standard resource set.
                            TxtInvalidData                  = DigitalLendingResources.confirm_profile_error_message_creditcard_invaliddata_idtype;
                            break;
                            
                        case DigitalLendingUnsuccessType.FromCreditCardDuplicate:
                            IsFromCreditCardDuplicate       = false;
                            TxtTitle                        = DigitalLendingResources.confirm_profile_error_title_creditcard;
                            TxtBtnBack                      = DigitalLendingResources.confirm_profile_error_back_to_main_page_creditcard;
                            // Duplicate takes the caller's phone with no fallback, so a call
                            // without a phone hides the branch phone for this reason.
                            CallNumber                      = Helper.Trim(phoneNumber);
                            TxtBranchName                   = !Helper.IsNoValue(TxtBranchName) ? TxtBranchName : DigitalLendingResources.confirm_profile_error_message_creditcard_branchname;
                            TxtBranchPhone                  = DigitalLendingResources.confirm_profile_error_message_creditcard_branchphone + " " + CallNumber;
                            TxtMessage                      = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_creditcard_duplicate;
                            break;

                        // This mirrors the Thai only default: unlisted reasons get the situation
                        // title, back text and message.
                        default:
                            IsFromSituation = false;
                            TxtTitle = DigitalLendingResources.confirm_profile_error_title_situation;
                            TxtBtnBack = DigitalLendingResources.confirm_profile_error_back_to_main_page_situation;
                            // The default keeps the caller phone or the initial CallNumber, so an
                            // unlisted type usually ends with IsShowBranchPhone true while both
                            // branch texts stay blank.
                            CallNumber = !Helper.IsNoValue(phoneNumber) ? Helper.Trim(phoneNumber) : CallNumber;
                            TxtBranchName = "";
                            TxtBranchPhone = "";
                            TxtMessage = !Helper.IsNoValue(TxtMessage) ? TxtMessage : DigitalLendingResources.confirm_profile_error_message_situation;
                            break;
                    }
                }

                // Whether the branch phone shows depends only on the final CallNumber, so this
                // must run after the switch. A phone number that is null, empty or
                // Helper.IsNoValue hides the phone, even when TxtBranchPhone already holds the
                // label text.
                IsShowBranchPhone = !Helper.IsNoValue(CallNumber);

                // All bound properties are assigned before the XAML loads and before
                // BindingContext is set. The first binding pass therefore reads final values
                // without needing change notification.
                InitializeComponent();
                // The page hides the navigation bar, so leaving it relies on the page's own back
                // button, whose text is TxtBtnBack.
                NavigationPage.SetHasNavigationBar(this, false);
                // The XAML bindings resolve against the page's own properties, such as TxtTitle,
                // TxtMessage and IsShowBranchPhone, so renaming one of those properties breaks its
                // binding by name.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                // Any exception, including one from InitializeComponent, is only logged. The page
                // is still constructed and may then lack its content or bindings.
                Helper.DebugError(this, ex);
            }
        }
    }

}

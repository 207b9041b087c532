/*
 * Shows a read-only summary of a statement request and lets the user confirm consent before paying
 * the fee. The constructor builds the page's binding model, styles the fixed entry fields, and
 * adds display rows for other persons and selected accounts, each bound to its own item model. The
 * consent toggle drives IsEnableConfirm, which is cleared each time the page appears. Confirming
 * calls the connection's consent step and, on a good result, opens a transfer page where the user
 * picks the account that pays the fee.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.DTO;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Statement.FSS.BindingModel;
using BrasaRex.Views.Statement.FSS.Model;
using BrasaRex.Views.Statement.FSS.Custom;
using BrasaRex.Views.Transfer;

namespace BrasaRex.Views.Statement.FSS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FSSReviewPage : ContentPage
    {
        FSSReviewBindingModel bindingModel;
        public FSSReviewPage()
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.bindingModel = new FSSReviewBindingModel();

            entryApplicantName.SetLabelStyle("Style-Label-MainBodyMedium");
            entryCitizenID.SetLabelStyle("Style-Label-MainBodyMedium");
            entryApplicantLanguage.SetLabelStyle("Style-Label-MainBodyMedium");
            entryNumberOfCopies.SetLabelStyle("Style-Label-MainBodyMedium");
            entryPurposeOfRequest.SetLabelStyle("Style-Label-MainBodyMedium");
            entryCertificationDate.SetLabelStyle("Style-Label-MainBodyMedium");
            entrySpecifyCurrency.SetLabelStyle("Style-Label-MainBodyMedium");
            entryShowBalance.SetLabelStyle("Style-Label-MainBodyMedium");
            entryShowDebenture.SetLabelStyle("Style-Label-MainBodyMedium");
            entryCertificationType.SetLabelStyle("Style-Label-MainBodyMedium");

            // The other-person section stays hidden unless the list has at least one entry, while
            // selected accounts are always added, so an empty account list just leaves that layout
            // empty.
            if (this.bindingModel.OtherPersonList.Count > 0)
            {
                this.layoutOtherPerson.IsVisible = true;
                foreach(FSSReviewOtherPersonBindingModel item in this.bindingModel.OtherPersonList)
                {
                    AddOtherPerson(item);
                }
            }

            foreach (FSSReviewSelectedAccountBindingModel item in this.bindingModel.AllSelectedAccount)
            {
                AddSelectedAccount(item);
            }

            // The page context is set after the dynamic rows are built; those rows keep the item
            // model given to them in AddOtherPerson and AddSelectedAccount, so this assignment
            // does not rebind them.
            this.BindingContext = this.bindingModel;
        }

        protected override void OnAppearing()
        {
            // OnAppearing also runs when the user comes back from the transfer page, so consent
            // must be given again before each confirm.
            this.bindingModel.IsAcceptConsent = false;
            this.bindingModel.IsEnableConfirm = this.bindingModel.IsAcceptConsent;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back handling, so FSSHelper alone decides which
            // page is popped.
            FSSHelper.PopFSSPage(this);
            return true;
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            // The on-screen back button goes through the same path as the hardware back button.
            this.OnBackButtonPressed();
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
            // Cancel skips any pages in between and returns straight to the information page.
            await NavigationUtils.PopToPage<FSSInformationPage>(Application.Current.MainPage.Navigation);
        }

        private async void ConfirmButton_Clicked(object sender, EventArgs e)
        {
            FullWaitingSign.ShowWaitingSign(this);
            // The waiting sign stays up for the whole call and the push; it is removed on the
            // error, success and exception paths.
            AccountList account = null;
            try
            {
            account = await PrinoMex.Current.Connection.FSSConfirmConsent();
            // A null reply is handled like an error reply, and the null is passed to the error
            // dialog as is.
            if (account == null || account.IsError())
            {
                await ErrorUtils.ShowErrorDialog(this, account);
            }
            else
            {
                // The callback carries the consent result and the shared FSS model into the
                // transfer flow.
                FSSTransferPageCallback fSSTransferPageCallback = new FSSTransferPageCallback(account, FSSModel.Current);
                TransferPage transferPage = new TransferPage(FSSResources.account_for_paying_fee, StringResources.button_back,
                    null, null, null, fSSTransferPageCallback,
                    TransferPage.TransferPageState.SelectFromAccount, TransferPage.TransferPageState.SelectFromAccount);
                // The display is updated before the push, so the page is already in its
                // fee-payment form when it is shown.
                transferPage.FSSUpdateDisplay();
                await NavigationUtils.PushPageWithoutTabBar(this, transferPage);
            }
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        private void AcceptConsent_Tapped(object sender, EventArgs e)
        {
            // Tapping the label flips the flag itself, and the confirm button follows the new
            // value.
            this.bindingModel.IsAcceptConsent = !this.bindingModel.IsAcceptConsent;
            this.bindingModel.IsEnableConfirm = this.bindingModel.IsAcceptConsent;
        }

        private void AcceptConsent_Checked(object sender, EventArgs e)
        {
            // Only the confirm state is copied here, so this handler relies on IsAcceptConsent
            // already holding the new checkbox value when the event fires.
            this.bindingModel.IsEnableConfirm = this.bindingModel.IsAcceptConsent;
        }

        private void AddOtherPerson(FSSReviewOtherPersonBindingModel bindingModel)
        {
            Label labelThirdPartyName = new Label
            {
                Margin = new Thickness(0, 0, 0, 1),
                Text = FSSResources.name_surname,
                Style = (Style)Application.Current.Resources["Style-Label-SubNavigation"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
            // The entry is disabled for display only, and its negative top margin pulls it up
            // under its label.
            SyrorelEntryLineColor entryOtherPerson = new SyrorelEntryLineColor
            {
                Margin = new Thickness(0, -5, 0, 6),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsEnableEntry = false
            };
            entryOtherPerson.SetLabelStyle("Style-Label-MainBodyMedium");
            // The path FullName resolves against the person's item model set on the next line, not
            // against the page model.
            entryOtherPerson.SetBinding(SyrorelEntryLineColor.TextProperty, "FullName", BindingMode.OneWay);
            entryOtherPerson.BindingContext = bindingModel;
            this.layoutOtherPersonList.Children.Add(labelThirdPartyName);
            this.layoutOtherPersonList.Children.Add(entryOtherPerson);
        }

        private void AddSelectedAccount(FSSReviewSelectedAccountBindingModel bindingModel)
        {
            FSSSelectAccountRow selectAccountRow = new FSSSelectAccountRow
            {
                Margin = new Thickness(0, 12, 0, 0),
                IsEnabledSelect = false
            };
            // The Account binding resolves against this row's own item model, and IsEnabledSelect
            // false keeps the row read-only.
            selectAccountRow.SetBinding(FSSSelectAccountRow.AccountProperty, "Account", BindingMode.OneWay);
            selectAccountRow.BindingContext = bindingModel;
            this.layoutSelectedAccount.Children.Add(selectAccountRow);
        }
    }
}

/*
 * A modal page where the user enters a PromptPay identifier, either as a transfer recipient or, in
 * request-to-transfer mode, as the payer. Its properties raise change notifications and the page
 * is its own BindingContext, so XAML bindings follow them. Each text change checks the input
 * length and enables Next only for 10 or 13 characters, cutting longer input to 13. Next asks the
 * shared connection to check the format. On success it publishes a new AccountEntity through
 * MessagingCenter and closes the modal; on failure it shows an error dialog.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Resources;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using BrasaRex.Views.Custom;
using BrasaRex.DTO;
using System.Threading.Tasks;
using BrasaRex.Services;


namespace BrasaRex.Views.Transfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromptPayAddNewReceipient : ContentPage
    {
        /// <summary>
        /// Within this page, mode is only ever set to Add, in the constructor.
        /// </summary>
        public enum ModeChange {  Add = 1, Edit = 2 }
        private string _txtPromptpayTransfer;
        private string _txtPromptpayTransferPlaceHolder;

        private bool _isshowimage;
        public bool IsShowImage { get { return _isshowimage; } set { _isshowimage = value; OnPropertyChanged("IsShowImage"); } }

        private bool _isloading;
        public bool Isloading { get { return _isloading; } set { _isloading = value; OnPropertyChanged("Isloading"); } }

        private ColorLineEntry _colorline;
        public ColorLineEntry Colorline { get { return _colorline; } set { _colorline = value; OnPropertyChanged("Colorline"); } }

        public string TxtPromptpayTransfer { get { return _txtPromptpayTransfer; } set { _txtPromptpayTransfer = value; OnPropertyChanged("TxtPromptpayTransfer"); } }
        public string TxtPromptpayTransferPlaceHolder { get { return _txtPromptpayTransferPlaceHolder; } set { _txtPromptpayTransferPlaceHolder = value; OnPropertyChanged("TxtPromptpayTransferPlaceHolder"); } }

        public AccountEntity Account { get; set; }
        public ModeChange mode { get; set; }

        /// <summary>
        /// Chains with isRTP false, so this overload always shows the transfer header and
        /// placeholder.
        /// </summary>
        public PromptPayAddNewReceipient(AccountEntity acc) : this(acc, false)
        {
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the connection is read from
        /// PrinoMex.Current when the page is created.
        /// </summary>
        SAL.SyrorelConnection connection = SAL.PrinoMex.Current.Connection;
        public PromptPayAddNewReceipient(AccountEntity acc,bool isRTP)
        {
            this.Account = acc;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            BindingContext = this;
            this.mode = ModeChange.Add;

            // The flag only chooses which resource texts fill the header and the entry
            // placeholder; validation and the result message are the same in both modes.
            if (isRTP) // RequestToTransfer
            {
                PageHeader.Text = RTPResources.RequestToTransfer_enter_payer_detail;
                PromptpayTransferEntry.PlaceHolder = RTPResources.transfer_promptpay_input_transfer;
            }
            else
            {
                // Transfer
                PageHeader.Text = TransferResources.transfer_promptpay_add_receipient;
                PromptpayTransferEntry.PlaceHolder = TransferResources.transfer_promptpay_input_transfer;
            }

        }


        private async void CloseNavigationBar_Clicked(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        private void PromptpayTransferEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var name = TxtPromptpayTransfer;

                var isallow = false;

                // For empty input isallow stays false, so Next is disabled and IsShowImage keeps
                // its previous value.
                if (name.Length > 0)
                {

                    if (name.Length == 10)
                    {
                        IsShowImage = true;
                        isallow = true;
                    }
                    else if (name.Length == 13)
                    {
                        IsShowImage = true;
                        isallow = true;
                    }
                    else if (name.Length > 13)
                    {
                        IsShowImage = true;
                        isallow = true;
                        // Keeps the first 13 characters, so a 14-character input "12345678901234"
                        // becomes "1234567890123" and Next stays enabled.
                        TxtPromptpayTransfer = TxtPromptpayTransfer.Remove(13);
                    }
                    else
                    {
                        IsShowImage = false;
                        isallow = false;
                    }
                }
                // Next is enabled only when the length is 10, 13 or longer than 13 (after
                // truncation).
                btnNext.IsEnabled = isallow;
            }
            catch (Exception ex)
            {
            }
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            try
            {

                // Sets a flag on the shared PrinoMex.Current object before validation begins.
                BrasaRex.SAL.PrinoMex.Current.IsEntryNo = true;

                FullWaitingSign.ShowWaitingSign(this);
                // CheckPromptpayTransfer handles its own exceptions, so this await returns
                // normally and the waiting sign is always removed afterward.
                await CheckPromptpayTransfer(mode);
                FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
            }
        }

        private async Task CheckPromptpayTransfer(ModeChange _mode)
        {
            try
            {
                var result = await connection.CheckPrompayFormat(TxtPromptpayTransfer);

                if (result.IsError() == false)
                {
                    var acc = new AccountEntity();
                    acc.AccNo = TxtPromptpayTransfer;
                    acc.mode = (int)ModeTransferPromptpay.Add;
                    // The message goes out before the modal closes, so a subscriber to
                    // "selected-PromptPay" receives the entered identifier as AccNo with mode Add.
                    MessagingCenter.Send<object, AccountEntity>(this, "selected-PromptPay", acc);
                    await Navigation.PopModalAsync();
                }
                else
                {
                    // The page stays open on error so the user can correct the input.
                    await ErrorUtils.ShowErrorDialog(this, result);
                }
            }
            catch (Exception ex)
            {
            }
        }

    }
}

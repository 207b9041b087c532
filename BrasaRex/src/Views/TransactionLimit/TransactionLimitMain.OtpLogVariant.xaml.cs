/*
 * Handles the transaction-limit page's button by checking the device's OTP state with the server
 * and sending the user on to OTP confirmation, and builds a popup that summarises the last
 * recorded OTP use. The command reads the device IMEI once and passes it to both client calls.
 * Failed results are cast to BaseEntity and handed to the shared error dialog.
 */
using BrasaRex.Views.Common;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.DTO;
using BrasaRex.Services;
using BrasaRex.ViewModels.Dialog;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using BrasaRex.Model;

namespace BrasaRex.Views.TransactionLimit
{
    public partial class TransactionLimitMain : ContentPage
    {
        public TransactionLimitMain()
        {
            InitializeComponent();
            InitCommands();
            // Set after InitCommands because BtnOnClickCommand raises no change notification, so a
            // binding made earlier would keep reading null.
            BindingContext = this;
        }
        #region ==========Commands==========

        public ICommand BtnOnClickCommand { get; protected set; }
        private void InitCommands()
        {
            // The viewName argument is not used, so every button bound to this command runs the
            // same OTP flow.
            this.BtnOnClickCommand = new Command<string>(
                execute: async (viewName) =>
                {
                    var translationClient = new LimitOTPClient();

                    string imei = DeviceUtils.GetImei();

                    var checkOtp = await translationClient.CheckOTPAppAsync(imei);

                    if (checkOtp.ErrorCode == ErrorCode.Success)
                    {
                        var otpPage = new ConfirmOTPNewPage();
                        await Navigation.PushAsync(otpPage);
                    }
                    else if (checkOtp.ErrorCode == ErrorCode.NotUseOTP)
                    {
                        // For NotUseOTP a code is requested for the same IMEI, and only a
                        // successful send opens the confirmation page.
                        var resultData = await translationClient.GetOTPToPhoneAsync(imei);

                        // A failed send leaves the user on this page and shows the error dialog.
                        if (resultData.ErrorCode == ErrorCode.Success)
                        {
                            var otpPage = new ConfirmOTPNewPage();
                            await Navigation.PushAsync(otpPage);
                        }
                        else
                        {
                            BaseEntity sendData = (BaseEntity)resultData;
                            ErrorUtils.ShowErrorDialog(this, sendData);
                        }
                    }
                    else
                    {
                        // Any other check result shows the error dialog without navigating.
                        BaseEntity data = (BaseEntity)checkOtp;
                        ErrorUtils.ShowErrorDialog(this, data);
                    }

                });
        }

        private async void ShowLog(LogUseOTPEntity logUseOTP)
        {
            string title = StringResources.title_transaction_logs;
            string noteMessage;
            // A null Time means no use is recorded, so a fixed message replaces the formatted one.
            if (logUseOTP.Time == null)
            {
                noteMessage = StringResources.otp_log_not_use;
            }
            else
            {
                string datetime = DateUtils.ConvertTimeToString(logUseOTP.Time);

                string format = StringResources.otp_log_message;
                // The format receives three values in this order: formatted time, provider, phone.
                noteMessage = String.Format(format, datetime,
                    logUseOTP.Provider,
                    logUseOTP.Phone);
            }

            var dialog = new NoteDialogModel(title, noteMessage);
            // The popup is made non-cancelable, so it is meant to be closed through its buttons.
            dialog.SetCancelable(false);
            dialog.SetPositiveButton(StringResources.button_detail, () => OpenOTPLog());
            dialog.SetNegativeButton(StringResources.button_understood);
            await PopupNavigation.PushAsync(dialog);
        }

        private void OpenOTPLog()
        {
        }

        #endregion
    }
}

/*
 * Shows the outcome of a digital lending registration as a full-screen page with an image, a
 * title, up to four message lines and a back button. The first constructor picks texts from
 * resources by the result, the apply type and the thaiOnly flag read from
 * RegisterDetailModel.Current; the second takes ready-made texts from the caller. Both
 * constructors set the properties before binding the page to itself. OnAppearing reports a page
 * view, or an error event built from the shown texts, and the back button runs the caller's
 * callback or returns to the overview page.
 */
using System;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using BrasaRex.SAL;
using BrasaRex.Services;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static BrasaRex.SAL.PrinoMex;

namespace BrasaRex.Views.DigitalLending
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DigitalLendingOfRegisterResultPage : ContentPage
	{
		/// <summary>
		/// Signature of the callback run by the back button; it receives this page so the handler
		/// can navigate away from it.
		/// </summary>
		public delegate void DoneButtonClickedDelegate(ContentPage page);

		public ImageSource Image { get; set; }
		public string TxtTitle { get; set; }
		public string TxtMessage { get; set; }
		public string TxtMessage2 { get; set; }
		public string TxtMessage3 { get; set; }
		public string TxtMessage4 { get; set; }
		public string TxtBtnBack { get; set; }
        /// <summary>
        /// Read once in each constructor; selects the thaiOnly variants of the credit card texts
        /// and of the notification text.
        /// </summary>
        private bool thaiOnly;

		/// <summary>
		/// When left null, the back button falls back to DigitalLendingPage.GoToOverviewPage.
		/// </summary>
		public DoneButtonClickedDelegate DoneButtonClicked { get; set; }
        /// <summary>
        /// Set only by the first constructor; OnAppearing compares it with Success to choose which
        /// analytics to send.
        /// </summary>
        private DigitalLendingOfRegisterResult _type;

		/// <summary>
		/// RegisterDetailModel.Current must already hold the application, since ApplyType,
		/// IsThaiOnly and Product are read from it. If ApplyType is neither Loan nor CreditCard,
		/// only Image is set and every text stays null. Any exception is logged by
		/// Helper.DebugError and not rethrown.
		/// </summary>
		public DigitalLendingOfRegisterResultPage(
			DigitalLendingOfRegisterResult type,
			string msgError = "")
		{
            thaiOnly = RegisterDetailModel.Current.IsThaiOnly;
            _type = type;
			try
			{
				if (type == DigitalLendingOfRegisterResult.Success)
				{
                    // Success analytics are sent only on the success path; a failed registration
                    // reports its event later in OnAppearing.
                    SendEventToAnalytics();
                    Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_check_green.png");
                    if(RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan)
                    {
                        TxtBtnBack = DigitalLendingResources.register_result_back_to_main_page;
                        TxtTitle = DigitalLendingResources.register_result_success_title;
                        TxtMessage = DigitalLendingResources.register_result_success_message;
                        TxtMessage2 = DigitalLendingResources.register_result_success_message_2;
                        TxtMessage3 = DigitalLendingResources.register_result_success_message_3;
                        TxtMessage4 = DigitalLendingResources.register_result_success_message_4;

                        //แจ้ง pop ขอคะแนนจาก ncb
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // Queued on the main thread, so it shows after the constructor returns
                            // and hides itself after 5000 ms.
                            TopNotificationView
                            .ShowTopNotification(
                            this,
                            thaiOnly ? DigitalLendingResources.register_result_success_noti_thaionly : DigitalLendingResources.register_result_success_noti)
                            .AutoHide(5000);
                        });
                    }
                    else if(RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        TxtBtnBack = thaiOnly ? DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly : DigitalLendingCreditCardResources.register_result_back_to_main_page;
                        TxtTitle = thaiOnly ? DigitalLendingCreditCardResources.register_result_success_title_thaionly : DigitalLendingCreditCardResources.register_result_success_title;
                        TxtMessage = thaiOnly ? DigitalLendingCreditCardResources.register_result_success_message_thaionly : DigitalLendingCreditCardResources.register_result_success_message;
                        TxtMessage2 = thaiOnly ? DigitalLendingCreditCardResources.register_result_success_message_2_thaionly : DigitalLendingCreditCardResources.register_result_success_message_2;
                        TxtMessage3 = thaiOnly ? DigitalLendingCreditCardResources.register_result_success_message_3_thaionly : DigitalLendingCreditCardResources.register_result_success_message_3;
                        TxtMessage4 = thaiOnly ? DigitalLendingCreditCardResources.register_result_success_message_4_thaionly : DigitalLendingCreditCardResources.register_result_success_message_4;
                    }   
				}
				else
				{
                    Image = ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
                    if(RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan)
                    {
                        TxtBtnBack = DigitalLendingResources.register_result_back_to_main_page;
                        TxtTitle = DigitalLendingResources.register_result_error_title;
                        TxtMessage = DigitalLendingResources.register_result_error_message;
                        // msgError defaults to an empty string, so without a message this line is
                        // empty and OnAppearing leaves it out of the error description.
                        TxtMessage2 = msgError;
                    }
                    else if(RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard)
                    {
                        TxtBtnBack = thaiOnly ? DigitalLendingCreditCardResources.register_result_back_to_main_page_thaionly : DigitalLendingCreditCardResources.register_result_back_to_main_page;
                        TxtTitle = thaiOnly ? DigitalLendingCreditCardResources.register_result_error_title_thaionly : DigitalLendingCreditCardResources.register_result_error_title;
                        TxtMessage = thaiOnly ? DigitalLendingCreditCardResources.register_result_error_message_thaionly : DigitalLendingCreditCardResources.register_result_error_message;
                        TxtMessage2 = msgError;
                    }						
				}

				// The properties raise no change notification, so their values must be final
				// before BindingContext is assigned below; the bindings read them once at that
				// point.
				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);

				BindingContext = this;
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// Sends the success analytics unconditionally and outside the try block, so a failure
		/// there propagates to the caller. When ncbSaved is true, it also queues the same top
		/// notification as the Loan success path.
		/// </summary>
		public DigitalLendingOfRegisterResultPage(
			ImageSource image,
			string txtTitle,
			string txtMessage,
			string txtMessage2,
			string txtMessage3,
			string txtMessage4,
			string txtBtnBack,
            bool ncbSaved = false)
		{
            thaiOnly = RegisterDetailModel.Current.IsThaiOnly;
			SendEventToAnalytics();
			try
			{
				// A null image falls back to the error image.
				Image = image ?? ImageSource.FromResource("BrasaRex.Images.DigitalLending.display_big_unsusscess.png");
				TxtBtnBack = txtBtnBack;
				TxtTitle = txtTitle;
				TxtMessage = txtMessage;
				TxtMessage2 = txtMessage2;
				TxtMessage3 = txtMessage3;
				TxtMessage4 = txtMessage4;

				InitializeComponent();
				NavigationPage.SetHasNavigationBar(this, false);

				BindingContext = this;

                if (ncbSaved)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        TopNotificationView
                        .ShowTopNotification(
                        this,
                        thaiOnly ? DigitalLendingResources.register_result_success_noti_thaionly : DigitalLendingResources.register_result_success_noti)
                        .AutoHide(5000);
                    });
                }
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
			}
		}

		/// <summary>
		/// A Success result posts only a page view. Any other result joins the non-empty texts in
		/// display order, each followed by a newline, and posts them as one event. For example, a
		/// title "A", a message "B" and empty other lines give "A\nB\n", which then passes through
		/// Helper.Trim.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (_type == DigitalLendingOfRegisterResult.Success)
			{
				PrinoMex.Current.PostPageView("iFinSuccess", "ApplyIFin");
				return;
			}

			StringBuilder sb = new StringBuilder();
			if (!string.IsNullOrEmpty(TxtTitle))
			{
				sb.Append(TxtTitle).Append("\n");
			}
			if (!string.IsNullOrEmpty(TxtMessage))
			{
				sb.Append(TxtMessage).Append("\n");
			}
			if (!string.IsNullOrEmpty(TxtMessage2))
			{
				sb.Append(TxtMessage2).Append("\n");
			}
			if (!string.IsNullOrEmpty(TxtMessage3))
			{
				sb.Append(TxtMessage3).Append("\n");
			}
			if (!string.IsNullOrEmpty(TxtMessage4))
			{
				sb.Append(TxtMessage4).Append("\n");
			}

			string iFinDescription = Helper.Trim(sb.ToString());
			PrinoMex.Current.PostEvent("ApplyIFin", "iFinSuccessError", iFinDescription);
			PrinoMex.Current.PostPageView("iFinSuccessError", "ApplyIFin");
		}

		private async void Back_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Read into a local once, so the null check and the call use the same delegate.
				var doneButtonClicked = DoneButtonClicked;
				if (doneButtonClicked != null)
				{
					doneButtonClicked(this);
				}
				else
				{
					// Without a callback, the page goes back to the lending overview.
					DigitalLendingPage.GoToOverviewPage(this);
				}
			}
			catch (Exception ex)
			{
				Helper.DebugError(this, ex);
				// async void lets the error dialog be awaited here; failures from the callback or
				// the navigation are logged and then shown to the user.
				await ErrorUtils.ShowErrorDialog(this, ex);
			}
		}

		#region Analytices
        /// <summary>
        /// Chooses the event names by ApplyType and uses the English product name as the label. A
        /// Loan sends the same category and action to both calls; a CreditCard passes a separate
        /// event name as the first argument of SendFbAnalyticsEvent. Other types send nothing.
        /// </summary>
        private void SendEventToAnalytics()
        {
            DigitalLendingType type = RegisterDetailModel.Current.ApplyType;
            string productName = RegisterDetailModel.Current.Product.NameEn;

            if (DigitalLendingType.Loan == type)
            {
                string eventCategory = "syrorel_apply_loan";
                string eventAction = "syrorel_apply_loan_success";
                PrinoMex.Current.SendAnalyticsEvent(eventCategory, eventAction, productName);
                PrinoMex.Current.SendFbAnalyticsEvent(eventCategory, eventAction, productName);
            }
            else if (DigitalLendingType.CreditCard == type)
            {
                string eventName = "fb_mobile_add_to_cart";
                string eventCategory = "syrorel_apply_credit_card";
                string eventAction = "syrorel_apply_credit_card_success";
                PrinoMex.Current.SendAnalyticsEvent(eventCategory, eventAction, productName);
                PrinoMex.Current.SendFbAnalyticsEvent(eventName, eventAction, productName);
            }
        }
		#endregion
	}
}

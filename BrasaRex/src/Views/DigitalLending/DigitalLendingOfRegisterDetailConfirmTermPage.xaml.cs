/*
 * Shows a terms document in a web view as a modal page and reports the user's agreement back to
 * the confirm page that opened it. The constructor stores the opening page, the checkbox kind and
 * the terms URL, then sets button captions and loads the URL with a time-based version parameter.
 * The agree button becomes enabled once the web view finishes loading. Agreeing sets the matching
 * checkbox flag on the opening page and refreshes its agree button. For one checkbox it first
 * captures the page as an image and saves a draft on the server. Every path through the agree
 * handler closes the modal.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.DTO;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailConfirmTermPage : ContentPage
    {
        /// <summary>
        /// The page that opened this one, held as object and type-tested before each use; only the
        /// two confirm page types are acted on, and any other value or null leaves the handlers
        /// doing nothing but closing.
        /// </summary>
        private object MyPage { get; set; }
        /// <summary>
        /// Selects which checkbox on the opening page is set when the user agrees, and whether the
        /// screenshot-and-draft step runs.
        /// </summary>
        private DigitalLendingConfirmTermPageType PageType { get; set; }
        public string TxtTitle { get; set; }
        /// <summary>
        /// Starts as the URL passed in, and is replaced in OnLoadTerms by the full URL with a
        /// version parameter.
        /// </summary>
        private string TermUrl { get; set; }

        public DigitalLendingOfRegisterDetailConfirmTermPage(object mypage, DigitalLendingConfirmTermPageType pageType, string title, string termUrl)
        {
            // Any failure during setup is logged rather than thrown, so the page may still open
            // partly initialised.
            try
            {
                MyPage = mypage;
                PageType = pageType;
                TxtTitle = title;
                TermUrl = termUrl;

                // CloseNavigation
                InitializeComponent();
                // Hides the navigation bar, since the page closes itself through its own buttons.
                NavigationPage.SetHasNavigationBar(this, false);

                SetText();
                OnLoadTerms();

                // Binds the page to itself so the XAML can read TxtTitle.
                BindingContext = this;
                // When opened from either confirm page type the button row is hidden.
                if (mypage is DigitalLendingOfRegisterDetailConfirmPage)
                {
                    ButtonRow.IsVisible = false;
                }
                if (mypage is Views.DigitalLending.CreditCard.DigitalLendingOfCreditCardRegisterDetailConfirmPage)
                {
                    ButtonRow.IsVisible = false;
                }


            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Sets the default captions first, then overrides them with the credit-card resource
        /// strings when the opener is the credit-card confirm page.
        /// </summary>
        private void SetText()
        {
            DisagreeButtonswap.Text = DigitalLendingResources.terms_button_disagree;
            AgreeButtonswap.Text = DigitalLendingResources.terms_button_agree;

            if (MyPage != null)
            {
                if (MyPage is Views.DigitalLending.CreditCard.DigitalLendingOfCreditCardRegisterDetailConfirmPage)
                {
                    DisagreeButtonswap.Text = DigitalLendingCreditCardResources.terms_button_disagree;
                    AgreeButtonswap.Text = DigitalLendingCreditCardResources.terms_button_agree;
                }
                else if (MyPage is DigitalLendingOfRegisterDetailConfirmPage)
                {
                    DisagreeButtonswap.Text = DigitalLendingResources.terms_button_disagree;
                    AgreeButtonswap.Text = DigitalLendingResources.terms_button_agree;

                    // ContentGrid is the same grid captured as an image in AgreeButton_Clicked for
                    // this checkbox, so this padding shows in that capture.
                    if (PageType == DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox5)
                    {
                        ContentGrid.Padding = new Thickness(10, 10, 10, 10);
                    }
                }
            }
        }

        private void OnLoadTerms()
        {
            // Resolves the URL first, so the "?" test below looks at the full URL.
            TermUrl = Helper.GetFullSourceUrl(TermUrl);
            // A URL that already has a query gets "&version=" plus a 14-digit timestamp, while one
            // without gets "?version=". The value changes every second, so each load requests a
            // different URL.
            if (TermUrl.Contains("?"))
            {
                TermUrl = TermUrl + "&version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
            }
            else
            {
                TermUrl = TermUrl + "?version=" + DateTime.Now.ToString("ddMMyyyyHHmmss", new CultureInfo("en-AU"));
            }

            WebViewTerm.Uri = TermUrl;
        }

        /// <summary>
        /// Shows a waiting sign, applies the agreement to the opening page according to PageType,
        /// and always removes the sign and closes the modal in the finally block. Any exception is
        /// logged and shown as an error dialog before closing.
        /// </summary>
        private async void AgreeButton_Clicked(object sender, EventArgs e)
        {
            bool isSuccess = false;

            try
            {
                // Show Waiting Sign
                FullWaitingSign.ShowWaitingSign(this);

                if (MyPage != null)
                {
                    // For the credit-card opener, each handled checkbox kind sets its flag and
                    // then calls its matching update method.
                    if (MyPage is Views.DigitalLending.CreditCard.DigitalLendingOfCreditCardRegisterDetailConfirmPage)
                    {
                        Views.DigitalLending.CreditCard.DigitalLendingOfCreditCardRegisterDetailConfirmPage page = (Views.DigitalLending.CreditCard.DigitalLendingOfCreditCardRegisterDetailConfirmPage)MyPage;
                        switch (PageType)
                        {
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox2:
                                {
                                    page.IsCheckBox2 = true;
                                    page.UpdateAgreeButton2();
                                    break;
                                }
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox3:
                                {
                                    page.IsCheckBox3 = true;
                                    page.UpdateAgreeButton3();
                                    break;
                                }
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox4:
                                {
                                    page.IsCheckBox4 = true;
                                    page.UpdateAgreeButton4();
                                    break;
                                }
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox5:
                                {
                                    page.IsCheckBox5 = true;
                                    page.UpdateAgreeButton5();
                                    break;
                                }
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfCreditCardRegisterDetailConfirmPage_CheckBox6:
                                {
                                    page.IsCheckBox6 = true;
                                    page.UpdateAgreeButton6();
                                    break;
                                }
                        }
                    }
                    else if (MyPage is DigitalLendingOfRegisterDetailConfirmPage)
                    {
                        DigitalLendingOfRegisterDetailConfirmPage page = (DigitalLendingOfRegisterDetailConfirmPage)MyPage;
                        switch (PageType)
                        {
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox1:
                                {
                                    page.IsCheckBox1 = true;
                                    page.UpdateAgreeButton1();
                                    break;
                                }
                            // For these two kinds no flag is set on the opening page.
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox2:
                                {
                                    break;
                                }
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox3:
                                {
                                    break;
                                }
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox4:
                                {
                                    page.IsCheckBox4 = true;
                                    page.UpdateAgreeButton4();
                                    break;
                                }
                            // This kind captures ContentGrid, saves the image to the photo album,
                            // and uploads it as a draft image. The parent flag is set only if the
                            // upload succeeds.
                            case DigitalLendingConfirmTermPageType.DigitalLendingOfRegisterDetailConfirmPage_CheckBox5:
                                {
                                    // Take Screen Shot + Save Draft
                                    var fileBytes = DependencyService.Get<ICaptureService>().ToImageData(ContentGrid);

                                    // Save image to photo album
                                    try
                                    {
                                        // A failure saving to the photo album is only logged, and
                                        // the upload below still runs with the same bytes.
                                        await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(fileBytes, "Dalviro");
                                    }
                                    catch (Exception ex)
                                    {
                                        Helper.DebugError(this, ex);
                                    }

                                    // Save app.draft + #image
                                    RegisterDetailModel.Current.LatestSavePoint = 9;

                                    // Sends the apply type, product id, save point, draft id and
                                    // captured image bytes.
                                    var result = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, fileBytes, 1, "PLNECDG001D0024|4 NCB");

                                    // An error result shows a dialog and leaves isSuccess false,
                                    // so the checkbox is not set but the modal still closes.
                                    if (result.IsError())
                                    {
                                        await ErrorUtils.ShowErrorDialog(this, result);
                                    }
                                    else
                                    {
                                        isSuccess = true;

                                        // The result value is split on '|'. The length checks keep
                                        // a result with fewer parts from throwing.
                                        string[] result_split = Helper.Trim(result.ResultValue).Split('|');
                                        if ((result_split != null) && (result_split.Length > 0)) { string ConsentRequestedDateTime = Helper.Trim(result_split[0]); }
                                        if ((result_split != null) && (result_split.Length > 1)) { string ReferenceNoAcceptTC = Helper.Trim(result_split[1]); }

                                        // Stores the updated model as a local draft only after the
                                        // server save succeeded.
                                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                                    }

                                    if (isSuccess)
                                    {
                                        page.IsCheckBox5 = true;
                                        page.UpdateAgreeButton5();
                                    }
                                    break;
                                }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Remove Waiting Sign Close Page
                FullWaitingSign.RemoveWaitingSign(this);
                // Runs even after an error, so the user always returns to the opening page.
                // Removing the waiting sign first keeps it from staying on screen.
                await Navigation.PopModalAsync();
            }
        }

        /// <summary>
        /// Closes the modal without touching any flag on the opening page.
        /// </summary>
        private void DisagreeButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Close Page
                Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// The agree button is enabled once the terms finish loading. Any exception here is
        /// swallowed.
        /// </summary>
        protected void WebView_LoadingFinish(object sender, EventArgs e)
        {
            try
            {
                AgreeButtonswap.IsEnabled = true;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Has no behaviour: the try block is empty.
        /// </summary>
        private void WebView_ScrolledToBottom(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Has no behaviour.
        /// </summary>
        private void WebView_EvaluateCallback(object sender, EvaluateCallbackEventArgs e)
        {
           
        }
    }
}

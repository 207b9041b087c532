/*
 * Runs the information step of the FSS statement request. The page wraps a prefill entity in a
 * binding model and lets the user request the certificate either for themselves or for up to five
 * other people. On Next it validates the model, stores it in FSSModel.Current, fetches the account
 * list and opens FSSAccountPage. UpdateOtherPersonLayout keeps the other-person rows in step with
 * bindingModel.OtherPersonList by adding missing rows and rebinding each row to the list item at
 * the same index. Back navigation asks for confirmation only when the model reports changed data.
 */
using System;
using System.Threading.Tasks;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Statement.FSS.BindingModel;
using BrasaRex.Views.Statement.FSS.Custom;
using BrasaRex.Views.Statement.FSS.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Statement.FSS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FSSInformationPage : ContentPage
    {
        // Constants.
        private const int MaxOtherPerson = 5;

        // Binding data.
        private FSSInformationBindingModel bindingModel;

        // Constructor(s).
        public FSSInformationPage(DTO.Statement.FSS.FSSPreFillEntity preFillEntity)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            this.bindingModel = new FSSInformationBindingModel(preFillEntity);
            this.entryApplicantName.SetLabelStyle("Style-Label-MainBodyMedium");
            this.entryCitizenID.SetLabelStyle("Style-Label-MainBodyMedium");
            this.pickerApplicationLanguage.lblDisplayData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyMedium");
            this.pickerNumberOfCopies.lblDisplayData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyMedium");
            this.pickerPurposeOfRequest.lblDisplayData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyMedium");
            this.entryCertificationDate.SetLabelStyle("Style-Label-MainBodyMedium");
            this.pickerSpecifyCurrency.lblDisplayData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyMedium");
            this.pickerShowBalance.lblDisplayData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyMedium");
            this.pickerShowDebenture.lblDisplayData.SetDynamicResource(Label.StyleProperty, "Style-Label-MainBodyMedium");
            // The title text is used as a format string, so a {0} placeholder in it becomes a line
            // break.
            this.selectRowCertificateForOther.Title = string.Format(this.selectRowCertificateForOther.Title, Environment.NewLine);
            // The binding context is assigned after all the style setup, once the model exists.
            this.BindingContext = this.bindingModel;
        }

        // Event(s).
        void BackButton_Clicked(object sender, EventArgs e) => this.OnBackButtonPressed();
        protected override bool OnBackButtonPressed()
        {
            // The dialog cannot be awaited inside this synchronous override, so the check and the
            // pop run in a block queued on the main thread.
            Device.BeginInvokeOnMainThread(async () => 
            {
                bool result = true;
                if (this.bindingModel.IsDataChanged())
                {
                    // DisplayAlert returns true for the confirm button and false for cancel, so
                    // cancelling keeps the page open.
                    result = await this.DisplayAlert("", FSSResources.warning_lose_data, FSSResources.confirm, FSSResources.cancel);
                }
                if (result == true)
                {
                    await NavigationUtils.PopPage(this);
                }
            });
            // Returning true stops the platform's default back handling, so the page is popped
            // only by the queued block above.
            return true;
        }
        async void NextButton_Clicked(object sender, EventArgs e)
        {
            // Check no data.
            string message = "";
            // IsDataValid fills message through the ref parameter when validation fails, and that
            // text is shown as-is.
            if (!this.bindingModel.IsDataValid(ref message))
            {
                await this.DisplayAlert("", message, FSSResources.ok);
            }
            else
            {
                FullWaitingSign.ShowWaitingSign(this);
                // The model is saved to the shared FSSModel.Current before the fetch, so later
                // pages can read it.
                FSSModel.Current.InformationPageModel = this.bindingModel.GetModel();
                var accountList = await PrinoMex.Current.Connection.FSSGetAccountCASATD();
                // A null or error response goes to the shared error dialog, while a successful but
                // empty account list falls through to the unexpected-error alert.
                if (accountList == null || accountList.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, accountList);
                }
                else if (accountList.Account != null && accountList.Account.Count > 0)
                {
                    await NavigationUtils.PushPageWithoutTabBar(this, new FSSAccountPage(accountList));
                }
                else
                {
                    // Unexpected situation.
                    await this.DisplayAlert("", StringResources.error_message_unexpected, StringResources.button_ok);
                }
                // The waiting sign is removed after whichever of the three branches ran.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
        void CertificateForMySelf_SelectChanged(object sender, EventArgs e)
        {
            // Together with the handler below, this makes the two options mutually exclusive:
            // selecting one clears the other.
            if ((sender as FSSSelectRow).Selected == true)
            {
                this.selectRowCertificateForOther.Selected = false;
            }
        }
        void CertificateForOther_SelectChanged(object sender, EventArgs e)
        {
            if ((sender as FSSSelectRow).Selected == true)
            {
                this.selectRowCertificateForMySelf.Selected = false;
                // One blank person is added on first selection, so the section never opens empty.
                if (this.bindingModel.OtherPersonList.Count == 0)
                {
                    this.bindingModel.OtherPersonList.Add(new FSSInformationOtherPersonBindingModel());
                }
                this.UpdateOtherPersonLayout();
                this.ScrollToBottomAsync();
            }
            else
            {
                // On deselection only the layout is hidden, and the entered people stay in the
                // list.
                this.UpdateOtherPersonLayout();
            }
        }
        void UpdateOtherPersonLayout()
        {
            if (this.bindingModel.CertificateForOtherFlag == true)
            {
                this.layoutOtherPerson.IsVisible = true;
                // For example, with five people the add link is hidden, so the list cannot grow
                // past MaxOtherPerson through this page.
                this.layoutAddOtherPerson.IsVisible = this.bindingModel.OtherPersonList.Count < MaxOtherPerson;
                this.bindingModel.UpdateOtherPersonBindingModel();
                // For example, with three people and one existing row, diffCount is 2 and two rows
                // are created. When it is zero or negative, no row is added, and rows are removed
                // only in DeletePerson_Tapped.
                var diffCount = this.bindingModel.OtherPersonList.Count - this.layoutOtherPerson.Children.Count;
                for (var i = 0; i < diffCount; i++)
                {
                    var control = new FSSOtherPersonLayout();
                    control.DeleteDataTapped += this.DeletePerson_Tapped;
                    control.SetBinding(FSSOtherPersonLayout.TitleListProperty, "TitleList", BindingMode.OneWay);
                    control.SetBinding(FSSOtherPersonLayout.TitleNameLineColorProperty, "TitleLineColor", BindingMode.TwoWay);
                    control.SetBinding(FSSOtherPersonLayout.TitleNameIndexProperty, "TitleIndex", BindingMode.TwoWay);
                    // The title binding is OneWayToSource, so the control writes the chosen title
                    // into the model but never reads it back.
                    control.SetBinding(FSSOtherPersonLayout.TitleNameProperty, "Title", BindingMode.OneWayToSource);
                    control.SetBinding(FSSOtherPersonLayout.FirstNameProperty, "FirstName", BindingMode.TwoWay);
                    control.SetBinding(FSSOtherPersonLayout.FirstNameLineColorProperty, "FirstNameLineColor", BindingMode.TwoWay);
                    control.SetBinding(FSSOtherPersonLayout.LastNameProperty, "LastName", BindingMode.TwoWay);
                    control.SetBinding(FSSOtherPersonLayout.LastNameLineColorProperty, "LastNameLineColor", BindingMode.TwoWay);
                    control.SetBinding(FSSOtherPersonLayout.ShowDeleteButtonProperty, "ShowDelete", BindingMode.TwoWay);
                    this.layoutOtherPerson.Children.Add(control);
                }
                // Each row is renumbered and rebound by position. After deleting person 2 of 3,
                // the former third row becomes person 2 and is bound to the list item now at index
                // 1.
                for (var i = 0; i < this.layoutOtherPerson.Children.Count; i++)
                {
                    if (this.layoutOtherPerson.Children[i] is FSSOtherPersonLayout control)
                    {
                        control.PersonNo = i + 1;
                        control.BindingContext = this.bindingModel.OtherPersonList[i];
                    }
                }
            }
            else
            {
                this.layoutOtherPerson.IsVisible = false;
                this.layoutAddOtherPerson.IsVisible = false;
            }
        }
        void AddPerson_Tapped(object sender, EventArgs e)
        {
            this.bindingModel.OtherPersonList.Add(new FSSInformationOtherPersonBindingModel());
            this.UpdateOtherPersonLayout();
            this.ScrollToBottomAsync();
        }
        async void DeletePerson_Tapped(object sender, EventArgs e)
        {
            if (sender is FSSOtherPersonLayout layout)
            {
                // The IsCollasping check stops a second tap from deleting the same row while its
                // collapse animation is still running.
                if (layout.BindingContext is FSSInformationOtherPersonBindingModel modelToDelete && layout.IsCollasping == false)
                {
                    await layout.Collaspe();
                    // The view is removed before the list item, so the counts match again and
                    // UpdateOtherPersonLayout adds no replacement row.
                    this.layoutOtherPerson.Children.Remove(layout);
                    this.bindingModel.OtherPersonList.Remove(modelToDelete);
                    this.UpdateOtherPersonLayout();
                }
            }
        }
        /// <summary>
        /// This is fire-and-forget: callers do not await it, and it returns before the scroll
        /// happens.
        /// </summary>
        async void ScrollToBottomAsync(bool animated = true)
        {
            // The short delay lets a newly added row be laid out before scrolling, so the End
            // position includes it.
            await Task.Delay(100);
            await this.scrollLayout.ScrollToAsync(this.mainContentLayout, ScrollToPosition.End, animated);
        }
    }
}

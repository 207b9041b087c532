/*
 * A loan-details step of a multi-page digital lending application. The user chooses the full or a
 * minimum loan amount, a repayment duration, and whether to sign at a bank branch or with a
 * messenger. On first appearance, Loading fetches value lists and branch data into the shared
 * RegisterDetailModel.Current. Tap handlers write choices into RegisterDetailModel.Current.Page4,
 * then redraw the matching radio images and fields. NextButton_Clicked validates the inputs,
 * copies picker selections into Page4, saves a server draft and moves on to page 5.
 */
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using Rg.Plugins.Popup.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRegisterDetailPage4 : ContentPage
    {
        /// <summary>
        /// The first yes/no image pair draws the full-versus-minimum amount radio buttons. Each
        /// setter raises OnPropertyChanged so the XAML bindings, which use this page as
        /// BindingContext, pick up the new image.
        /// </summary>
        private ImageSource _imgyes0;
        public ImageSource imgYes0
        {
            set { _imgyes0 = value; OnPropertyChanged(); }
            get { return _imgyes0; }
        }

        private ImageSource _imgno0;
        public ImageSource imgNo0
        {
            set { _imgno0 = value; OnPropertyChanged(); }
            get { return _imgno0; }
        }

      
        /// <summary>
        /// The second yes/no image pair draws the sign-at-branch versus sign-with-messenger radio
        /// buttons. It is swapped by SetUI_SelectSignAt.
        /// </summary>
        private ImageSource _imgyes1;
        public ImageSource imgYes1
        {
            set { _imgyes1 = value; OnPropertyChanged(); }
            get { return _imgyes1; }
        }

        private ImageSource _imgno1;
        public ImageSource imgNo1
        {
            set { _imgno1 = value; OnPropertyChanged(); }
            get { return _imgno1; }
        }

        /// <summary>
        /// PathImgtick is the selected radio image and PathImgOvel the unselected one. Both are
        /// embedded resources loaded through ImageSource.FromResource.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";

        /// <summary>
        /// DurationInstallmentList and DurationInstallmentList2 are the two duration choices that
        /// SetDurationFromLoanMinimum_TextChanged switches between by amount. BankBranchList is
        /// rebuilt by SetBranchFromProvince.
        /// </summary>
        private ObservableCollection<string> DurationInstallmentList { get; set; } = new ObservableCollection<string>();
        private ObservableCollection<string> DurationInstallmentList2 { get; set; } = new ObservableCollection<string>();
        private ObservableCollection<string> BankBranchList { get; set; } = new ObservableCollection<string>();
        private ObservableCollection<string> BankProvinceList { get; set; } = new ObservableCollection<string>();
        /// <summary>
        /// Cleared only at the end of Loading's main-thread block, so coming back to this page
        /// later does not refetch data or reset the form.
        /// </summary>
        private bool IsFristLoad { get; set; } = true;

        /// <summary>
        /// Set true before the data fetch and false after the form is populated; the loading
        /// indicator binds to it.
        /// </summary>
        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning {
            set { _isIndicatorRunning = value; OnPropertyChanged(); }
            get { return _isIndicatorRunning; }
        }
        public DigitalLendingOfRegisterDetailPage4()
        {
            try
            {
                InitializeComponent();

                // Each focus handler reports a named element to PrinoMex.Current with the flag
                // "Y"; it does not change the form state.
                TxtAmountMin.EntryFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "LoanAmountRequestAmount", "Y"); };
                picker_duration_installment.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "LoanAmountPaymentPeriod", "Y"); };
                picker_bank_select_province.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "SignAtBranchProvince", "Y"); };
                picker_bank_select_branch.PickerFocused += (sender, e) => { PrinoMex.Current.PostElement("ApplyIFin", "SignAtBranchBranchName", "Y"); };
                
                
                NavigationPage.SetHasNavigationBar(this, false);
                // The page binds to itself, which is why the image properties raise
                // OnPropertyChanged.
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                PrinoMex.Current.PostPageView("iFinInputLoanInformation", "ApplyIFin");

                // Loading runs on a thread-pool task, so it marshals its UI changes through
                // Device.BeginInvokeOnMainThread.
                if (IsFristLoad) { Task.Run(Loading); }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Setting IsAmountFull and clearing IsAmountMin keeps the two flags mutually exclusive.
        /// The finally block redraws the UI even if writing the model throws.
        /// </summary>
        private async void LabelIsAmountFull_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "LoanAmountMaximum", "Y");//post appping
            try
            {
                RegisterDetailModel.Current.Page4.IsAmountFull = true;
                RegisterDetailModel.Current.Page4.IsAmountMin = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectAmount();
            }
        }

        private async void LabelIsAmountMin_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "LoanAmountMinimumAmount", "Y");//post appping
            try
            {
                RegisterDetailModel.Current.Page4.IsAmountFull = false;
                RegisterDetailModel.Current.Page4.IsAmountMin = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectAmount();
            }
        }

        /// <summary>
        /// Reads only IsAmountFull, so IsAmountMin has no effect on the display here.
        /// </summary>
        private void SetUI_SelectAmount()
        {
            if (RegisterDetailModel.Current.Page4.IsAmountFull)
            {
                imgYes0 = ImageSource.FromResource(PathImgtick);
                imgNo0 = ImageSource.FromResource(PathImgOvel);

                TxtAmountMin.IsVisible = false;
                // Clearing the text stops a previously typed minimum amount from being stored in
                // Page4.AmountMin by SetRegisterModel.
                TxtAmountMin.Text = "";
            }
            else
            {
                imgYes0 = ImageSource.FromResource(PathImgOvel);
                imgNo0 = ImageSource.FromResource(PathImgtick);

                TxtAmountMin.IsVisible = true;
            }
        }

        /// <summary>
        /// Mirrors the amount handlers: it sets one sign-at flag and clears the other, then redraws
        /// in finally.
        /// </summary>
        private async void LabelIsSignAtBankBranch_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "SignAtBranch", "Y");//post appping
            try
            {
                RegisterDetailModel.Current.Page4.IsSignAtBankBranch = true;
                RegisterDetailModel.Current.Page4.IsSignAtMessenger = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectSignAt();
            }
        }

        private async void LabelIsSignAtMessenger_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "SignAtMessenger", "Y");//post appping
            try
            {
                RegisterDetailModel.Current.Page4.IsSignAtBankBranch = false;
                RegisterDetailModel.Current.Page4.IsSignAtMessenger = true;

                // Index 0 resets both pickers to their first entry. For the branch picker that
                // entry is the placeholder SetBranchFromProvince always inserts first.
                picker_bank_select_branch.ctrPicker.SelectedIndex = 0;
                picker_bank_select_province.ctrPicker.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectSignAt();
            }
        }

        /// <summary>
        /// Hiding Choosebankbranch in messenger mode matches NextButton_Clicked, which validates
        /// province and branch only when IsSignAtBankBranch is true.
        /// </summary>
        private void SetUI_SelectSignAt()
        {
            if (RegisterDetailModel.Current.Page4.IsSignAtBankBranch)
            {
                imgYes1 = ImageSource.FromResource(PathImgtick);
                imgNo1 = ImageSource.FromResource(PathImgOvel);

                Choosebankbranch.IsVisible = true;
            }
            else
            {
                imgYes1 = ImageSource.FromResource(PathImgOvel);
                imgNo1 = ImageSource.FromResource(PathImgtick);

                Choosebankbranch.IsVisible = false;
            }
        }


        /// <summary>
        /// Rebuilds the branch picker from the newly chosen province's display text.
        /// </summary>
        public void ProvinceSelectedIndexChanged(object sender, EventArgs e)
        {
            SetBranchFromProvince( Helper.ObjToStr(picker_bank_select_province.SelectedItem));
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        /// <summary>
        /// Chooses the duration list from the amount. Full amount always uses
        /// DurationInstallmentList. A minimum amount below 60000 uses DurationInstallmentList2, and
        /// 60000 or more uses DurationInstallmentList. For example, 59999.99 gets list 2 and 60000
        /// gets list 1.
        /// </summary>
        private void SetDurationFromLoanMinimum_TextChanged(object sender, EventArgs e)
        {
            if (RegisterDetailModel.Current.Page4.IsAmountFull)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Clearing ItemsSource before reassigning makes the picker rebuild its items
                    // even when the same collection instance is set again. The selection is then
                    // restored from the saved Page4.DurationOption, falling back to index 0.
                    picker_duration_installment.ctrPicker.ItemsSource = null;
                    picker_duration_installment.ctrPicker.ItemsSource = DurationInstallmentList;

                    picker_duration_installment.lblDisplayData.Text = "";
                    picker_duration_installment.ctrPicker.SelectedIndex =
                        SelectOptionModel.IndexOfDisplay(picker_duration_installment.ctrPicker.Items,
                        RegisterDetailModel.Current.Page4.DurationOption, 0);
                });
            }
            else
            {
                if (Helper.StrToDecimal(TxtAmountMin.Text) < 60000)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        picker_duration_installment.ctrPicker.ItemsSource = null;
                        picker_duration_installment.ctrPicker.ItemsSource = DurationInstallmentList2;

                        picker_duration_installment.lblDisplayData.Text = "";
                        picker_duration_installment.ctrPicker.SelectedIndex =
                            SelectOptionModel.IndexOfDisplay(picker_duration_installment.ctrPicker.Items,
                            RegisterDetailModel.Current.Page4.DurationOption, 0);
                    });
                }
                else if (Helper.StrToDecimal(TxtAmountMin.Text) >= 60000)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        picker_duration_installment.ctrPicker.ItemsSource = null;
                        picker_duration_installment.ctrPicker.ItemsSource = DurationInstallmentList;

                        picker_duration_installment.lblDisplayData.Text = "";
                        picker_duration_installment.ctrPicker.SelectedIndex =
                            SelectOptionModel.IndexOfDisplay(picker_duration_installment.ctrPicker.Items,
                            RegisterDetailModel.Current.Page4.DurationOption, 0);
                    });
                }
            }            
        }

        /// <summary>
        /// Order matters here: validation comes first, then SetRegisterModel copies picker values
        /// into Page4 before the draft save sends the model. The finally block removes the waiting
        /// sign on every exit, including early returns that happen before it was shown.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {            
            try
            {                               
                // validate 
                if (!CheckAmount() || !Helper.ValidateNotNull(TxtAmountMin))
                {
                    // The amount check blocks only when the minimum-amount entry is visible. In
                    // full-amount mode CheckAmount returns true, but the cleared entry fails
                    // ValidateNotNull; because the entry is hidden, the code continues.
                    if (TxtAmountMin.IsVisible == true)
                    {
                        TxtAmountMin.ModeLineColor = ColorLineEntry.Red;
                        await DisplayAlert("", DigitalLendingResources.register_detail_loan_limit_error, DigitalLendingResources.accept);
                        return;

                    }

                }
                if (!Helper.ValidateNotNull(picker_duration_installment))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_loan_information_duration_installment_sub_title, DigitalLendingResources.accept);
                    return;
                }
                if (RegisterDetailModel.Current.Page4.IsSignAtBankBranch)
                {
                    if (!Helper.ValidateNotNull(picker_bank_select_province))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_address_province_title, DigitalLendingResources.accept);
                        return;
                    }
                    if (!Helper.ValidateNotNull(picker_bank_select_branch))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.register_detail_sign_location_bank_title, DigitalLendingResources.accept);
                        return;
                    }

                }

                // Must run after validation, because it reads picker selections that have just
                // been checked as non-empty.
                SetRegisterModel();


                PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinInputLoanInformationDone", "Y");//post appping

                FullWaitingSign.ShowWaitingSign(this);
                // The address list is stored on the shared model for later pages before the draft
                // is saved.
                RegisterDetailModel.Current.ResponseDataAddressList = await PrinoMex.Current.Connection.DigitalLending_ListDGLAddressValue((int)RegisterDetailModel.Current.ApplyType,null);
                // The save point is set to 7 before SaveDraftImage, which sends LatestSavePoint
                // along with the draft.
                RegisterDetailModel.Current.LatestSavePoint = 7;
                var responseSaveDraft = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage((int)RegisterDetailModel.Current.ApplyType, RegisterDetailModel.Current.Product.ProductId, RegisterDetailModel.Current.LatestSavePoint, RegisterDetailModel.Current.DraftId, null, 1, null);
                if (responseSaveDraft.IsError())
                {
                    // For this specific error code, the save point drops to 3, a local draft is
                    // stored, and the user is sent to DigitalLendingOfRequestDocumentPage instead
                    // of page 5. Any other error only shows the error dialog and stays on this
                    // page.
                    if (responseSaveDraft.ErrorCode == "M0361")
                    {
                        RegisterDetailModel.Current.LatestSavePoint = 3;
                        RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                        await DisplayAlert(null, DigitalLendingResources.register_document_not_completed_thaionly, DigitalLendingResources.accept);
                        // The final argument 2 is passed to PushAndRemoveNavigationStack along
                        // with the new document page.
                        await NavigationUtils.PushAndRemoveNavigationStack(this, new DigitalLendingOfRequestDocumentPage(), 2);
                        return;
                    }
                    else
                    {
                        await ErrorUtils.ShowErrorDialog(this, responseSaveDraft);
                        return;
                    }
                }

                // ResultValue is expected as pipe-separated text, draft id first and customer id
                // second. For example, "123|456" gives draftId "123" and customerId "456", while
                // "123" alone gives customerId "".
                var results = Helper.Trim(responseSaveDraft.ResultValue).Split('|');
                var draftId = results != null && results.Length >= 1 ? Helper.Trim(results[0]) : "";
                var customerId = results != null && results.Length >= 2 ? Helper.Trim(results[1]) : "";
                // An existing DraftId is kept; the server's id is adopted only when none is set
                // yet.
                if (Helper.IsNoValue(RegisterDetailModel.Current.DraftId))
                {
                    RegisterDetailModel.Current.DraftId = draftId;
                }

                // The local draft is saved after DraftId may have been filled, so it carries the
                // server id.
                RegisterDetailModel.Current.DraftFileModel = RegisterDraftHelper.SaveDraft(RegisterDetailModel.Current);
                await NavigationUtils.PushPageWithoutTabBar(this, new DigitalLendingOfRegisterDetailPage5());

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Fills RegisterDetailModel.Current.ResponseDataLovList and ResponseDataBranchList, which
        /// SetRegisterModel and SetBranchFromProvince read later. Those methods depend on this
        /// having completed. Exceptions are caught here because the task is started without being
        /// awaited.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                // The property is bound to the UI, so it is set on the main thread even though
                // this method runs off it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsIndicatorRunning = true;
                });

                FullWaitingSign.ShowWaitingSign(this);
                // The two fetches run one after the other; the branch list is requested with 0 and
                // null arguments.
                RegisterDetailModel.Current.ResponseDataLovList = await PrinoMex.Current.Connection.DigitalLending_ListOfValue((int)RegisterDetailModel.Current.ApplyType);
                RegisterDetailModel.Current.ResponseDataBranchList = await PrinoMex.Current.Connection.DigitalLending_ListDGLBranch(0, null); 
                Device.BeginInvokeOnMainThread(() =>
                {
                    imgYes0 = ImageSource.FromResource(PathImgtick);
                    imgNo0 = ImageSource.FromResource(PathImgOvel);

                    imgYes1 = ImageSource.FromResource(PathImgtick);
                    imgNo1 = ImageSource.FromResource(PathImgOvel);
                });

                Device.BeginInvokeOnMainThread(() =>
                {
                    // Both radio groups start with the first option's image ticked. Then
                    // OnPageLoadingAsync populates the form, after which the first-load flag and
                    // indicator are cleared in the same main-thread call.
                    OnPageLoadingAsync();

                    IsFristLoad = false;
                    IsIndicatorRunning = false;
                    BindingContext = this;
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Full amount always passes. A minimum amount must be present, at least 20000 and no more
        /// than Page4.MaxSalary, and it must also fit a salary multiple. For example, with a salary
        /// of 30000 below ThresholdSalary, the cap is 45000, so 45000 passes and 45001 fails.
        /// </summary>
        private bool CheckAmount()
        {
            if (RegisterDetailModel.Current.Page4.IsAmountFull)
            {
                return true;
            }
            else
            {
                if (!Helper.ValidateNotNull(TxtAmountMin)) return false;
                var amount = Helper.StrToDecimal(TxtAmountMin.Text);
                var salary = Helper.StrToDecimal(RegisterDetailModel.Current.Page3.SalaryPerMonth);
                if (amount >= 20000 && amount <= RegisterDetailModel.Current.Page4.MaxSalary)
                {
                    // Salaries under ThresholdSalary are capped at 1.5 times salary; salaries at
                    // or above it are capped at 5 times salary.
                    if (salary < RegisterDetailModel.Current.Page4.ThresholdSalary)
                    {//1.5x
                        return amount <= salary * 1.5m;
                    }
                    else//5x
                    {
                        return amount <= salary * 5;
                    }

                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Turns the display strings selected in the pickers back into SelectOptionModel values by
        /// looking them up in the fetched LOV and branch data. Any value that cannot be matched is
        /// stored as null.
        /// </summary>
        private void SetRegisterModel()
        {
            RegisterDetailModel.Current.Page4.AmountMin = TxtAmountMin.Text;

            var lov = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "REQUEST_TERM", Helper.ObjToStr(picker_duration_installment.SelectedItem));
            // The duration text is mapped through the "REQUEST_TERM" LOV group. Key and Value both
            // hold DglLovId.
            RegisterDetailModel.Current.Page4.DurationOption = lov == null ? null : new SelectOptionModel { Key = lov.DglLovId, Value = lov.DglLovId, NameEn = lov.NameEn, NameTh = lov.NameTh };
            // Province and branch are cleared first, so messenger mode always leaves them null.
            RegisterDetailModel.Current.Page4.ProvinceOption = null;
            RegisterDetailModel.Current.Page4.BankBranchOption = null;
            if (RegisterDetailModel.Current.Page4.IsSignAtBankBranch)
            {
                string strValuePvn = Helper.ObjToStr(picker_bank_select_province.SelectedItem);
                // The province is matched by either its English or Thai name, case-insensitively.
                // The first branch row in that province supplies the province id and names.
                var onlineBranch = RegisterDetailModel.Current.ResponseDataBranchList.Branch.FirstOrDefault(
                        o => strValuePvn.Equals(o.ProvinceEn, StringComparison.CurrentCultureIgnoreCase)
                        || strValuePvn.Equals(o.ProvinceTh, StringComparison.CurrentCultureIgnoreCase));

                RegisterDetailModel.Current.Page4.ProvinceOption = onlineBranch == null ? null : new SelectOptionModel { Key = onlineBranch.ProvinceId, Value = onlineBranch.ProvinceId, NameEn = onlineBranch.ProvinceEn, NameTh = onlineBranch.ProvinceTh };

                if (RegisterDetailModel.Current.Page4.ProvinceOption != null)
                {
                    string strValue = Helper.ObjToStr(picker_bank_select_branch.SelectedItem);
                    // The branch must belong to the resolved province id and match the selected
                    // name in either language. This keeps branches with the same name in different
                    // provinces apart.
                    var allBranch = RegisterDetailModel.Current.ResponseDataBranchList.Branch.FirstOrDefault(
                    o => RegisterDetailModel.Current.Page4.ProvinceOption.Value.Equals(o.ProvinceId, StringComparison.CurrentCultureIgnoreCase)
                    && (strValue.Equals(o.NameEn, StringComparison.CurrentCultureIgnoreCase)
                    || strValue.Equals(o.NameTh, StringComparison.CurrentCultureIgnoreCase)));
                    // Key takes the branch Id and Value takes its Code.
                    RegisterDetailModel.Current.Page4.BankBranchOption = allBranch == null ? null : new SelectOptionModel { Key = allBranch.Id, Value = allBranch.Code, NameEn = allBranch.NameEn, NameTh = allBranch.NameTh };

                }
            }
        }

        /// <summary>
        /// Rebuilds BankBranchList for a province and rebinds the branch picker, keeping the saved
        /// BankBranchOption selected when it is present.
        /// </summary>
        public void SetBranchFromProvince(string province)
        {
            province = Helper.Trim(province);           
         
                BankBranchList.Clear();
                // The placeholder entry comes from a branch row whose Id or Code is "-1". If no
                // such row exists, a local placeholder is built, and it is always item 0.
                var onlineBranch = RegisterDetailModel.Current.ResponseDataBranchList.Branch.FirstOrDefault(o => o.Id == "-1"||o.Code== "-1");
                onlineBranch = onlineBranch==null?new DGLBranchEntity { Id = "-1" ,Code="-1", NameTh = "กรุณาเลือก", NameEn = "Please select" }:onlineBranch;

                BankBranchList.Add(onlineBranch.NameDisplay);

                // When the province is empty or the placeholder per IsOptionOfNullOrPleaseSelect,
                // only branches with IsSub "N" are listed. Otherwise the list holds branches whose
                // English or Thai province name matches.
                var branchList = SelectOptionModel.IsOptionOfNullOrPleaseSelect(province)
                  ? RegisterDetailModel.Current.ResponseDataBranchList.Branch.Where(o => "N".Equals(o.IsSub))
                  : RegisterDetailModel.Current.ResponseDataBranchList.Branch.Where(o =>
                            string.Equals(province, o.ProvinceEn, StringComparison.CurrentCultureIgnoreCase)
                         || string.Equals(province, o.ProvinceTh, StringComparison.CurrentCultureIgnoreCase));
                var data = new List<string>();

                // The Loan apply type always shows Thai names, whatever the app language. Distinct
                // collapses duplicate names into one picker entry.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.ApplyType == DigitalLendingType.Loan)
                {                   
                    data = branchList.Select(o => o.NameTh).Distinct().ToList();
                }
                else if (Helper.IsEngLanguage)
                {                    
                    // Only the English list is sorted by name; the Thai lists keep the order of
                    // the server data.
                    data = branchList.OrderBy(o => o.NameEn).Select(o => o.NameEn).Distinct().ToList();
                }
                else
                {                   
                    data = branchList.Select(o => o.NameTh).Distinct().ToList();
                }

            foreach (var valueBranchList in data)
            {
                BankBranchList.Add(valueBranchList);
            }
            picker_bank_select_branch.lblDisplayData.Text = "";

            // Clearing ItemsSource first forces the picker to reload the refilled collection
            // instance.
            picker_bank_select_branch.ctrPicker.ItemsSource = null;
            picker_bank_select_branch.ctrPicker.ItemsSource = BankBranchList;
            picker_bank_select_branch.ctrPicker.SelectedIndex =
                SelectOptionModel.IndexOfDisplay(picker_bank_select_branch.ctrPicker.Items,
                RegisterDetailModel.Current.Page4.BankBranchOption, 0);

        }
    }
}

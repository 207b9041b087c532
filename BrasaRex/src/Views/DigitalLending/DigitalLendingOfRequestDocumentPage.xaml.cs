/*
 * Runs the page where an applicant confirms the receiving and paying bank accounts, the pay day
 * and the required documents of a digital lending request. It keeps the choices in the shared
 * RegisterDetailModel.Current.Page0. On appearing it loads data on a worker thread, then fills the
 * account and pay-day pickers on the main thread from the model's account list and LOV list. Tap
 * handlers switch the work-status and pay-by flags in Page0. Next copies the screen's values back
 * into Page0, validates them, checks that each required document has an image, saves a draft at
 * save point 3 and pushes the next page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.Models;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Setting;
using BrasaRex.Views.Custom;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfRequestDocumentPage : ContentPage
    {
        #region ---------- Initial Method ----------|

        public DigitalLendingOfRequestDocumentPage()
        {
            try
            {
                // The bound images are set before InitializeComponent, so the XAML finds them when
                // it first reads them. The yes images get the radio-button resource and the no
                // images get the circle resource.
                imgYes0 = ImageSource.FromResource(PathImgtick);

                imgNo0 = ImageSource.FromResource(PathImgOvel);

                imgYes1 = ImageSource.FromResource(PathImgtick);

                imgNo1 = ImageSource.FromResource(PathImgOvel);

                this.correct = ImageSource.FromResource(PathCorrect);

                this.pathlink = ImageSource.FromResource(PathPathLink);

                // SetModel starts LoadAccountList without waiting for it. The picker work is
                // queued to the main thread, so it runs after this constructor, once the controls
                // exist.
                SetModel();

                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                // The page binds to itself, so the image and flag properties below drive the XAML
                // directly.
                ReqDocListView.ItemsSource = ReqDocList;

                BindingContext = this;

                // Current may be null at this point, so it is checked before IsThaiOnly is read.
                if (RegisterDetailModel.Current != null && RegisterDetailModel.Current.IsThaiOnly)
                {
                    BackNavigationBar.Text = DigitalLendingResources.back_thaionly;
                }

                // Each picker reports only that it gained focus, under the "ApplyIFin" group. The
                // selected value is not sent.
                picker_telnetroAccount.PickerFocused += (sender, e) => 
                {
                       PrinoMex.Current.PostElement("ApplyIFin", "BankAccount", "Y");
                };
               picker_pay_account.PickerFocused += (sender, e) => 
                {
                    PrinoMex.Current.PostElement("ApplyIFin", "PayAccount", "Y");
                };
                picker_pay_day.PickerFocused += (sender, e) => 
                {
                     PrinoMex.Current.PostElement("ApplyIFin", "PayDate", "Y");
                };
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }


        #endregion ------------------------------|
        #region ------------- Properties -------------|

        /// <summary>
        /// SetRegisterModel copies this into Page0.BankReceive, and Next will not continue while it
        /// is null.
        /// </summary>
        public BankEntity SelectedBank { get; set; }
        /// <summary>
        /// Raising the change notice lets the bound indicator in the XAML follow the value.
        /// </summary>
        public bool IsIndicatorRunning
        {
            get => _isIndicatorRunning;
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }
        private bool _isIndicatorRunning;

        /// <summary>
        /// UpdateListViewOfRequireDocument sets this, and NextButton_Clicked reads it right
        /// afterwards to decide whether the documents are complete.
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get => _isNextButtonEnabled;
            set
            {
                _isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }
        private bool _isNextButtonEnabled;

        /// <summary>
        /// Starts true; load_data clears it, so its bank setup runs only on the first load.
        /// </summary>
        private bool IsFristLoad { get; set; } = true;

        /// <summary>
        /// Shown on a document row that has no usable image yet. ImageDone replaces it once the row
        /// has at least one image.
        /// </summary>
        private const string ImageInitial = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        private const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";

        /// <summary>
        /// imgYes0 and imgNo0 form the radio pair for work status. SetUI_SelectWorkStatusOf resets
        /// them to the tick/circle state when the employee status is on.
        /// </summary>
        public Xamarin.Forms.ImageSource imgYes0
        {
            get => _imgyes0;
            set
            {
                _imgyes0 = value;
                OnPropertyChanged(nameof(imgYes0));
            }
        }
        private ImageSource _imgyes0;

        public Xamarin.Forms.ImageSource imgNo0
        {
            get => _imgno0;
            set
            {
                _imgno0 = value;
                OnPropertyChanged(nameof(imgNo0));
            }
        }
        private Xamarin.Forms.ImageSource _imgno0;

        public Xamarin.Forms.ImageSource imgYes1
        {
            get => _imgyes1;
            set
            {
                _imgyes1 = value;
                OnPropertyChanged(nameof(imgYes1));
            }
        }
        private Xamarin.Forms.ImageSource _imgyes1;

        public Xamarin.Forms.ImageSource imgNo1
        {
            get => _imgno1;
            set
            {
                _imgno1 = value;
                OnPropertyChanged(nameof(imgNo1));
            }
        }
        private Xamarin.Forms.ImageSource _imgno1;

        /// <summary>
        /// Index 0 always holds the "please select" text, and one formatted account number follows
        /// for each account in MyAccountList. Both account pickers share this collection.
        /// </summary>
        private ObservableCollection<string> AccountReciveList { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Filled from the "PAY_DUE_DATE_MONTH" LOV options, and used as the items of the pay-day
        /// picker.
        /// </summary>
        private ObservableCollection<string> DayOfPayList { get; set; } = new ObservableCollection<string>();

        private bool IsGetbackday1Flag { get; set; }

        public Xamarin.Forms.ImageSource pathlink
        {
            get => _pathlink;
            set
            {
                _pathlink = value;
                OnPropertyChanged(nameof(pathlink));
            }
        }
        private ImageSource _pathlink;
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        private const string PathPathLink = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";

        public ImageSource correct
        {
            get => _correct;
            set
            {
                _correct = value;
                OnPropertyChanged(nameof(correct));
            }
        }
        private ImageSource _correct;
        private const string PathCorrect = "BrasaRex.Images.DigitalLending.utilityTick.png";

        private DGLRequireDocumentList ResponseDataRequireDocumentList { get; set; } = new DGLRequireDocumentList();
        private List<DGLRequireDocumentEntity> DocumentsOfEmployee { get; set; } = new List<DGLRequireDocumentEntity>();

        /// <summary>
        /// The rows of ReqDocListView. Each row's DocMapId is matched against
        /// Page0.RequestDocumentList to decide whether that document is done.
        /// </summary>
        private ObservableCollection<DataList> ReqDocList { get; set; } = new ObservableCollection<DataList>();

        private bool IsBankListExpanded;

        #endregion ------------------------------|

        #region ---------- override -----------|

        /// <summary>
        /// OnAppearing runs this on a thread-pool task, so the list display is posted to the main
        /// thread. Errors are caught here because nothing awaits the task.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                await load_data();
                // show_list_document is queued rather than awaited, so LoadAccountList can start
                // before the list is shown.
                Device.BeginInvokeOnMainThread(show_list_document);
                await LoadAccountList();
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

                PrinoMex.Current.PostPageView("iFinPersonalInformation", "ApplyIFin");

                // Fire-and-forget, so OnAppearing returns at once and the page shows before the
                // data arrives.
                Task.Run(Loading);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }
        #endregion
        #region ---------- Set Model -----------|
        /// <summary>
        /// async void keeps the constructor and SetUI_SelectWorkStatusOf from waiting, and any
        /// error stays inside LoadAccountList's own handler.
        /// </summary>
        private async void SetModel()
        {
            await LoadAccountList();
        }

        #endregion

        #region ---------- Method -----------|

        /// <summary>
        /// Marks each required-document row as done or pending and recomputes IsNextButtonEnabled.
        /// On the main thread the work runs inline, so the caller sees the new flag when this
        /// returns. From another thread the work is queued, and the flag may still hold its old
        /// value.
        /// </summary>
        private async void UpdateListViewOfRequireDocument()
        {
            try
            {
                Action update = () =>
                {
                    IsNextButtonEnabled = false;

                    int count = 0;

                    foreach (var model in this.ReqDocList)
                    {
                        // Rows are matched on DocMapId. Entries whose RequireDocument is null are
                        // skipped, and a null RequestDocumentList gives no match.
                        var doc = RegisterDetailModel.Current.Page0.RequestDocumentList?.FirstOrDefault(o => o.RequireDocument != null && o.RequireDocument.DocMapId == model.Doc.DocMapId);

                        if (doc != null && doc.Images != null)
                        {
                            // ToArray takes a snapshot so images can be removed from doc.Images
                            // during the loop. An image is dropped only when it has no ImageUrl
                            // and IFileService reports no local file under its Filename.
                            foreach (var img in doc.Images.ToArray())
                            {
                                if (string.IsNullOrEmpty(img.ImageUrl) && !DependencyService.Get<IFileService>(DependencyFetchTarget.GlobalInstance).HasFile(img.Filename)) doc.Images.Remove(img);
                            }
                        }

                        // A missing doc, a null Images list or an empty list counts as not uploaded.
                        if (doc == null || doc.Images == null || doc.Images.Count <= 0)
                        {
                            model.ImageShowInitial = ImageSource.FromResource(ImageInitial);
                        }
                        else
                        {
                            model.ImageShowInitial = ImageSource.FromResource(ImageDone);

                            count += 1;
                        }
                    }

                    // When Helper.IsFixTestMyDeviceGUID is set, Next is enabled whatever the
                    // document state is.
                    if (Helper.IsFixTestMyDeviceGUID)
                    {
                        IsNextButtonEnabled = true;
                    }
                    else
                    {
                        // Every row must be done, and an empty list never counts as complete. For
                        // example, with 3 rows and 2 done, 2 >= 3 fails and Next stays off. With 0
                        // rows, the Count > 0 check keeps it off.
                        IsNextButtonEnabled = count >= this.ReqDocList.Count && this.ReqDocList.Count > 0;
                    }

                    // Resetting ItemsSource to null and back makes the list view redraw the rows
                    // whose ImageShowInitial changed. Clearing SelectedItem removes the tap
                    // highlight.
                    this.ReqDocListView.ItemsSource = null;

                    this.ReqDocListView.ItemsSource = this.ReqDocList;

                    this.ReqDocListView.SelectedItem = null;
                };

                if (MainThread.IsMainThread)
                {
                    update();
                }
                else
                {
                    Device.BeginInvokeOnMainThread(update);
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
                return;
            }
        }


        /// <summary>
        /// The whole body is posted to the main thread, so awaiting this method ends once the work
        /// is queued, before the lists are filled.
        /// </summary>
        private async Task LoadAccountList()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DayOfPayList.Clear();
                    var listDayOfPay = Helper.LoadLovListOption(RegisterDetailModel.Current.ResponseDataLovList, "PAY_DUE_DATE_MONTH", true);
                    foreach (var item in listDayOfPay)
                    {
                        this.DayOfPayList.Add(item);
                    }

                    AccountReciveList.Clear();
                    // "Please select" goes first, so index 0 is the fallback selection for both
                    // account pickers.
                    AccountReciveList.Add(Helper.PleaseSelectOption.NameDisplay);

                    if (RegisterDetailModel.Current.MyAccountList?.Account != null)
                    {
                        foreach (var group in RegisterDetailModel.Current.MyAccountList?.Account)
                        {
                            this.AccountReciveList.Add(Helper.GetDisplayAccountNo(group.AccNo));
                        }
                    }

                    // With no accounts, the pickers are hidden and the free-text entries are
                    // shown. Page0's receive and deduct options are then rebuilt from whatever
                    // text the entries hold now.
                    if (RegisterDetailModel.Current.MyAccountList?.Account == null || RegisterDetailModel.Current.MyAccountList?.Account.Count <= 0)
                    {
                        this.errorAccount.IsVisible = true;
                        this.picker_pay_account.IsVisible = false;
                        this.telnetroAccount.IsVisible = false;
                        this.otherAccount.IsVisible = true;

                        string account1 = Helper.Trim(entry_otherAccount.Text);
                        // Key and Value hold the FixReplaceDisplay form of the typed text, and
                        // both names hold the trimmed text as typed.
                        RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = new SelectOptionModel()
                        {
                            Key = SelectOptionModel.FixReplaceDisplay(account1),
                            Value = SelectOptionModel.FixReplaceDisplay(account1),
                            NameTh = account1,
                            NameEn = account1,
                        };

                        string account7 = Helper.Trim(entry_errorAccount.Text);
                        RegisterDetailModel.Current.Page0.AccountDeductedNumberOption = new SelectOptionModel()
                        {
                            Key = SelectOptionModel.FixReplaceDisplay(account7),
                            Value = SelectOptionModel.FixReplaceDisplay(account7),
                            NameTh = account7,
                            NameEn = account7,
                        };
                    }
                    else
                    {
                        // Clearing ItemsSource before setting it again makes the picker reload
                        // from the refreshed collection. IndexOfDisplay then restores the option
                        // already saved in Page0. When that option is not found it falls back to
                        // 0, the "please select" entry.
                        this.picker_telnetroAccount.ctrPicker.ItemsSource = null;
                        this.picker_telnetroAccount.ctrPicker.ItemsSource = this.AccountReciveList;
                        this.picker_telnetroAccount.lblDisplayData.Text = "";
                        this.picker_telnetroAccount.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_telnetroAccount.ctrPicker.Items, RegisterDetailModel.Current.Page0.AccountReceiveNumberOption, 0);

                        this.picker_pay_account.ctrPicker.ItemsSource = null;
                        this.picker_pay_account.ctrPicker.ItemsSource = this.AccountReciveList;
                        this.picker_pay_account.lblDisplayData.Text = "";
                        this.picker_pay_account.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_pay_account.ctrPicker.Items, RegisterDetailModel.Current.Page0.AccountDeductedNumberOption, 0);

                        this.picker_pay_day.ctrPicker.ItemsSource = null;
                        this.picker_pay_day.ctrPicker.ItemsSource = this.DayOfPayList;
                        this.picker_pay_day.lblDisplayData.Text = "";
                        this.picker_pay_day.ctrPicker.SelectedIndex = SelectOptionModel.IndexOfDisplay(this.picker_pay_day.ctrPicker.Items, RegisterDetailModel.Current.Page0.DayDeductedOption, 0);
                    }
                });
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
                return;
            }
        }


        /// <summary>
        /// Copies the screen's current choices into Page0. Apart from the catch, it has no await,
        /// so an async void call finishes all of these writes before returning to
        /// NextButton_Clicked.
        /// </summary>
        private async void SetRegisterModel()
        {
            try
            {
                RegisterDetailModel.Current.Page0.BankReceive = this.SelectedBank;

                string accountReceive = "";
                // The visible control decides the source: the typed entry when otherAccount is
                // shown, otherwise the picker's display text.
                if (otherAccount.IsVisible)
                {
                    accountReceive = Helper.Trim(entry_otherAccount.Text);
                }
                else
                {
                    accountReceive = Helper.ObjToStr(this.picker_telnetroAccount.SelectedItem);
                }
                RegisterDetailModel.Current.Page0.AccountReceiveNumberOption = new SelectOptionModel()
                {
                    Key = SelectOptionModel.FixReplaceDisplay(accountReceive),
                    Value = SelectOptionModel.FixReplaceDisplay(accountReceive),
                    NameTh = accountReceive,
                    NameEn = accountReceive,
                };

                string accountDeduct = "";
                if (errorAccount.IsVisible)
                {
                    accountDeduct = Helper.Trim(entry_errorAccount.Text);
                }
                else
                {
                    accountDeduct = Helper.ObjToStr(this.picker_pay_account.SelectedItem);
                }
                RegisterDetailModel.Current.Page0.AccountDeductedNumberOption = new SelectOptionModel()
                {
                    Key = SelectOptionModel.FixReplaceDisplay(accountDeduct),
                    Value = SelectOptionModel.FixReplaceDisplay(accountDeduct),
                    NameTh = accountDeduct,
                    NameEn = accountDeduct
                };

                // The pay-day text is mapped back to its "PAY_DUE_DATE_MONTH" LOV entry. If
                // nothing matches, DayDeductedOption becomes null rather than holding a partial
                // option.
                var ddl = Helper.ObjToStr(this.picker_pay_day.SelectedItem);

                var lovMap = Helper.GetLovMapping(RegisterDetailModel.Current.ResponseDataLovList, "PAY_DUE_DATE_MONTH", ddl);

                RegisterDetailModel.Current.Page0.DayDeductedOption = lovMap == null ? null : new SelectOptionModel()
                {
                    Key = lovMap.DglLovId,
                    Value = lovMap.DglLovId,
                    NameTh = lovMap.NameTh,
                    NameEn = lovMap.NameEn
                };
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
                return;
            }
        }

        #endregion -----------


        #region ------------ Event ~ Button ~ Click -----------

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
        /// Order matters: the screen is copied into Page0 first, then the fields are validated,
        /// then the documents are checked. A draft is saved only after all of these pass. Each
        /// early return still runs the finally block, so the waiting sign is always removed.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            PrinoMex.Current.PostEvent("ApplyIFin", "ClickiFinPersonalInformationDone", "Y");

            
            try
            {
                FullWaitingSign.ShowWaitingSign(this);

                SetRegisterModel();

                // Both the page field and the copy just written to Page0 must be set.
                if (SelectedBank == null || RegisterDetailModel.Current.Page0.BankReceive == null)
                {
                    BankEntry.ModeLineColor = ColorLineEntry.Red;
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.photo_document_bankaccount_receivable + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                    return;
                }

                // A picker selection is required only when the receiving bank matches
                // IsFenlarexBankCode. For other banks, the picker may stay on "please select".
                if (!otherAccount.IsVisible && AccountUtils.IsFenlarexBankCode(RegisterDetailModel.Current.Page0.BankReceive.BankCode) && SelectOptionModel.IsOptionOfNullOrPleaseSelect(Helper.ObjToStr(this.picker_telnetroAccount.SelectedItem)))
                {
                    this.picker_telnetroAccount.ModeLineColor = ColorLineEntry.Red;
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_recive_account_number + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                    return;
                }

                // When accounts are typed by hand, ValidateAccountNo checks the entry itself
                // instead of a picker selection.
                if (otherAccount.IsVisible && !Helper.ValidateAccountNo(entry_otherAccount))
                {
                    await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.register_detail_recive_account_number + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                    return;
                }

                // The deduction account and the pay day are checked only when paying by account
                // deduction. Paying yourself skips these checks.
                if (RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount)
                {
                    if (!errorAccount.IsVisible && SelectOptionModel.IsOptionOfNullOrPleaseSelect(Helper.ObjToStr(this.picker_pay_account.SelectedItem)))
                    {
                        this.picker_pay_account.ModeLineColor = ColorLineEntry.Red;
                        await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.photo_document_pay_account + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                        return;
                    }
                    else if (errorAccount.IsVisible && !Helper.ValidateAccountNo(entry_errorAccount))
                    {
                        await DisplayAlert("", DigitalLendingResources.validate_message_textbox + DigitalLendingResources.photo_document_pay_account + DigitalLendingResources.validate_message_textbox_end, DigitalLendingResources.accept);
                        return;
                    }

                    if (SelectOptionModel.IsOptionOfNullOrPleaseSelect(Helper.ObjToStr(this.picker_pay_day.SelectedItem)))
                    {
                        this.picker_pay_day.ModeLineColor = ColorLineEntry.Red;
                        await DisplayAlert("", DigitalLendingResources.validate_message_picker + DigitalLendingResources.photo_document_day_of_pay, DigitalLendingResources.accept);
                        return;
                    }
                }

                // This runs on the main thread, so IsNextButtonEnabled is up to date for the check
                // that follows.
                UpdateListViewOfRequireDocument();

                if (!IsNextButtonEnabled)
                {
                    await DisplayAlert(null, DigitalLendingResources.register_document_not_completed_thaionly, DigitalLendingResources.accept);
                    return;
                }

                // Save point 3 is written to the shared model before the draft call, which sends
                // it as LatestSavePoint.
                RegisterDetailModel.Current.LatestSavePoint = 3;

                ResultEntity resultSaveDraft = await PrinoMex.Current.Connection.DigitalLending_SaveDraftImage(
                    (int)RegisterDetailModel.Current.ApplyType,
                    RegisterDetailModel.Current.Product.ProductId,
                    RegisterDetailModel.Current.LatestSavePoint,
                    RegisterDetailModel.Current.DraftId,
                    (byte[])null, 1, null);


                // A failed save stops here, and the user stays on this page.
                if (resultSaveDraft.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, resultSaveDraft);
                    return;
                }

                // The documents are checked again after the await on the draft save.
                UpdateListViewOfRequireDocument();

                if (!IsNextButtonEnabled)
                {
                    await DisplayAlert(null, DigitalLendingResources.register_document_not_completed_thaionly, DigitalLendingResources.accept);
                    return;
                }

                var newPage = new DigitalLendingOfRegisterDetailPage1();
                await NavigationUtils.PushPageWithoutTabBar(this, newPage);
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
        /// Choosing employee sets the two work-status flags as a pair, so only one is true. The
        /// finally block refreshes the UI even after an error.
        /// </summary>
        private async void LabelIsWorkStatusOfEmployee_Tapped(object sender, EventArgs e)
        {
            try
            {
                RegisterDetailModel.Current.Page0.IsWorkStatusOfEmployee = true;
                RegisterDetailModel.Current.Page0.IsWorkStatusOfSelfEmployed = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                SetUI_SelectWorkStatusOf();
            }
        }


        /// <summary>
        /// Choosing self-employed only shows an alert. Neither work-status flag is changed, so the
        /// employee choice stays in effect.
        /// </summary>
        private async void LabelIsWorkStatusOfSelfEmployed_Tapped(object sender, EventArgs e)
        {
            PrinoMex.Current.PostElement("ApplyIFin", "JobBusinessOwner", "Y");

            try
            {
                await CustomActionAlert.DisplayAlert("", DigitalLendingResources.photo_document_popup_status_invalid_message, DigitalLendingResources.photo_document_popup_status_invalid_btn_ok);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {

                SetUI_SelectWorkStatusOf();
            }
        }


        /// <summary>
        /// Acts only when the employee status is on. It then restores the radio images and reloads
        /// the account pickers through SetModel. Otherwise it changes nothing.
        /// </summary>
        private void SetUI_SelectWorkStatusOf()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
               if (RegisterDetailModel.Current.Page0.IsWorkStatusOfEmployee)
                {
                    imgYes0 = ImageSource.FromResource(PathImgtick);
                    imgNo0 = ImageSource.FromResource(PathImgOvel);
                    SetModel();
                }
            });
        }


        /// <summary>
        /// Paying yourself and paying by deduction are set as an exclusive pair. Next reads
        /// IsPayByDeductedFromAccount to decide whether to check the deduction account and pay day.
        /// </summary>
        private async void LabelIsPayBySelf_Tapped(object sender, EventArgs e)
        {
           PrinoMex.Current.PostElement("ApplyIFin", "HowToPaySelfDebit", "Y");

            try
            {
                RegisterDetailModel.Current.Page0.IsPayBySelf = true;
                RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = false;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {

                SetUI_SelectPayBy();
            }
        }


        /// <summary>
        /// Selecting deduction makes Next require a deduction account and a pay day.
        /// </summary>
        private async void LabelIsPayByDeductedFromAccount_Tapped(object sender, EventArgs e)
        {
          PrinoMex.Current.PostElement("ApplyIFin", "HowToPayAutoDebit", "Y");

            try
            {
                RegisterDetailModel.Current.Page0.IsPayBySelf = false;
                RegisterDetailModel.Current.Page0.IsPayByDeductedFromAccount = true;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {

                SetUI_SelectPayBy();
            }
        }
        #endregion

    }




}

/*
 * Runs the credit-card application step where the applicant picks a work status, a card-only or
 * with-loan option and whether an additional card is needed, and must attach an image to every
 * listed document before going on. The choices are kept in
 * RegisterDetailModel.Current.CreditCardRequestDocumentPage. The constructor sets up the radio
 * images and summary texts, applies product rules that hide or preselect options, and binds the
 * page to itself. Each time the page appears, Loading runs on a pool thread and posts the layout
 * restore, SetModel and the document recount to the main thread. NextButton_Clicked checks the
 * input, saves a draft save point on the server and opens one of two detail pages, depending on
 * whether the customer has a KYC record.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.DTO.DigitalLending;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Resources;
using BrasaRex.DTO.KYC;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;
using ImageSource = Xamarin.Forms.ImageSource;
using BrasaRex.Views.Custom;

namespace BrasaRex.Views.DigitalLending.CreditCard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DigitalLendingOfCreditCardRequestDocumentPage : ContentPage
    {
        /// <summary>
        /// Icons for each document row, chosen by UpdateListViewOfRequireDocument: the arrow while
        /// a document has no image, the tick once at least one image is left.
        /// </summary>
        private const string ImageInitial = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        private const string ImageDone = "BrasaRex.Images.DigitalLending.utilityTick.png";

        /// <summary>
        /// PathImgOvel is the empty circle and PathImgtick the selected radio image. In each yes/no
        /// pair below, one of the two shows which option of its group is chosen.
        /// </summary>
        private const string PathImgOvel = "BrasaRex.Images.Common.multiSelectCircle.png";
        private const string PathImgtick = "BrasaRex.Images.Common.radio_Button.png";
        private const string PathPathLink = "BrasaRex.Images.DigitalLending.utility_dropdown_right.png";
        private const string PathCorrect = "BrasaRex.Images.DigitalLending.utilityTick.png";
        private const string PathCheck = "BrasaRex.Images.DigitalLending.path53.png";
        private const string PathRectangle = "BrasaRex.Images.DigitalLending.rectangle.png";
        /// <summary>
        /// Loading runs on a pool thread, so it sets this flag through BeginInvokeOnMainThread
        /// because the setter raises PropertyChanged for the bound indicator.
        /// </summary>
        private bool _isIndicatorRunning;
        public bool IsIndicatorRunning
        {
            get { return _isIndicatorRunning; }
            set
            {
                _isIndicatorRunning = value;
                OnPropertyChanged(nameof(IsIndicatorRunning));
            }
        }
        /// <summary>
        /// The constructor sets this to true, and UpdateListViewOfRequireDocument recomputes it
        /// from the document count. NextButton_Clicked reads it and refuses to move on when it is
        /// false.
        /// </summary>
        private bool _isNextButtonEnabled;
        public bool IsNextButtonEnabled
        {
            get { return _isNextButtonEnabled; }
            set
            {
                _isNextButtonEnabled = value;
                OnPropertyChanged(nameof(IsNextButtonEnabled));
            }
        }

        private bool _cardOnlyRowVisible;

        public bool CardOnlyRowVisible
        {
            get { return  _cardOnlyRowVisible ; }
            set
            {
                _cardOnlyRowVisible=value;
                OnPropertyChanged(nameof(CardOnlyRowVisible));
            }
        }

        public BankEntity SelectedBank { get; set; }

        private IList<int> SelectedIndexes_AccountReciveList_Sinsered { get; set; } = new List<int>();
        private IList<int> SelectedIndexes_PaybySelfList_Sinsered { get; set; } = new List<int>();


        /// <summary>
        /// First radio group, the work status. LabelUpper0_Initial pairs the tick on imgYes0 with
        /// Employee = true and Owner = false. The imgYes1/imgNo1 and imgYes2/imgNo2 pairs serve the
        /// other two groups.
        /// </summary>
        private Xamarin.Forms.ImageSource _imgyes0;
        public Xamarin.Forms.ImageSource imgYes0
        {
            get => _imgyes0; set
            {
                _imgyes0 = value;
                OnPropertyChanged(nameof(imgYes0));
            }
        }
        private Xamarin.Forms.ImageSource _imgno0;
        public Xamarin.Forms.ImageSource imgNo0
        {
            get => _imgno0; set
            {
                _imgno0 = value;
                OnPropertyChanged(nameof(imgNo0));
            }
        }
        private Xamarin.Forms.ImageSource _imgyes1;
        public Xamarin.Forms.ImageSource imgYes1
        {
            get => _imgyes1; set
            {
                _imgyes1 = value;
                OnPropertyChanged(nameof(imgYes1));
            }
        }
        private Xamarin.Forms.ImageSource _imgno1;
        public Xamarin.Forms.ImageSource imgNo1
        {
            get => _imgno1; set
            {
                _imgno1 = value;
                OnPropertyChanged(nameof(imgNo1));
            }
        }
        private Xamarin.Forms.ImageSource _imgyes2;
        public Xamarin.Forms.ImageSource imgYes2
        {
            get => _imgyes2; set
            {
                _imgyes2 = value;
                OnPropertyChanged(nameof(imgYes2));
            }
        }
        private Xamarin.Forms.ImageSource _imgno2;
        public Xamarin.Forms.ImageSource imgNo2
        {
            get => _imgno2; set
            {
                _imgno2 = value;
                OnPropertyChanged(nameof(imgNo2));
            }
        }
        /// <summary>
        /// check and rectangle are loaded once in the constructor and are only exposed for binding.
        /// </summary>
        private Xamarin.Forms.ImageSource _check;
        public Xamarin.Forms.ImageSource check
        {
            get => _check; set
            {
                _check = value;
                OnPropertyChanged(nameof(check));
            }
        }
        private Xamarin.Forms.ImageSource _rectangle;
        public Xamarin.Forms.ImageSource rectangle
        {
            get => _rectangle; set
            {
                _rectangle = value;
                OnPropertyChanged(nameof(rectangle));
            }
        }

        private bool IsGetbackday1Flag { get; set; }

        private Xamarin.Forms.ImageSource _pathlink;
        public Xamarin.Forms.ImageSource pathlink
        {
            get => _pathlink; set
            {
                _pathlink = value;
                OnPropertyChanged(nameof(pathlink));
            }
        }
        private Xamarin.Forms.ImageSource _correct;
        public Xamarin.Forms.ImageSource correct
        {
            get => _correct; set
            {
                _correct = value;
                OnPropertyChanged(nameof(correct));
            }
        }


        private bool thaiOnly { get; set; }

        /// <summary>
        /// These summary strings are plain auto-properties that raise no change notification.
        /// SetModel fills each title once, guarded by a null check, so later calls leave them as
        /// they are.
        /// </summary>
        public string status_title
        {
            get; set;
        }
        public string status_1
        {
            get; set;
        }

        public string status_2
        {
            get; set;
        }

        public string pay_method_title
        {
            get; set;
        }
        public string pay_method_1
        {
            get; set;
        }

        public string pay_method_2
        {
            get; set;
        }

        public string request_doc_title
        {
            get; set;
        }
        public string request_doc_1
        {
            get; set;
        }

        public string request_doc_2
        {
            get; set;
        }

        public string request_doc_3
        {
            get; set;
        }

        public string request_doc_4
        {
            get; set;
        }



        /// <summary>
        /// Raw picker index. Only writes made through AccountReciveList raise PropertyChanged, so
        /// setting this field directly leaves bindings unaware of the change.
        /// </summary>
        public int account_recive_index { get; set; }

        /// <summary>
        /// Starts as an empty collection, not null, so the first SetModel call takes its Count == 0
        /// branch and adds the two receive-method texts.
        /// </summary>
        private ObservableCollection<string> _account_recive_list_data { get; set; } = new ObservableCollection<string>();

        public ObservableCollection<string> account_recive_list
        {
            get => _account_recive_list_data; 
            set
            {
                _account_recive_list_data = value;
                OnPropertyChanged(nameof(account_recive_list));
            }
        }

        public int AccountReciveList
        {
            get => account_recive_index;
            set
            {
                account_recive_index = value;
                OnPropertyChanged(nameof(AccountReciveList));
            }
        }




        /// <summary>
        /// Same pattern as the receive list: PaybySelfList is the notifying wrapper for this index.
        /// </summary>
        public int paybyself_index { get; set; }

        private ObservableCollection<string> _paybyself_list_data { get; set; } = new ObservableCollection<string>();

        public ObservableCollection<string> paybyself_list
        {
            get => _paybyself_list_data;
            set
            {
                _paybyself_list_data = value;
                OnPropertyChanged(nameof(paybyself_list));
            }
        }

        public int PaybySelfList
        {
            get => paybyself_index;
            set
            {
                paybyself_index = value;
                OnPropertyChanged(nameof(PaybySelfList));
            }
        }




        private DGLRequireDocumentList ResponseDataRequireDocumentList { get; set; } = new DGLRequireDocumentList();

        private List<DGLRequireDocumentEntity> DocumentsOfEmployee { get; set; } = new List<DGLRequireDocumentEntity>();
        /// <summary>
        /// Source of ReqDocListView. Each DataList's Doc.DocMapId links it to the entry in
        /// RequestDocumentList whose images decide its icon and the Next state.
        /// </summary>
        private ObservableCollection<DataList> ReqDocList { get; set; } = new ObservableCollection<DataList>();

        /// <summary>
        /// Builds the page in a fixed order: radio images and SetModel's strings first, then
        /// InitializeComponent so the named controls exist, then product-driven visibility and
        /// preselection, and last the list source and BindingContext. An exception is only passed
        /// to Helper.DebugError, so the page can be left half set up.
        /// </summary>
        public DigitalLendingOfCreditCardRequestDocumentPage()
        {
            // The thaiOnly texts are used only for a credit-card application whose product company
            // code is "ZENVARO".
            thaiOnly = RegisterDetailModel.Current.ApplyType == DigitalLendingType.CreditCard &&
                       RegisterDetailModel.Current.Product?.CompanyCode == "ZENVARO";
            try
            {
                // Default radio state: group 0 shows "yes" ticked, group 1 shows neither option
                // ticked, group 2 shows "no" ticked. SetLayoutInitial later replaces these from
                // the stored choices when Loading runs.
                imgYes0 = Xamarin.Forms.ImageSource.FromResource(PathImgtick);
                imgNo0 = Xamarin.Forms.ImageSource.FromResource(PathImgOvel);
                imgYes1 = Xamarin.Forms.ImageSource.FromResource(PathImgOvel);
                imgNo1 = Xamarin.Forms.ImageSource.FromResource(PathImgOvel);
                imgYes2 = Xamarin.Forms.ImageSource.FromResource(PathImgOvel);
                imgNo2 = Xamarin.Forms.ImageSource.FromResource(PathImgtick);
                correct = Xamarin.Forms.ImageSource.FromResource(PathCorrect);
                pathlink = Xamarin.Forms.ImageSource.FromResource(PathPathLink);
                check = Xamarin.Forms.ImageSource.FromResource(PathCheck);
                rectangle = Xamarin.Forms.ImageSource.FromResource(PathRectangle);
                // Safe to call before InitializeComponent because SetModel touches only
                // model-derived strings and collections, not named controls.
                SetModel();
                InitializeComponent();
                
                NavigationPage.SetHasNavigationBar(this, false);
                
                // Must come after InitializeComponent, because these labels are created by it. The
                // texts are replaced only when thaiOnly is true.
                if(thaiOnly)
                {
                    BackNavigationBar.Text = DigitalLendingCreditCardResources.back_thaionly;
                    TitleLabel.Text = DigitalLendingCreditCardResources.request_document_page_main_title_thaionly;
                    SubTitleLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_work_status_subtitle_thaionly;
                    EmployeeRatioLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_work_status_employee_ratio_thaionly;
                    OwnerRatioLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_work_status_owner_ratio_thaionly;
                    WorkTypeLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_work_type_subtitle_thaionly;
                    WorkTypeCardOnlyRatioLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_work_type_card_only_ratio_thaionly;
                    WorkTypeCardOnlyRatioCheckboxLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_work_type_card_only_ratio_checkbox_thaionly;
                    WorkTypeWithLoanRatioLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_work_type_with_loan_ratio_thaionly;
                    AdditonalCardSubTitleLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_additional_card_subtitle_thaionly;
                    AdditonalCardNeedRatioLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_additional_card_need_ratio_thaionly;
                    AdditionalCardDontNeedRatioLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_additional_card_dontneed_ration_thaionly;
                    DocumentListLabel.Text = DigitalLendingCreditCardResources
                        .request_document_page_request_document_list_subtitle_thaionly;
                    NextButton.Text = DigitalLendingCreditCardResources.next_thaionly;
                }

                // Without a sub-card product the additional-card grid is hidden and the model is
                // forced to "don't need". That way SetModel and SetLayoutInitial still find
                // exactly one of NeedAdditionalCard and DontNeedAdditionalCard set.
                GridAdditionalCard.IsVisible = RegisterDetailModel.Current.Product.IsSubCardFlag;
                if (!GridAdditionalCard.IsVisible)
                {
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard = false;
                    RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard = true;
                }

                 // If GetBankDay1 is null or false, SetRaito is hidden. If it is true but
                 // TakeCashDay1 is null or false, the card-only option is preselected through
                 // LabelUpper1_Tapped with null arguments and the second row is hidden, so only
                 // one choice remains. Either way, NextButton_Clicked's work-type check no longer
                 // applies.
                 if (!RegisterDetailModel.Current.Product.GetBankDay1.HasValue || 
                     !RegisterDetailModel.Current.Product.GetBankDay1.Value)
                 {
                     SetRaito.IsVisible = false;
                 }
                 else if (!RegisterDetailModel.Current.Product.TakeCashDay1.HasValue || !RegisterDetailModel.Current.Product.TakeCashDay1.Value)
                    {
                        LabelUpper1_Tapped(null,null);
                        Radiobutton2View.IsVisible =false;
                        Radiobutton2Line.IsVisible =false;
                    }



                // This product rule runs after the one above, so for company "GCS" with group
                // "GROUP 10" its with-loan choice replaces any card-only preselection. It relabels
                // the option as loan-only and hides the first row, which also turns off
                // NextButton_Clicked's work-type check.
                if (RegisterDetailModel.Current.Product?.CompanyCode == "GCS")
                {
                    if (RegisterDetailModel.Current.Product?.ProductGroup == "GROUP 10")
                    {
                        WorkTypeWithLoanRatioLabel.Text = thaiOnly
                            ? DigitalLendingCreditCardResources
                                .request_document_page_work_type_only_loan_ratio_thaionly
                            : DigitalLendingCreditCardResources.request_document_page_work_type_only_loan_ratio;
                        RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan = true;
                        RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard = false;
                        LabelLower1_Tapped(null, null);
                        Radiobutton1View.IsVisible = false;
                        Radiobutton1Line.IsVisible = false;
                    }
                }


                // Enabling Next here is only a starting value; the recount at the end of Loading
                // recomputes it.
                ReqDocListView.ItemsSource = ReqDocList;
                IsNextButtonEnabled = true;
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Restores the page from the model on each appearance. UI work is posted to the main
        /// thread, and the list recount is posted after SetLayoutInitial and SetModel, so it sees
        /// the restored choices. An error shows a dialog, and the finally block always removes the
        /// waiting sign.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() => {
                    IsIndicatorRunning = true;
                });
                FullWaitingSign
                    .ShowWaitingSign(this);


                // SetLayoutInitial calls the tap handlers, which change bound images and named
                // controls, so it is queued on the main thread rather than run on the pool thread.
                Xamarin.Forms.Device.BeginInvokeOnMainThread( () =>
                {

                    SetLayoutInitial();
                    SetModel();
                    BindingContext = this;
                });
                // This call queues its own main-thread block and returns at once, so the finally
                // block below can run before the recount has happened.
                UpdateListViewOfRequireDocument();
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
        /// Loading starts again on every appearance, including a return from the next page, so
        /// stored choices and document icons are redrawn each time.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                    #pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                    // Runs as fire-and-forget. Loading catches its own exceptions, so this catch
                    // only covers base.OnAppearing and starting the task.
                    Task.Run(Loading);
                #pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed


            }
            catch (Exception e)
            {
                Helper.DebugError(this, e);
            }
        }

        /// <summary>
        /// Builds the three summary titles from the model flags, and fills the two picker lists
        /// when they are empty. Each title follows the pattern resource title + three spaces + "("
        /// + chosen parts + ")", or "" when no valid choice exists.
        /// </summary>
        private async void SetModel()
        {

            // Example: Employee true and Owner false give title + "   (" + status_1 + ")". Neither
            // flag set gives "". Because "" is not null, that empty title stays on later calls.
            if (status_title == null)
            {
                status_title = DigitalLendingCreditCardResources.document_list_process_title_work_status + "   ";
                status_1 = DigitalLendingCreditCardResources.request_document_page_work_status_employee_ratio_thaionly;
                status_2 = DigitalLendingCreditCardResources.request_document_page_work_status_owner_ratio_thaionly;


                if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.Employee)
                {
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.Owner)
                    {
                        status_title = status_title + "(" + status_1 + "," + status_2 + ")";
                    }
                    else
                    {
                        status_title = status_title + "(" + status_1 + ")";
                    }
                }
                else
                {
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.Owner)
                    {
                        status_title = status_title + "(" + status_2 + ")";
                    }
                    else
                    {
                        status_title = "";
                    }
                }
            }


            // Same shape as the work-status title: OnlyCreditCard selects pay_method_1,
            // CreditCardWithLoan selects pay_method_2, both give "(1,2)", and neither gives "".
            if (pay_method_title == null)
            {
                pay_method_title = DigitalLendingCreditCardResources.document_list_process_title_pay_method + "   ";
                pay_method_1 = DigitalLendingCreditCardResources.request_document_page_work_type_card_only_ratio_thaionly;
                pay_method_2 = DigitalLendingCreditCardResources.request_document_page_work_type_with_loan_ratio_thaionly;

                if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard)
                {
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan)
                    {
                        pay_method_title = pay_method_title + "(" + pay_method_1 + "," + pay_method_2 + ")";
                    }
                    else
                    {
                        pay_method_title = pay_method_title + "(" + pay_method_1 + ")";
                    }
                }
                else
                {
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan)
                    {
                        pay_method_title = pay_method_title + "(" + pay_method_2 + ")";
                    }
                    else
                    {
                        pay_method_title = "";
                    }
                }
            }
           

            // Only an exclusive choice builds a title. Need-but-not-don't-need lists request_doc_1
            // and request_doc_4, with request_doc_2 in between when NeedLoanLater is set.
            // Don't-need-only lists request_doc_3, with request_doc_2 first when NeedLoanLater is
            // set. Any other combination gives "".
            if (request_doc_title == null)
            {
                request_doc_title = DigitalLendingCreditCardResources
                    .document_list_process_title_additional_request_document_list + "   ";
                request_doc_1 = DigitalLendingCreditCardResources.request_document_page_additional_card_need_ratio_thaionly;
                request_doc_2 = DigitalLendingCreditCardResources.request_document_page_work_type_card_only_ratio_checkbox_thaionly;
                request_doc_3 = DigitalLendingCreditCardResources.document_list_process_title_additional_not_request_document;
                request_doc_4 = DigitalLendingCreditCardResources
                    .document_list_process_title_additional_only_request_document;

                if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard &&
                    !RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard)
                {
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedLoanLater)
                    {
                        request_doc_title = request_doc_title + "(" + request_doc_1 + "," + request_doc_2 + "," +
                                            request_doc_4 + ")";
                    }
                    else
                    {
                        request_doc_title = request_doc_title + "(" + request_doc_1 + "," + request_doc_4 + ")";
                    }
                }
                else if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard &&
                         RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard)
                {
                    if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedLoanLater)
                    {
                        request_doc_title = request_doc_title + "(" + request_doc_2 + "," + request_doc_3 + ")";
                    }
                    else
                    {
                        request_doc_title = request_doc_title + "(" + request_doc_3 + ")";
                    }
                }
                else
                {
                    request_doc_title = "";
                }
            }

            // The pay list is filled only inside this branch, so it is checked only on a call
            // where the receive list was still empty. Both start empty, so the first call fills
            // both.
            if (account_recive_list == null || account_recive_list.Count == 0)
            {
                account_recive_list = new ObservableCollection<string>();
                account_recive_list.Add(DigitalLendingCreditCardResources.receive_method_text_1);
                account_recive_list.Add(DigitalLendingCreditCardResources.receive_method_text_2);

                if (paybyself_list == null || paybyself_list.Count == 0)
                {
                    paybyself_list = new ObservableCollection<string>();
                    paybyself_list.Add(DigitalLendingCreditCardResources.pay_method_text_1);
                    paybyself_list.Add(DigitalLendingCreditCardResources.pay_method_text_2);

                    
                }
            }

        }

        /// <summary>
        /// Recounts the documents on the main thread. For each row it drops images that have
        /// neither an ImageUrl nor a local file, sets the row icon, and enables Next only when
        /// every row still has an image. For example, 3 rows with images on 2 of them gives 2 &gt;=
        /// 3, which is false, so Next stays disabled.
        /// </summary>
        private async void UpdateListViewOfRequireDocument()
        {
            try
            {

                Device
                    .BeginInvokeOnMainThread(() =>
                    {
                        // Next is disabled before the loop so that it stays off if the loop throws
                        // before the final assignment.
                        IsNextButtonEnabled = false;
                        var countAllImageDone = 0;
                        foreach (var model in ReqDocList)
                        {
                            // When RequestDocumentList is null or has no entry with this DocMapId,
                            // d is null and the row counts as not done.
                            var d = RegisterDetailModel
                                .Current
                                .CreditCardRequestDocumentPage
                                .RequestDocumentList?
                                .FirstOrDefault(o => o.RequireDocument?.DocMapId == model.Doc.DocMapId);
                            // The loop runs over a ToArray copy, so removing items from d.Images
                            // during the loop is allowed. Removed images are gone from the shared
                            // model, not just hidden.
                            if (d?.Images != null)
                                foreach (var imgDelete in d.Images.ToArray())
                                    if (string.IsNullOrEmpty(imgDelete.ImageUrl) &&
                                        !DependencyService.Get<IFileService>().HasFile(
                                            imgDelete.Filename))
                                        d.Images.Remove(imgDelete);
                            // A missing entry, a null image list or an empty list shows the
                            // initial icon.
                            if (d == null || d.Images == null || d.Images.Count <= 0)
                            {
                                model.ImageShowInitial =
                                    Xamarin.Forms.ImageSource.FromResource(ImageInitial);
                            }
                            else
                            {
                                model.ImageShowInitial =
                                    Xamarin.Forms.ImageSource.FromResource(ImageDone);
                                countAllImageDone++;
                            }
                        }
                        // When Helper.IsFixTestMyDeviceGUID is true, Next is enabled whatever the
                        // count. Otherwise an empty ReqDocList keeps Next disabled because of the
                        // Count > 0 term.
                        if(Helper.IsFixTestMyDeviceGUID)
                            IsNextButtonEnabled = true;
                        else
                            IsNextButtonEnabled = countAllImageDone >= (int) ReqDocList.Count && ReqDocList.Count > 0;

                        // Setting ItemsSource to null and back makes the ListView rebuild its
                        // cells, so the new ImageShowInitial values are shown. Clearing
                        // SelectedItem removes any leftover highlight.
                        ReqDocListView.ItemsSource = null;
                        ReqDocListView.ItemsSource = ReqDocList;
                        ReqDocListView.SelectedItem = null;
                    });

                
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        private async void SetRegisterModel()
        {
        }
        
        /// <summary>
        /// Re-applies stored choices by calling the tap handlers with null sender and arguments. A
        /// group is touched only when exactly one of its two flags is true; if both or neither are
        /// set, the group keeps its current images.
        /// </summary>
        private void SetLayoutInitial()
        {
            if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.Employee &&
                !RegisterDetailModel.Current.CreditCardRequestDocumentPage.Owner)
            {
                LabelUpper0_Tapped(null, null);
            }
            else if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.Employee &&
                     RegisterDetailModel.Current.CreditCardRequestDocumentPage.Owner)
            {
                LabelLower0_Tapped(null, null);
            }

            //ถ้าเลือกบัตรเดี่ยว แต่ไม่เอาคิดดอกไม่ผ่อน และ ถ้าเลือกทั้งบัตรเเละสินเชื่อ 
            if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard &&
                !RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan)
            {
                LabelUpper1_Tapped(null, null);
            }
            else if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard &&
                     RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan)
            {
                LabelLower1_Tapped(null, null);
            }

            // The checkbox always follows NeedLoanLater, whatever the other groups hold.
            Checkbox_Setter(RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedLoanLater);
            
            if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard &&
                     !RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard)
            {
                LabelUpper2_Tapped(null, null);
            }
            else if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedAdditionalCard &&
                     RegisterDetailModel.Current.CreditCardRequestDocumentPage.DontNeedAdditionalCard)
            {
                LabelLower2_Tapped(null, null);
            }
        }
        /// <summary>
        /// Errors during navigation are logged and shown instead of being lost in the async void
        /// handler.
        /// </summary>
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
        /// Checks the work-type choice and document completeness, then saves the draft at this
        /// page's save point, and only on success opens the next page. Every early return still
        /// removes the waiting sign in the finally block.
        /// </summary>
        private async void NextButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);


                // A missing work-type choice is reported only when both rows and SetRaito are
                // visible. The constructor's product rules either hide that area or preselect an
                // option.
                if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard &&
                    !RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan &&
                    Radiobutton1View.IsVisible && Radiobutton2View.IsVisible && SetRaito.IsVisible)
                {
                    Radiobutton1Line.Color = Color.Red;
                    Radiobutton2Line.Color = Color.Red;

                    if (thaiOnly)
                        await DisplayAlert(
                            "", DigitalLendingCreditCardResources.validate_message_picker_thaionly + " " +
                            DigitalLendingCreditCardResources.request_document_page_work_type_subtitle_thaionly,
                            DigitalLendingCreditCardResources.accept_thaionly);
                    else
                        await DisplayAlert(
                            "", DigitalLendingCreditCardResources.validate_message_picker + " " +
                            DigitalLendingCreditCardResources.request_document_page_work_type_subtitle,
                            DigitalLendingCreditCardResources.accept);

                    return;
                }

                // The recount is queued on the main thread, which this handler is running on, and
                // the alert below depends on the value IsNextButtonEnabled holds when it is read.
                UpdateListViewOfRequireDocument();
                if (!IsNextButtonEnabled)
                {
                    await this.DisplayAlert(
                        null,
                        DigitalLendingCreditCardResources.register_document_not_completed_thaionly,
                        DigitalLendingResources.accept);
                    return;
                }


                // The save point is stored in the model before the call, so the draft request
                // sends it through LatestSavePoint.
                RegisterDetailModel.Current.LatestSavePoint = (int) DigitalLendingOfCreditCardSavepoints.RequestDocumentPage;

                // Saves the draft for this apply type, product and draft id. An error response
                // shows a dialog and stops before any navigation.
                var response = await PrinoMex
                    .Current
                    .Connection
                    .DigitalLending_SaveDraftImage((int) RegisterDetailModel.Current.ApplyType,
                        RegisterDetailModel.Current.Product.ProductId,
                        RegisterDetailModel.Current.LatestSavePoint,
                        RegisterDetailModel.Current.DraftId, null, 1, null);
                if (response.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, response);
                    return;
                }

                // The same completeness check is made again after the server call, before choosing
                // the next page.
                UpdateListViewOfRequireDocument();
                if (!IsNextButtonEnabled)
                {
                    await this.DisplayAlert(
                        null,
                        DigitalLendingCreditCardResources.register_document_not_completed_thaionly,
                        DigitalLendingResources.accept);
                    return;
                }

                
                // With a KYC record the flow continues on the _New detail page; otherwise it uses
                // the original detail page.
                var isHaveKycCustomer = RegisterDetailModel.Current
                    .CustomerProfile
                    .KycCustomer != null;
                Page _NextPage = new Page();

                if (isHaveKycCustomer)
                {

                    _NextPage = new DigitalLendingOfCreditCardRegisterDetailPage1_New();
                }
                else
                {
                    _NextPage = new DigitalLendingOfCreditCardRegisterDetailPage1();
                }

                await NavigationUtils.PushPageWithoutTabBar(this, _NextPage);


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
        /// Returns true for with-loan only, or for card-only with NeedLoanLater set. Every other
        /// combination, including both or neither of the first two flags, returns false.
        /// </summary>
        private bool GetBankDayOne()
        {
            if (RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan &&
                !RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard)
            {
                return true;
            }
            

            if (!RegisterDetailModel.Current.CreditCardRequestDocumentPage.CreditCardWithLoan &&
                RegisterDetailModel.Current.CreditCardRequestDocumentPage.OnlyCreditCard &&
                RegisterDetailModel.Current.CreditCardRequestDocumentPage.NeedLoanLater)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Selects "employee" in the first group, both in the images and in the model. The SetModel
        /// call rebuilds status_title only while it is still null, so once set the work-status
        /// summary text is not updated here.
        /// </summary>
        private async void LabelUpper0_Initial()
        {
            try
            {
                imgYes0 = Xamarin.Forms.ImageSource.FromResource(PathImgtick);
                imgNo0 = Xamarin.Forms.ImageSource.FromResource(PathImgOvel);
                RegisterDetailModel.Current.CreditCardRequestDocumentPage.Employee = true;
                RegisterDetailModel.Current.CreditCardRequestDocumentPage.Owner = false;
                SetModel();
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
        }


    }
}

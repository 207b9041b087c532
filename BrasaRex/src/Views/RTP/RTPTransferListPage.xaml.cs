/*
 * Shows a list of request-to-pay transactions in one of three modes. The mode is fixed in the
 * constructor, which also sets the header, the visibility flags and the two filter values sent to
 * the service. When the page appears, LoadData fetches the transactions in the background, then
 * fills the bound collection on the main thread. List rows get four display strings; in
 * bill-payment mode each item also becomes a hand-built BillPayItem card inside stBillPay. Tapping
 * a row or a card pushes an RTPDetailPage for that transaction, with the same mode.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RTPTransferListPage : ContentPage
    {
        /// <summary>
        /// Backing fields for the bindable flags and header below; each setter raises
        /// PropertyChanged so the XAML bound to this page updates.
        /// </summary>
        bool _isImageVisible = false;
        bool _isRowSpanVisible = false;
        bool _IsBillPayment = false;
        bool _IsBillTranfer = false;
        private string _pageHeader = "";

        /// <summary>
        /// Set once in BeforeInitialForms; LoadData uses it to choose how each item is formatted,
        /// and it is passed on to every RTPDetailPage opened from here.
        /// </summary>
        public RTPRequest currentMode;
        /// <summary>
        /// Together with rtpType, these are the filter arguments for ListTransactionRTP, both
        /// chosen by mode in BeforeInitialForms.
        /// </summary>
        public RTPTxnType rtpTranTYpe;
        public RTPType rtpType;

        /// <summary>
        /// Created lazily by LoadData; OnAppearing reloads only while it is null or empty.
        /// </summary>
        public ObservableCollection<RTPTransactionEntity> Hisory_Contents { get; set; }

        /// <summary>
        /// Passed as-is to the detail page when a list row is selected.
        /// </summary>
        public RTPTransactionEntity selected { get; set; }

        public bool IsImageVisible
        {
            get { return _isImageVisible; }
            set
            {
                _isImageVisible = value;
                OnPropertyChanged(nameof(IsImageVisible));
            }
        }

        public bool IsRowSpanVisible
        {
            get { return _isRowSpanVisible; }
            set
            {
                _isRowSpanVisible = value;
                OnPropertyChanged(nameof(IsRowSpanVisible));
            }
        }

        public bool IsBillPayment
        {
            get { return _IsBillPayment; }
            set
            {
                _IsBillPayment = value;
                OnPropertyChanged(nameof(IsBillPayment));
            }
        }

        public bool IsBillTranfer
        {
            get { return _IsBillTranfer; }
            set
            {
                _IsBillTranfer = value;
                OnPropertyChanged(nameof(IsBillTranfer));
            }
        }

        public string Page_Header
        {
            get { return _pageHeader; }
            set
            {
                _pageHeader = value;
                OnPropertyChanged(nameof(Page_Header));
            }
        }

        /// <summary>
        /// True only when the service returned no transactions and did not report an error.
        /// </summary>
        private bool _IsHistoryNoData;
        public bool IsHistoryNoData
        {
            get { return _IsHistoryNoData; }
            set
            {
                _IsHistoryNoData = value;
                OnPropertyChanged(nameof(IsHistoryNoData));
            }
        }

        /// <summary>
        /// BeforeInitialForms runs before InitializeComponent, so the header, flags and filters
        /// already hold their mode values when the XAML is built; AfterInitialForms then binds the
        /// page to itself.
        /// </summary>
        public RTPTransferListPage(RTPRequest mode)
        {
            BeforeInitialForms(mode);
            InitializeComponent();
            AfterInitialForms();
        }

        /// <summary>
        /// Closes this page and returns to the previous one in the navigation stack.
        /// </summary>
        private void SyrorelBackNavigationBar_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        /// <summary>
        /// Fetches the transaction list off the UI thread, then does every collection and view
        /// change inside a BeginInvokeOnMainThread block. Any exception from the fetch removes the
        /// waiting sign and shows an error dialog instead.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                var ScreenWidth = DeviceInfo.Current.ScreenWidth - 20f;
                // Reuses the existing collection so the bound list keeps the same instance across
                // loads.
                if (Hisory_Contents == null)
                    Hisory_Contents = new ObservableCollection<RTPTransactionEntity>();
                // Runs on the background thread started by OnAppearing, so the UI stays responsive
                // while the call is in progress.
                var rtpTransList = await PrinoMex.Current.Connection.ListTransactionRTP(rtpTranTYpe, rtpType);
                // ObservableCollection changes and stBillPay.Children changes must happen on the
                // UI thread, so all result handling is queued here.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (rtpTransList != null && rtpTransList.Transactions != null && rtpTransList.Transactions.Count > 0)
                    {
                        IsHistoryNoData = false;
                        // Empties the previous rows before refilling, so a repeated load does not
                        // duplicate list entries.
                        if (Hisory_Contents.Count > 0)
                        {
                            Hisory_Contents.Clear();
                        }
                        foreach (var item in rtpTransList.Transactions)
                        {
                            if (item != null)
                            {
                                // Param1–Param4 are generic display slots. Sent requests show the
                                // receiver's name and account, the transaction time and the
                                // status. Bill transfers show the sender's name and account, the
                                // receiver's account and the due date. Bill payments leave the
                                // slots unset and build a card instead.
                                switch (currentMode)
                                {
                                    case RTPRequest.SendRequestTransferList:
                                        item.Param1 = string.Format(RTPResources.RTP_To, item.ReceivingAccounNameDisplay);
                                        item.Param2 = item.ReceivingAccountNoDisplay;
                                        item.Param3 = item.TransDateTimeDisplay;
                                        item.Param4 = item.Status;

                                        break;
                                    case RTPRequest.BillTransfer:
                                        item.Param1 = string.Format(RTPResources.RTP_From, item.SendingAccountNameDisplay);
                                        item.Param2 = item.SendingAccountNoDisplay;
                                        item.Param3 = string.Format(RTPResources.RTP_To, item.ReceivingAccountNoDisplay);
                                        item.Param4 = $"{RTPResources.RTP_DueDate} {item.DueDateTimeDisplay}";
                                        break;
                                    case RTPRequest.BillPayment:
                                        // In this mode the card in stBillPay is what shows the
                                        // item's details.
                                        stBillPay.Children.Add(new BillPayItem(item, currentMode));
                                        break;
                                }
                                // Every non-null item is added in every mode, so the collection is
                                // not empty after a successful bill-payment load either.
                                Hisory_Contents.Add(item);
                            }
                        }
                    }
                    else
                    {
                        // An empty result that carries an error shows the error dialog and leaves
                        // IsHistoryNoData unchanged. A null or empty result with no error shows
                        // the no-data state.
                        if (rtpTransList != null && rtpTransList.IsError())
                        {
                            await ErrorUtils.ShowErrorDialog(this, rtpTransList);
                        }
                        else
                        {
                            IsHistoryNoData = true;
                        }
                    }
                });
                // Raised for bindings that watch the property itself rather than the collection's
                // change events.
                OnPropertyChanged(nameof(Hisory_Contents));
                FullWaitingSign.RemoveWaitingSign(this);

            }
            catch (Exception ex)
            {
                // Clears the waiting sign before showing the error, so the dialog is not covered
                // by it.
                FullWaitingSign.RemoveWaitingSign(this);
                Device.BeginInvokeOnMainThread(async () => await ErrorUtils.ShowErrorDialog(this, ex));
            }
        }

        /// <summary>
        /// Fires again with a null item when SelectedItem is reset below; the null check skips that
        /// second call.
        /// </summary>
        private async void Hisory_OnItemSelected(System.Object sender, SelectedItemChangedEventArgs e)
        {
            ListView controls = (ListView)sender;
            if (e.SelectedItem != null)
            {
                // Opens the detail page using the bound selected property, not e.SelectedItem.
                await this.PushPageWithoutTabBar(new RTPDetailPage(currentMode, selected));
                // Clearing the highlight lets the same row be tapped again after returning from
                // the detail page.
                controls.SelectedItem = null;
            }
        }

        /// <summary>
        /// Maps the mode to header text, visibility flags and service filters. Sent requests query
        /// as REQUESTER, bill transfers and bill payments as RECEIVER. Only bill payment uses
        /// RTPType.BillPayment. A mode outside these three cases keeps the defaults: an empty
        /// header and all flags false.
        /// </summary>
        void BeforeInitialForms(RTPRequest mode)
        {
            try
            {
                currentMode = mode;
                switch (mode)
                {
                    case RTPRequest.SendRequestTransferList:
                        Page_Header = RTPResources.Menu3;
                        IsImageVisible = true;
                        IsRowSpanVisible = false;
                        rtpTranTYpe = RTPTxnType.REQUESTER;
                        rtpType = RTPType.CreditTransfer;
                        IsBillPayment = false;
                        IsBillTranfer = true;
                        break;
                    case RTPRequest.BillTransfer:
                        Page_Header = RTPResources.Menu4_DetailPage;
                        IsImageVisible = false;
                        IsRowSpanVisible = true;
                        rtpTranTYpe = RTPTxnType.RECEIVER;
                        rtpType = RTPType.CreditTransfer;
                        IsBillPayment = false;
                        IsBillTranfer = true;
                        break;
                    case RTPRequest.BillPayment:
                        Page_Header = RTPResources.Menu5_DetailPage;
                        IsImageVisible = false;
                        IsRowSpanVisible = true;
                        rtpTranTYpe = RTPTxnType.RECEIVER;
                        rtpType = RTPType.BillPayment;
                        IsBillPayment = true;
                        IsBillTranfer = false;
                        break;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Hides the navigation bar; the back button wired to SyrorelBackNavigationBar_Clicked
        /// handles going back instead.
        /// </summary>
        void AfterInitialForms()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                // Binding the page to itself makes XAML bindings resolve against the properties
                // declared here.
                this.BindingContext = this;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Starts the load without awaiting it, so OnAppearing returns at once; exceptions that
        /// escape LoadData are caught and dropped here.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Task.Run(async () =>
            {
                try
                {
                    // Returning from a detail page does not refetch once rows exist; a load that
                    // ended with no items is retried the next time the page appears.
                    if (Hisory_Contents == null || Hisory_Contents.Count <= 0)
                        await LoadData();
                }
                catch (Exception ex)
                {
                }
            });
        }

        /// <summary>
        /// Card for one bill-payment transaction. Top to bottom it shows the sender name, the
        /// receiver account, up to three bill references, an amount caption, the amount with its
        /// currency side by side, the due date and a separator line. A tap opens the detail page
        /// for the stored item and mode.
        /// </summary>
        public class BillPayItem : StackLayout
        {
            RTPTransactionEntity _sendItem;
            RTPRequest current;
            public BillPayItem(RTPTransactionEntity item, RTPRequest mode) : base()
            {
                _sendItem = item;
                current = mode;
                this.Margin = new Thickness(0, 0, 0, 0);
                this.Spacing = 0;
                this.Padding = new Thickness(0, 0, 0, 0);
                // The gesture is attached to the whole card, so a tap on any label inside it opens
                // the details.
                var sendder = new TapGestureRecognizer();
                sendder.Tapped += (sender, e) =>
                {
                    SelectChange_Clicked(sender, e);
                };
                this.GestureRecognizers.Add(sendder);
                var sendder_from = new CustomLabel()
                {
                    Text = string.Format(RTPResources.RTP_From, item.SendingAccountNameDisplay),
                    Margin = new Thickness(0, 15, 0, 0),
                    IsEllipsize = true,
                };
                // SetDynamicResource looks the style up by key and reapplies it if that resource
                // is later replaced.
                sendder_from.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");
                var sendder_acount = new CustomLabel()
                {
                    Text = string.Format(RTPResources.RTP_To, item.ReceivingAccountNoDisplay),
                    Margin = new Thickness(0, 0, 0, 0),
                    IsEllipsize = true,
                    TextColor = Color.FromHex("#6f5f5e")
                };
                sendder_acount.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                var amountLabel = new CustomLabel
                {
                    Text = TransferResources.confirm_label_amount,
                    Margin = new Thickness(0, 0, 0, 0),
                    IsEllipsize = true,
                    TextColor = Color.FromHex("#6f5f5e")
                };
                amountLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                var stackAmount = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal
                };

                var amount = new CustomLabel
                {
                    Text = item.AmountDisplay,
                    Margin = new Thickness(0, 0, 0, 0),
                    IsEllipsize = true,
                    TextColor = Color.FromHex("#6f5f5e")
                };
                amount.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-MainBody");

                // The 4-unit left margin separates the currency from the amount;
                // VerticalOptions.Start keeps the two aligned at the top when their label styles
                // differ.
                var currency = new CustomLabel
                {
                    Text = item.CurrencyCodeDisplay,
                    Margin = new Thickness(4, 0, 20, 0),
                    IsEllipsize = true,
                    VerticalOptions = LayoutOptions.Start
                };
                currency.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                stackAmount.Children.Add(amount);
                stackAmount.Children.Add(currency);

                var dueDateLabel = new CustomLabel
                {
                    Text = $"{RTPResources.RTP_DueDate} {item.DueDateTimeDisplay}",
                    Margin = new Thickness(0, 0, 0, 0),
                    IsEllipsize = true,
                    TextColor = Color.FromHex("#6f5f5e")
                };
                dueDateLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");

                // A one-unit-high line, 16 units below the due date, that divides this card from
                // the next one in stBillPay.
                var vm = new BoxView()
                {
                    Margin = new Thickness(0, 16, 0, 0)
                };

                vm.HeightRequest = 1;
                vm.VerticalOptions = LayoutOptions.End;
                vm.Style = (Style)Application.Current.Resources["LineListView"];

                this.Children.Add(sendder_from);
                this.Children.Add(sendder_acount);
                // Each reference label is added only when its value is not null or empty, so a
                // card has zero to three reference lines.
                if (!ExtentionStaticClass.IsNullOrEmpty(item.BillReference1))
                {
                    var ref1 = new CustomLabel
                    {
                        Text = $"{TransferResources.result_label_ref1} {item.BillReference1}",
                        Margin = new Thickness(0, 0, 0, 0),
                        IsEllipsize = true,
                    };
                    ref1.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    this.Children.Add(ref1);
                }
                if (!ExtentionStaticClass.IsNullOrEmpty(item.BillReference2))
                {
                    var ref2 = new CustomLabel
                    {
                        Text = $"{TransferResources.result_label_ref2} {item.BillReference2}",
                        Margin = new Thickness(0, 0, 0, 0),
                        IsEllipsize = true,
                    };
                    ref2.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    this.Children.Add(ref2);
                }
                if (!ExtentionStaticClass.IsNullOrEmpty(item.BillReference3))
                {
                    var ref3 = new CustomLabel
                    {
                        Text = $"{TransferResources.result_label_ref3} {item.BillReference3}",
                        Margin = new Thickness(0, 0, 0, 0),
                        IsEllipsize = true,
                    };
                    ref3.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    this.Children.Add(ref3);
                }
                // Children are added in this order so the amount block and due date always follow
                // the references.
                this.Children.Add(amountLabel);
                this.Children.Add(stackAmount);
                this.Children.Add(dueDateLabel);
                this.Children.Add(vm);

            }

            /// <summary>
            /// Uses the mode and item captured in the constructor rather than any page-level
            /// selection.
            /// </summary>
            private async void SelectChange_Clicked(System.Object sender, System.EventArgs e)
            {
                await this.PushPageWithoutTabBar(new RTPDetailPage(current, _sendItem));
            }
        }
    }
}

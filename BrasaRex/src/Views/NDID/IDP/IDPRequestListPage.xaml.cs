/*
 * Shows one status group of identity-provider requests (pending, completed or rejected) in a list
 * bound to the page itself. Each time the page appears, RefreshData runs on a background task and
 * asks the shared connection for requests with the status chosen by the menu type. It then wraps
 * each returned entity in a Request row whose text comes from localized resources. Only pending
 * rows show a disclosure indicator and react to taps; a tap stores the row's reference number on
 * the shared PrinoMex instance and starts the approval flow through IDPUtils. The three page
 * properties raise change notifications so the XAML can switch between a spinner, the rows and an
 * empty-state view.
 */
using BrasaRex.DTO.NDID;
using BrasaRex.SAL;
using BrasaRex.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.NDID.IDP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IDPRequestListPage : ContentPage
    {
        /// <summary>
        /// RefreshData replaces this list with a new one rather than changing it in place, so the
        /// setter's notification is what tells the binding to redraw.
        /// </summary>
        public List<Request> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        public bool IsNoData
        {
            get { return _isNoData; }
            set
            {
                _isNoData = value;
                OnPropertyChanged(nameof(IsNoData));
            }
        }

        /// <summary>
        /// The menu type sets both the page title here and the status keyword that RefreshData
        /// later sends to the server.
        /// </summary>
        public IDPRequestListPage(IDPMenuType menuType)
        {
            _menuType = menuType;
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            switch (menuType)
            {
                case IDPMenuType.Pending:
                    Title = BrasaRex.Resources.NDIDResources.idp_menu_item_pending;
                    break;
                case IDPMenuType.Completed:
                    Title = BrasaRex.Resources.NDIDResources.idp_menu_item_success;
                    break;
                case IDPMenuType.Rejected:
                    Title = BrasaRex.Resources.NDIDResources.idp_menu_item_expired;
                    break;
            }
            // Set after InitializeComponent so the XAML bindings resolve against this page's own
            // properties.
            BindingContext = this;
        }

        IDPMenuType _menuType;
        List<Request> _items;
        bool _isActivityIndicatorRunning, _isNoData;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The load is started but not awaited, so the UI thread returns at once and the list
            // reloads on every appearance, including a return from the approval flow.
            Task.Run(RefreshData);
        }

        /// <summary>
        /// Loads the list for this page's status. Property setters raise change notifications, so
        /// the spinner, list and no-data updates are all marshalled to the main thread.
        /// </summary>
        async Task RefreshData()
        {
            Device.BeginInvokeOnMainThread(() => IsActivityIndicatorRunning = true);

            string status = "";
            bool isDisclosureVisible = false;
            // Only pending requests can be opened, so only they get a disclosure indicator.
            switch (_menuType)
            {
                case IDPMenuType.Pending:
                    status = "pending";
                    isDisclosureVisible = true;
                    break;
                case IDPMenuType.Completed:
                    status = "completed";
                    break;
                case IDPMenuType.Rejected:
                    status = "rejected";
                    break;
            }

            var result = await PrinoMex.Current.Connection.IDPRequestStatusList(status, -1, -1);
            
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsActivityIndicatorRunning = false;
                // On error only the spinner is cleared; Items and IsNoData keep the values from
                // the previous load.
                if (result.IsError())
                {
                    await ErrorUtils.ShowErrorDialog(this, result);
                }
                else
                {
                    List<Request> list = new List<Request>();
                    // A null result is handled like an empty one: zero entities give a list with
                    // Count 0, so IsNoData becomes true and the empty-state view shows.
                    if (result.Result != null)
                    {
                        foreach (var item in result.Result)
                        {
                            var request = new Request(item);
                            request.IsDisclosureVisible = isDisclosureVisible;
                            list.Add(request);
                        }
                    }
                    Items = list;

                    IsNoData = list.Count == 0;
                }
            });
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs eventArgs)
        {
            var listView = sender as ListView;
            var request = eventArgs.SelectedItem as Request;
            // Taps on completed or rejected rows do nothing apart from clearing the selection
            // below.
            if(request != null && _menuType == IDPMenuType.Pending)
            {
                var entity = request.Entity;
                // The reference number is stored before the flow is queued on the main thread, so
                // it is already set when CheckApproveIDPFlow runs.
                PrinoMex.Current.IDPRefNo = entity.reference_number;
                Device.BeginInvokeOnMainThread(() =>
                {
                    IDPUtils.IsFromMenu = true;
                    IDPUtils.CheckApproveIDPFlow();
                });
            }
            // Clearing the selection lets the same row be tapped again; doing so raises
            // ItemSelected once more with a null item, which the null check above ignores.
            listView.SelectedItem = null;
        }

        /// <summary>
        /// One list row: it keeps the source entity for tap handling and turns its fields into
        /// ready-made label strings for the cell template.
        /// </summary>
        public class Request
        {
            public Request(IDPEntity idp)
            {
                Entity = idp;

                // Statement rows prefix each value with a label and a space; identity rows append
                // the objective and the date directly to their labels and have no request data.
                if (idp.IsStatement)
                {
                    // This property is only assigned in this branch, so identity rows keep the
                    // default false and IsIDP returns true for them.
                    IsStatement = idp.IsStatement;
                    DisplayTitle = BrasaRex.Resources.NDIDResources.idp_list_from + idp.BankName;
                    DisplayObjective = BrasaRex.Resources.NDIDResources.dstatement_list_objective + " " + idp.Objective;
                    DisplayRequestData = BrasaRex.Resources.NDIDResources.dstatement_list_request_data + " " + idp.RequestData;
                    DisplayRequestDate = BrasaRex.Resources.NDIDResources.dstatement_list_request_date + " " + idp.RequestDate.ToDateTimeStringFormat(true, false, 0);
                }
                else
                {
                    DisplayTitle = BrasaRex.Resources.NDIDResources.idp_list_from + idp.BankName;
                    DisplayObjective = BrasaRex.Resources.NDIDResources.idp_list_objective + idp.Objective;
                    DisplayRequestDate = BrasaRex.Resources.NDIDResources.idp_list_receive_date + idp.RequestDate.ToDateTimeStringFormat(true, false, 0);
                }
            }

            public IDPEntity Entity { get; set; }

            public string DisplayTitle { get; set; }

            public string DisplayObjective { get; set; }

            public string DisplayRequestDate { get; set; }

            public bool IsDisclosureVisible { get; set; }

            /// <summary>
            /// Stays null for identity rows, because only the statement branch sets it.
            /// </summary>
            public string DisplayRequestData { get; set; }

            /// <summary>
            /// The reverse of IsStatement, which gives the XAML a direct true value for showing the
            /// identity-row layout.
            /// </summary>
            public bool IsIDP
            {
                get
                {
                    if (IsStatement)
                    {
                        return false;
                    }
                    return true;
                }
            }

            public bool IsStatement
            {
                get; set;
            }
        }
    }
}

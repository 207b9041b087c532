/*
 * Shows a list of pending statement requests and opens the chosen one. The parameterless
 * constructor fetches the requests from the server through LoadData, while the other constructor
 * takes a ready list of entities. Both paths end in RefreshData, which wraps each entity in a
 * Request row and sets the bound properties. The page is its own BindingContext, so the XAML reads
 * Items, IsActivityIndicatorRunning and IsNoData and is refreshed by the change notifications.
 * Selecting a row stores that entity in shared static state and hands its reference number on to
 * the statement check.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO.NDID;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using BrasaRex.Views.NDID.IDP;

namespace BrasaRex.Views.NDID.DStatement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DStatementListPage : ContentPage
    {
        /// <summary>
        /// Assigning a whole new list is how the rows change; adding to the current list would not
        /// raise a notification.
        /// </summary>
        List<Request> _items;
        public List<Request> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        /// <summary>
        /// Source entities for the rows, either passed to the second constructor or filled by
        /// LoadData; RefreshData treats null like an empty list.
        /// </summary>
        List<IDPEntity> iDPEntities;

        bool _isActivityIndicatorRunning;
        public bool IsActivityIndicatorRunning
        {
            get { return _isActivityIndicatorRunning; }
            set
            {
                _isActivityIndicatorRunning = value;
                OnPropertyChanged(nameof(IsActivityIndicatorRunning));
            }
        }

        /// <summary>
        /// True when RefreshData built zero rows, including when there were no entities at all.
        /// </summary>
        bool _isNoData;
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
        /// Starts LoadData on a thread pool thread and does not wait for it; any exception thrown
        /// while building the page is swallowed.
        /// </summary>
        public DStatementListPage()
        {

            try
            {
                InitializeComponent();
                NavigationPage.SetHasNavigationBar(this, false);
                Title = NDIDResources.idp_menu_item_pending;
                Task.Run(LoadData);

                BindingContext = this;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Posts RefreshData to the main thread, so it runs after the constructor has finished and
        /// BindingContext is set.
        /// </summary>
        public DStatementListPage(List<IDPEntity> iDPList)
        {

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Title = NDIDResources.idp_menu_item_pending;

            iDPEntities = iDPList;
            Device.BeginInvokeOnMainThread(async () => await RefreshData());

            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        /// <summary>
        /// Builds one Request per entity, each with IsDisclosureVisible set to true, then clears
        /// the waiting sign and publishes the rows. Any exception is swallowed, so the indicator
        /// may stay set.
        /// </summary>
        async Task RefreshData()
        {
            try
            {
                IsActivityIndicatorRunning = true;

                bool isDisclosureVisible = true;

                List<Request> requests = new List<Request>();
                if (iDPEntities != null && iDPEntities.Count > 0)
                {
                    foreach (IDPEntity iDPEntity in iDPEntities)
                    {
                        Request request = new Request(iDPEntity);
                        request.IsDisclosureVisible = isDisclosureVisible;
                        requests.Add(request);
                    }
                }

                FullWaitingSign.RemoveWaitingSign(this);
                IsActivityIndicatorRunning = false;
                Items = requests;
                IsNoData = requests.Count == 0;

            }
            catch (Exception)
            {
            }
        }
		/// <summary>
		/// On success it marks the flow as Statement, stores the result and rebuilds the rows. Code
		/// M0612 leads to NDIDUnsuccessPage, and any other error is shown in an alert.
		/// </summary>
		async Task LoadData()
		{
			try
			{

				FullWaitingSign.ShowWaitingSign(this);

				// The request and its handling run on the main thread because they set bound
				// properties, navigate or show alerts.
				Device.BeginInvokeOnMainThread(async () =>
				{
					var r = await PrinoMex.Current.Connection.CheckDStatementMenu("pending", -1, -1);
					if (!r.IsError())
					{
						NDIDPDPAHelper.NDIDFlow = NDIDPDPAHelper.NDIDFlowName.Statement;
						iDPEntities = r.Result;
						await RefreshData();

					}
					else if (r.ErrorCode == "M0612")
					{
						await NavigationUtils.PushAndRemoveNavigationStack(this, new NDIDUnsuccessPage(r), 1);
					}
					else
					{
						await DisplayAlert("", r.ErrorMessage, NDIDResources.button_ok);
					}
				});

				FullWaitingSign.RemoveWaitingSign(this);

			}
			catch (Exception ex)
			{
				await DisplayAlert("", ex.Message, NDIDResources.button_ok);
			}
		}

		/// <summary>
		/// Saves the selected entity and its reference number in shared static state before the
		/// statement check reads them.
		/// </summary>
		void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs eventArgs)
        {
            ListView view = sender as ListView;
            Request request = eventArgs.SelectedItem as Request;
            if (request != null)
            {
                DStatementUtils.IDPEntity = request.Entity;
                BrasaRex.SAL.PrinoMex.Current.ReferenceID = DStatementUtils.IDPEntity.reference_number;
                Device.BeginInvokeOnMainThread(() =>
                {
                    IDPUtils.IsFromMenu = true;
                    DStatementUtils.CheckPDPAStatement(DStatementUtils.IDPEntity.reference_number);
                });
            }
            // Clearing the selection fires this handler again with null, which the null check
            // skips, and lets the same row be tapped again.
            view.SelectedItem = null;
        }

        /// <summary>
        /// Row model that keeps the entity and its display strings, each built once from a resource
        /// prefix followed by the entity value.
        /// </summary>
        public class Request
        {
            public Request(IDPEntity idp)
            {
                Entity = idp;
                DisplayTitle = NDIDResources.idp_list_from + idp.BankName;
                DisplayObjective = NDIDResources.dstatement_list_objective + " " + idp.Objective;
                DisplayRequestData = NDIDResources.dstatement_list_request_data + " " + idp.RequestData;
                DisplayRequestDate = NDIDResources.dstatement_list_request_date + " " + idp.RequestDate.ToDateTimeStringFormat(true, false, 0);
            }

            public IDPEntity Entity { get; set; }
            public string DisplayTitle { get; set; }
            public string DisplayObjective { get; set; }
            public string DisplayRequestData { get; set; }
            public string DisplayRequestDate { get; set; }
            public bool IsDisclosureVisible { get; set; }

        }


    }
}

/*
 * Shows a selectable list of conditions built from the strings passed in, then opens a preview
 * page for the chosen entry. Each string is split on '|' into a display name and a value, and its
 * array position is stored as PeriodIndex so that a selection maps straight back into MenuList.
 * The Next button is enabled through IsEnable_Button_Next once an item with a non-negative index
 * is selected. The page is its own binding context, and it listens for "getcash-completed" until
 * that message arrives or the page is closed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.DTO;
using BrasaRex.Extention;
using BrasaRex.Models;
using BrasaRex.ViewModels;
using BrasaRex.Views.CreditCard.GetCash;
using BrasaRex.Views.CreditCardInstallment;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.CreditCard.GetCash
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectConditionPage : ContentPage
    {
        /// <summary>
        /// Passed unchanged to PreviewDetailPage when the user continues.
        /// </summary>
        TransactionEntity Trans;
		private ImageSource _fromAccountImageSource;
        private ImageSource _toAccountImageSource;
		public ObservableCollection<ConditionEnttiy> MenuList { get; set; }

        private bool _isEnableButtonNext;
        /// <summary>
        /// Raises the change notification so that the bound Next button updates. This page only
        /// ever sets it to true.
        /// </summary>
        public bool IsEnable_Button_Next
        {
            get { return _isEnableButtonNext; }
            set
            {
                _isEnableButtonNext = value;
                OnPropertyChanged("IsEnable_Button_Next");
            }
        }
        /// <summary>
        /// Pops this page first and then removes the message subscription, so the handler cannot
        /// later try to remove a page that is already closed.
        /// </summary>
        private async Task<Page> LogOutAndClose()
        {
            var popped = await Navigation.PopAsync();
            MessagingCenter.Unsubscribe<Object>(this, "getcash-completed");
            return popped;
        }

        public SelectConditionPage(string[] items, TransactionEntity data, ImageSource fromAccountImageSource, ImageSource toAccountImageSource)
        {
            Trans = data;
            _fromAccountImageSource = fromAccountImageSource;
            _toAccountImageSource = toAccountImageSource;
            // Fills MenuList before the XAML is loaded and before BindingContext is set, so the
            // list is ready when the bindings first resolve.
            BeforeInitialForm(items);
            InitializeComponent();
            AfterInitialForm();
        }
         
        private void AfterInitialForm()
        {
            try
            {
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
                // Any "getcash-completed" message drops this page from the stack, so going back
                // from later screens skips it. The subscription is removed once the message is handled
                // or the page is closed.
                MessagingCenter.Subscribe<Object>(this, "getcash-completed", (obj) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        MessagingCenter.Unsubscribe<Object>(this, "getcash-completed");
                        if (Navigation.NavigationStack.Contains(this))
                        {
                            Navigation.RemovePage(this);
                        }
                    });
                });
            }
            catch (Exception ex)
            {

            }
        }

		public string[] listHistoryDate;

		private void BeforeInitialForm(string[] items)
		{
			try
			{
				listHistoryDate = items;

				if (MenuList == null)
				{
					MenuList = new ObservableCollection<ConditionEnttiy>();
				}
				MenuList.Clear();
				if (listHistoryDate != null && listHistoryDate.Length > 0)
				{
					// The loop index becomes PeriodIndex, so each entry's PeriodIndex equals its
					// position in MenuList.
					for (int i = 0; i < listHistoryDate.Length; i++)
					{
						string _date = "";
						string original = "";
						// For "A|B" the name is "A" and the value is "B". For "A" the name is "A"
						// and the value stays empty. Extra parts after the second '|' are ignored.
						if (listHistoryDate[i].GetValueOrDefault("").Split('|').Length > 0)
						{
							_date = listHistoryDate[i].GetValueOrDefault("").Split('|')[0];
						}
						if (listHistoryDate[i].GetValueOrDefault("").Split('|').Length > 1)
						{
							original = listHistoryDate[i].GetValueOrDefault("").Split('|')[1];
						}
						MenuList.Add(new ConditionEnttiy() { PeriodName = _date, PeriodIndex = i, PeriodValue = original });
					}
				}
				// MenuList is not an observable field of a view model, so the replaced collection
				// is announced by hand.
				OnPropertyChanged("MenuList");
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// -1 means no item has been selected yet. Otherwise it holds an index into MenuList.
		/// </summary>
		private int indexHistorySelected = -1;

		protected void HistoryPeriodSelection_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				if (e.SelectedItem != null)
				{
					if (e.SelectedItem is PeriodList)
					{
						indexHistorySelected = (e.SelectedItem as PeriodList).PeriodIndex;
					}
					else if (e.SelectedItem is ConditionEnttiy)
					{
						indexHistorySelected = (e.SelectedItem as ConditionEnttiy).PeriodIndex;
					}
					else
					{
						indexHistorySelected = (e.SelectedItem as PeriodList).PeriodIndex;
					}
					// An item with a negative index leaves the Next button unchanged.
					if (indexHistorySelected > -1)
					{
						IsEnable_Button_Next = true;
					}
				}
			}
			catch (Exception ex)
			{
			}
		}

		public async void CloseButton_Clicked(object sender, EventArgs e)
		{
			await LogOutAndClose();
		}

		async void SelectedPeriod_Clicked(object sender, EventArgs e)
		{
			try
			{
				ConditionEnttiy conditionEnttiy = null;
				// If nothing was selected, a null entry is handed to the callback.
				if (indexHistorySelected > -1)
				{
					// This relies on PeriodIndex matching the list position set in
					// BeforeInitialForm.
					conditionEnttiy = this.MenuList[indexHistorySelected];
				}
                PreviewDetailPage page = new PreviewDetailPage(Trans, new GetCashInstallment1DetailCallBack(conditionEnttiy, _fromAccountImageSource, _toAccountImageSource));

				await Navigation.PushAsync(page);
			}
			catch (Exception ex)
			{
			}
		}

		protected async void BackButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				await LogOutAndClose();
			}
			catch (Exception ex)
			{

			}
		}
        /// <summary>
        /// Adds nothing beyond the base behaviour.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
	}
}

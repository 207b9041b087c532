/*
 * Modal page for choosing an expiry date, either by tapping one of the preset rows or by picking a
 * date. Both paths store the choice in DateExpireSelected and update which row is highlighted.
 * Preset rows and picked dates both fall at 23:59:59 of their day. On submit, the date must be no
 * earlier than today and no later than 30 days ahead. A valid date is broadcast through
 * MessagingCenter under "rtp-request-select-expire", and the modal then closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.PopUp;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.RTP
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpireDateSelected : ContentPage
    {
        /// <summary>
        /// Bound list of rows. OnSelected and ClearSelected replace it with a new collection and
        /// raise a change notification rather than editing it in place.
        /// </summary>
        public ObservableCollection<SelectedExpireDateEntity> SelecetedList { get; set; }
        public SelectedExpireDateEntity selected { get; set; }
        public ColorLineEntry ColorDateExpire { get; set; }
        /// <summary>
        /// The date that submit validates and sends. It stays null until a row is tapped or a date
        /// is picked, and submit rejects null.
        /// </summary>
        public DateTime? DateExpireSelected { get; set; }
        public DateTime? DateExpire { get; set; }

        /// <summary>
        /// Chains with null, so the page shows only the five preset rows.
        /// </summary>
        public ExpireDateSelected() : this(null)
        {
        }

        private SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// A null or empty list gives an empty collection, which ListDefaultData then fills with
        /// presets. It runs before InitializeComponent so the first binding sees a filled list.
        /// </summary>
        public ExpireDateSelected(List<SelectedExpireDateEntity> list)
        {
            if (list != null && list.Count > 0)
            {
                SelecetedList = new ObservableCollection<SelectedExpireDateEntity>(list);
            }
            else
            {
                SelecetedList = new ObservableCollection<SelectedExpireDateEntity>();
            }
            ListDefaultData();
            InitializeComponent();
            BindingContext = this;
            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Closes the modal without sending any message. Any exception from the pop is swallowed.
        /// </summary>
        public async void CloseButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopModalAsync();
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Validation compares whole dates against today. Example: with today as D, maxDate is D+30
        /// at midnight. The D+30 preset at 23:59:59 truncates to D+30, which is not greater than
        /// maxDate, so it passes, while D+31 fails.
        /// </summary>
        public async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                DateTime dateNow = DateTime.Now.Date;
                DateTime maxDate = dateNow.AddDays(30);

                FullWaitingSign.ShowWaitingSign(this);

                bool isProcress = true;
                if (!DateExpireSelected.HasValue)
                {
                    isProcress = false;
                    await DisplayAlert("Error Message", BrasaRex.Resources.RTPResources.ErrorMessage_select_date, "OK");
                }

                if (isProcress)
                {
                    // Reached only when a value exists, so the default passed here never applies.
                    if (DateExpireSelected.GetValueOrDefault(DateTime.Now).Date < DateTime.Now.Date)
                    {
                        isProcress = false;
                        await DisplayAlert("Error Message", BrasaRex.Resources.RTPResources.ErrorMessage_select_date_today, "OK");
                    }
                }

                if (isProcress)
                {
                    if (DateExpireSelected.GetValueOrDefault(DateTime.Now).Date > maxDate)
                    {
                        isProcress = false;
                        await DisplayAlert("Error Message", BrasaRex.Resources.RTPResources.ErrorMessage_select_date_over, "OK");
                    }
                }

                // The waiting sign is removed before sending or closing, and also in the catch, so
                // it does not stay on screen.
                FullWaitingSign.RemoveWaitingSign(this);
                if (isProcress)
                {
                    // Sends the full value, including the 23:59:59 time, not just the date.
                    MessagingCenter.Send<object, DateTime>(this, "rtp-request-select-expire", DateExpireSelected.Value);
                    await Task.Delay(100);
                    await Navigation.PopModalAsync();
                }
            }
            catch (Exception)
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Handles a picked date by moving it to the last second of that day, matching the presets.
        /// It then clears the row highlights so no preset looks chosen alongside the picked date.
        /// </summary>
        private void DateDialog_DateExpireSelected(object sender, DateChangedEventArgs e)
        {
            if (xDateExpire.Date.HasValue)
            {
                if (xDateExpire.Date.HasValue)
                {
                    DateExpireSelected = xDateExpire.Date.Value.AddHours(23).AddMinutes(59).AddSeconds(59);
                }
                ClearSelected();
            }
        }

        /// <summary>
        /// Handles a row tap. It highlights every row whose LastValue equals the tapped row's value
        /// and resets the others to the normal style. The collection is rebuilt and announced so
        /// the view redraws the new styles.
        /// </summary>
        private void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var listView = (ListView)sender;
                if (e.SelectedItem != null)
                {
                    var list = new List<SelectedExpireDateEntity>();
                    var av = (SelectedExpireDateEntity)e.SelectedItem;
                    DateExpireSelected = av.LastValue;

                    foreach (var item in SelecetedList)
                    {
                        if (item.LastValue == av.LastValue)
                        {
                            item.IsShowIcon = true;
                            item.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
                        }
                        else
                        {
                            item.IsShowIcon = false;
                            item.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];
                        }
                        list.Add(item);
                    }

                    SelecetedList = new ObservableCollection<SelectedExpireDateEntity>(list);

                    OnPropertyChanged("SelecetedList");
                    // Clearing the selection lets the same row be tapped again. A call with a null
                    // item skips the highlight block.
                    listView.SelectedItem = null;

                }
                // After any selection, DateExpire is set to null and its change is announced.
                DateExpire = null;
                OnPropertyChanged("DateExpire");
                DateExpire = null;
                OnPropertyChanged("DateExpire");
            }
            catch (Exception)
            {
                // On failure, raises change notifications for these three properties so the view
                // re-reads whatever state was reached before the error.
                OnPropertyChanged("SelecetedList");
                OnPropertyChanged("DateExpire");
                OnPropertyChanged("ColorDateExpire");
            }
        }


        #region Function


        /// <summary>
        /// Fills the list only when it is empty, so rows passed to the constructor are kept as
        /// given. It adds five rows for today and for 3, 7, 15 and 30 days ahead, each ending at
        /// 23:59:59 and none highlighted.
        /// </summary>
        private void ListDefaultData()
        {
            if (SelecetedList == null || SelecetedList.Count < 1)
            {
                SelectedExpireDateEntity day1 = new SelectedExpireDateEntity();
                SelectedExpireDateEntity day3 = new SelectedExpireDateEntity();
                SelectedExpireDateEntity day7 = new SelectedExpireDateEntity();
                SelectedExpireDateEntity day15 = new SelectedExpireDateEntity();
                SelectedExpireDateEntity day30 = new SelectedExpireDateEntity();

                day1.LastSelect = BrasaRex.Resources.RTPResources.SelectedExpire_Default_1;
                // Today's row ends at 23:59:59. Its date equals today, so it passes the past-date
                // check in submit.
                day1.LastValue = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
                day1.IsShowIcon = false;
                day1.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];

                day3.LastSelect = BrasaRex.Resources.RTPResources.SelectedExpire_Default_2;
                day3.LastValue = DateTime.Now.Date.AddDays(3).AddHours(23).AddMinutes(59).AddSeconds(59);
                day3.IsShowIcon = false;
                day3.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];

                day7.LastSelect = BrasaRex.Resources.RTPResources.SelectedExpire_Default_3;
                day7.LastValue = DateTime.Now.Date.AddDays(7).AddHours(23).AddMinutes(59).AddSeconds(59);
                day7.IsShowIcon = false;
                day7.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];

                day15.LastSelect = BrasaRex.Resources.RTPResources.SelectedExpire_Default_4;
                day15.LastValue = DateTime.Now.Date.AddDays(15).AddHours(23).AddMinutes(59).AddSeconds(59);
                day15.IsShowIcon = false;
                day15.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];

                day30.LastSelect = BrasaRex.Resources.RTPResources.SelectedExpire_Default_5;
                // Its date is exactly the 30-day limit, so it passes the upper check in submit.
                day30.LastValue = DateTime.Now.Date.AddDays(30).AddHours(23).AddMinutes(59).AddSeconds(59);
                day30.IsShowIcon = false;
                day30.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];

                SelecetedList.Add(day1);
                SelecetedList.Add(day3);
                SelecetedList.Add(day7);
                SelecetedList.Add(day15);
                SelecetedList.Add(day30);

            }
        }

        /// <summary>
        /// Resets every non-null row to no icon and the normal label style. Null rows are dropped
        /// from the rebuilt collection.
        /// </summary>
        private void ClearSelected()
        {
            List<SelectedExpireDateEntity> list = new List<SelectedExpireDateEntity>();
            if (SelecetedList != null || SelecetedList.Count > 0)
            {
                foreach (var item in SelecetedList)
                {
                    if (item != null)
                    {
                        item.IsShowIcon = false;
                        item.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];
                        list.Add(item);
                    }
                }

                SelecetedList = new ObservableCollection<SelectedExpireDateEntity>(list);
                OnPropertyChanged("SelecetedList");
            }
        }
        #endregion
    }
}

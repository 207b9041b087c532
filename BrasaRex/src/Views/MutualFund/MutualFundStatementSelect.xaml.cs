/*
 * Runs a modal page where the user picks a statement period, either a preset of the last 1, 3 or 6
 * months from a list or explicit start and end dates. BindData fills the preset rows, and the row
 * whose IsShowIcon flag is set counts as the chosen preset. OnSelected flags a tapped row and
 * fills the dates, while a manual date pick clears every flag. On submit the page checks the
 * choice and raises Submitted with a DateFilterModel. When a fund code was supplied it also sends
 * a MessagingCenter message, then pops itself.
 */
using BrasaRex.MIS;
using BrasaRex.MIS.Entity;
using BrasaRex.SAL;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.MutualFund
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MutualFundStatementSelect : ContentPage
    {
        /// <summary>
        /// Preset rows shown in the list. After a change it is swapped for a rebuilt collection,
        /// and a change notification is raised so the binding picks up the new rows.
        /// </summary>
        public ObservableCollection<SelecetedEntity> SelecetedList { get; set; }
        /// <summary>
        /// Scratch collection that OnSelected and ClearSelected fill before assigning it to
        /// SelecetedList.
        /// </summary>
        public ObservableCollection<SelecetedEntity> SelectTempList { get; set; }
        /// <summary>
        /// Raised on a valid submit with the chosen range. A handler must be attached before submit
        /// for anything to receive it.
        /// </summary>
        public event EventHandler<DateFilterEventArgs> Submitted;
        public SelecetedEntity selected { get; set; }

        /// <summary>
        /// Underline colours for the date entries: Yellow after a manual pick, Gray after a preset
        /// pick.
        /// </summary>
        public Custom.ColorLineEntry ColorDateStart { get; set; }
        public Custom.ColorLineEntry ColorDateEnd { get; set; }
        /// <summary>
        /// Auto-properties raise no change notification themselves, so each writer that needs the
        /// view refreshed calls OnPropertyChanged itself.
        /// </summary>
        public DateTime? DateStart { get; set; }
        public DateTime? DateEnd { get; set; }

        /// <summary>
        /// Set only by the three-argument constructor. When non-null, submit also broadcasts the
        /// fund details with the dates.
        /// </summary>
        public string FundCode { get; set; }
        public string FundName { get; set; }
        public string MFAccount { get; set; }

        readonly SyrorelConnection connection = PrinoMex.Current.Connection;
        /// <summary>
        /// BindData runs before InitializeComponent so the list already has rows when the XAML
        /// binds. The default range then runs from six months before today up to today.
        /// </summary>
        public MutualFundStatementSelect()
        {
            connection = PrinoMex.Current.Connection;

            NavigationPage.SetHasNavigationBar(this, false);
            SelecetedList = new ObservableCollection<SelecetedEntity>();

            BindData();
            InitializeComponent();
            BindingContext = this;

            DateStart = DateTime.Today.AddMonths(-6);
            DateEnd = DateTime.Today;

            // BindingContext was assigned before the dates were set, so these raises push the new
            // values to the bound controls.
            OnPropertyChanged(nameof(DateStart));
            OnPropertyChanged(nameof(DateEnd));
        }

        /// <summary>
        /// Used when the page opens for a specific fund. DateStart and DateEnd stay null here until
        /// the user picks a preset or dates.
        /// </summary>
        public MutualFundStatementSelect(string fundcode, string fundname, string mfaccount)
        {
            FundCode = fundcode;
            FundName = fundname;
            MFAccount = mfaccount;
            SelecetedList = new ObservableCollection<SelecetedEntity>();

            BindData();
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            BindingContext = this;
        }


        /// <summary>
        /// Any failure while popping is swallowed, so the page simply stays open.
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

        public async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                bool isProcress = true;
                bool isResultRange = false;
                bool isSelectDate = false;
                string LastMount = "";

                // LastMount ends up as the LastValue of the last flagged row, or stays empty when
                // no row is flagged.
                if (SelecetedList != null || SelecetedList.Count > 0)
                {
                    foreach (var item in SelecetedList)
                    {
                        if (item != null)
                        {
                            if (item.IsShowIcon)
                            {
                                LastMount = item.LastValue;
                                isResultRange = item.IsShowIcon;
                            }
                        }
                    }
                }
                // A chosen preset recomputes the range against today at submit time and overrides
                // earlier dates. For example, "3M" gives DateStart three months before today and
                // DateEnd today.
                if (!String.IsNullOrEmpty(LastMount))
                {
                    DateEnd = DateTime.Today;
                    switch (LastMount)
                    {
                        case "1M":
                            DateStart = Convert.ToDateTime(DateTime.Today.AddMonths(-1));
                            break;

                        case "3M":
                            DateStart = Convert.ToDateTime(DateTime.Today.AddMonths(-3));
                            break;

                        case "6M":
                            DateStart = Convert.ToDateTime(DateTime.Today.AddMonths(-6));
                            break;

                        default:
                            break;
                    }
                }

                // A range counts as selected only when both ends are non-null.
                if (DateStart != null)
                {
                    if (DateEnd != null)
                    {
                        isSelectDate = true;
                    }
                }


                // With neither a preset nor two dates, an alert is shown and the page stays open.
                if (!isResultRange && !isSelectDate)
                {
                    isProcress = false;
                    await DisplayAlert("Error Message", BrasaRex.Resources.MutualFundResources.ErrorMessage_select_date, "OK");
                }
                if (isProcress)
                {
                    // Equal start and end dates pass. Only a start after the end is rejected.
                    if (isSelectDate == true)
                    {
                        if (DateStart > DateEnd)
                        {
                            isProcress = false;
                            await DisplayAlert("Error Message", BrasaRex.Resources.MutualFundResources.ErrorMessage_Invalid_date, "OK");
                        }
                    }
                }
                if (isProcress)
                {
                    if (Submitted != null)
                    {
                        // Months mirrors the preset code. A value of 0 means the range comes from
                        // the explicit dates alone.
                        int Months;
                        switch (LastMount)
                        {
                            case "1M":
                                Months = 1;
                                break;
                            case "3M":
                                Months = 3;
                                break;
                            case "6M":
                                Months = 6;
                                break;
                            default:
                                Months = 0;
                                break;
                        }
                        DateFilterModel DateFilter = new DateFilterModel
                        {
                            Months = Months,
                            StartDate = DateStart,
                            EndDate = DateEnd,
                        };
                        // The same DateFilterModel carries both Months and the dates, so handlers
                        // can use either.
                        Submitted(this, new DateFilterEventArgs(DateFilter));
                    }
                    // Receivers of "payment-account-select" read the payload by position: code,
                    // name, account, start, end, then true. Keep this order.
                    if (FundCode != null)
                    {
                        Xamarin.Forms.MessagingCenter.Send<MutualFundStatementSelect, object[]>(this, "payment-account-select", new object[] { FundCode, FundName, MFAccount, DateStart, DateEnd, true });
                    }
                    // The page is popped once the checks pass, whether or not anything was
                    // notified.
                    await Navigation.PopModalAsync();

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each time the page appears, the date controls are told to show their default date.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            xDateStart.IsShowDefaultDate = true;
            xDateEnd.IsShowDefaultDate = true;
        }

        /// <summary>
        /// A manual pick marks its entry Yellow and unflags every preset. Submit then uses the
        /// picked dates instead of recomputing them from a preset.
        /// </summary>
        void DateDialog_DateStartSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            ColorDateStart = Custom.ColorLineEntry.Yellow;
            OnPropertyChanged(nameof(ColorDateStart));
            ClearSelected();
        }

        void DateDialog_DateEndSelected(System.Object sender, Xamarin.Forms.DateChangedEventArgs e)
        {
            ColorDateEnd = Custom.ColorLineEntry.Yellow;
            OnPropertyChanged(nameof(ColorDateEnd));
            ClearSelected();
        }

        /// <summary>
        /// Keeps the list's flags and the date range in step when a preset row is tapped.
        /// </summary>
        private void OnSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var list = (ListView)sender;

                // The dates are derived from whichever row is flagged at this moment, which is
                // before the tapped item's flag is set further down.
                string LastMount = "";
                if (SelecetedList != null || SelecetedList.Count > 0)
                {
                    foreach (var item in SelecetedList)
                    {
                        if (item != null)
                        {
                            if (item.IsShowIcon)
                            {
                                LastMount = item.LastValue;
                            }
                        }
                    }
                }
                // With no flagged row, DateEnd still becomes today and DateStart keeps its value.
                DateEnd = DateTime.Today;
                switch (LastMount)
                {
                    case "1M":
                        DateStart = DateTime.Today.AddMonths(-1);
                        break;

                    case "3M":
                        DateStart = DateTime.Today.AddMonths(-3);
                        break;

                    case "6M":
                        DateStart = DateTime.Today.AddMonths(-6);
                        break;
                }
                OnPropertyChanged(nameof(DateEnd));
                OnPropertyChanged(nameof(DateStart));


                // Gray drops the manual-pick highlight, since the dates now come from a preset.
                ColorDateEnd = Custom.ColorLineEntry.Gray;
                OnPropertyChanged(nameof(ColorDateEnd));
                ColorDateStart = Custom.ColorLineEntry.Gray;
                OnPropertyChanged(nameof(ColorDateStart));

                // SelectedItem is null when the list selection has been cleared, so only the date
                // refresh above takes effect.
                if (e.SelectedItem != null)
                {
                    SelectTempList = new ObservableCollection<SelecetedEntity>();
                    SelecetedEntity SelectItem = (SelecetedEntity)e.SelectedItem;
                    // Rows are matched by LastValue. The tapped row gets the icon and bold style,
                    // and every other row is reset, so at most one row is flagged afterwards.
                    foreach (var item in SelecetedList)
                    {
                        if (item.LastValue == SelectItem.LastValue)
                        {
                            item.IsShowIcon = true;
                            item.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
                        }
                        else
                        {
                            item.IsShowIcon = false;
                            item.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];
                        }
                        SelectTempList.Add(item);
                    }

                    SelecetedList = SelectTempList;
                    OnPropertyChanged(nameof(SelecetedList));

                    // Clearing the list's selection lets the same row be tapped again.
                    list.SelectedItem = null;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds the three presets only when the list is empty, so repeated calls do not add
        /// duplicates. The LastValue codes "1M", "3M" and "6M" must match the switch cases in
        /// btnSubmit_Clicked and OnSelected.
        /// </summary>
        private void BindData()
        {
            if (SelecetedList == null || SelecetedList.Count < 1)
            {
                SelecetedEntity entity = new SelecetedEntity();
                SelecetedEntity entity1 = new SelecetedEntity();
                SelecetedEntity entity2 = new SelecetedEntity();

                entity.LastSelect = BrasaRex.Resources.MutualFundResources.Select_Last1Month;
                entity.LastValue = "1M";
                entity.IsShowIcon = false;
                entity.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];

                entity1.LastSelect = BrasaRex.Resources.MutualFundResources.Select_Last3Month;
                entity1.LastValue = "3M";
                entity1.IsShowIcon = false;
                entity1.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];


                entity2.LastSelect = BrasaRex.Resources.MutualFundResources.Select_Last6Month;
                entity2.LastValue = "6M";
                entity2.IsShowIcon = false;
                entity2.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];


                SelecetedList.Add(entity);
                SelecetedList.Add(entity1);
                SelecetedList.Add(entity2);
            }
        }

        /// <summary>
        /// Unflags every row, restores the plain label style and republishes the list. Null entries
        /// are not copied into the rebuilt collection.
        /// </summary>
        private void ClearSelected()
        {
            SelectTempList = new ObservableCollection<SelecetedEntity>();
            if (SelecetedList != null || SelecetedList.Count > 0)
            {
                foreach (var item in SelecetedList)
                {
                    if (item != null)
                    {
                        item.IsShowIcon = false;
                        item.LblStyle = (Style)Application.Current.Resources["Style-Label-MainBody"];

                        SelectTempList.Add(item);
                    }
                }
                SelecetedList = SelectTempList;
                OnPropertyChanged(nameof(SelecetedList));
            }
        }
    }
}

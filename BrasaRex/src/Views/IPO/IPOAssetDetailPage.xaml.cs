/*
 * Shows the details of one IPO asset and lets the user open its fact sheet or prospectus, or start
 * a subscription. The constructor copies display values from the AssetInfoEntity into properties
 * that raise change notifications, then makes the page its own binding context. On first
 * appearance a background task builds a one-button quick action bar and hands the layout change to
 * the main thread. Tapping subscribe checks the current time of day against the asset's HHmmss
 * window, asks the connection whether the user is eligible, and then pushes the disclaimer page or
 * the unsuccess page, or shows an alert, depending on the reply.
 */
namespace BrasaRex.Views.IPO
{
    using BrasaRex.DTO;
    using BrasaRex.React;
    using BrasaRex.Resources;
    using BrasaRex.SAL;
    using BrasaRex.Utils;
    using BrasaRex.Views.Custom;
    using BrasaRex.Views.Debenture;
    using BrasaRex.Views.Event;
    using BrasaRex.Views.MutualFund;
    using BrasaRex.Views.Overview;
    using BrasaRex.Views.ProgressOfInterest.YieldPage;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

    public partial class IPOAssetDetailPage : ContentPage
    {
        /// <summary>
        /// Set to false once MappingData has run, so the quick action bar is built only on the
        /// first OnAppearing and not again when the user returns from a pushed page.
        /// </summary>
        private bool isFirstLoad = true;
        private const double totalMargin = 0.0;
        public double LeftColumnWidth { get { return leftColumnWidth; } }

        /// <summary>
        /// Source of every displayed value and of the set code, period times and URLs used by the
        /// tap handlers.
        /// </summary>
        readonly AssetInfoEntity assetInfo;

        #region properties
        string setCode;
        public string SetCode
        {
            get { return setCode; }
            set { SetProperty(ref setCode, value); }
        }
        string setCodeDescription;
        public string SetCodeDescription
        {
            get { return setCodeDescription; }
            set { SetProperty(ref setCodeDescription, value); }
        }
        string datePeriod;
        public string DatePeriod
        {
            get { return datePeriod; }
            set { SetProperty(ref datePeriod, value); }
        }
        string assetUnit;
        public string AssetUnit
        {
            get
            {
                return assetUnit;
            }
            set
            {
                SetProperty(ref assetUnit, value);
            }
        }
        string assetUnitSet;
        public string AssetUnitSet
        {
            get
            {
                return assetUnitSet;
            }
            set
            {
                SetProperty(ref assetUnitSet, value);
            }
        }
        string assetAmount;
        public string AssetAmount
        {
            get
            {
                return assetAmount;
            }
            set
            {
                SetProperty(ref assetAmount, value);
            }
        }
        string assetDetailIPO;
        public string AssetDetailIPO
        {
            get
            {
                return assetDetailIPO;
            }
            set
            {
                SetProperty(ref assetDetailIPO, value);
            }
        }
        #endregion

        /// <summary>
        /// Each property is assigned before BindingContext is set, so bindings read the finished
        /// values the moment the context is attached.
        /// </summary>
        public IPOAssetDetailPage(AssetInfoEntity assetInfo)
        {
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            this.assetInfo = assetInfo;
            SetCode = assetInfo.SetCode;
            SetCodeDescription = assetInfo.SetDesc;
            SetDate();
            AssetAmount = assetInfo.MinimumValue.ToString();
            AssetUnitSet = assetInfo.DoubleValue.ToString();
            // ParValue goes through decimal and the "N2" format with the English culture, so a par
            // value of 1000 is shown as "1,000.00" whatever the device language.
            AssetUnit = System.Convert.ToDecimal(assetInfo.ParValue).ToString("N2", DebentureHelper.EngCultureInfo);
            if (!assetInfo.AssetDetail.IsNullOrEmpty())
            {
                // The detail text arrives with "<br/>" tags, which are turned into platform line
                // breaks so that a plain label can show them.
                AssetDetailIPO = assetInfo.AssetDetail.Replace("<br/>", System.Environment.NewLine);
            }
            else
            {
                AssetDetailIPO = "";
            }
            BindingContext = this;
        }

        void btnBack_Clicked(System.Object sender, System.EventArgs e)
        {
            this.PopPage();
        }

        protected override void OnAppearing()
        {
            // The work runs on a thread-pool thread. MappingData therefore sends its layout
            // changes through Device.BeginInvokeOnMainThread.
            Task.Run(() =>
            {
                if (isFirstLoad)
                {
                    MappingData();
                    isFirstLoad = false;
                }
            });
        }

        void MappingData()
        {
            // The two 16 values and the two trailing strings are passed to QuickActionButton as
            // they stand; the subscribe tap is wired up through a TapGestureRecognizer below.
            var subscribeButton = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickSubscribeDetail.png"),
                                                        DebentureResources.subscribe,
                                                        16, 16, "btnSubscribe_ipo", "");

            var subscribeButtonTab = new TapGestureRecognizer();
            subscribeButtonTab.Tapped += SubscribeButton_Clicked;
            subscribeButton.GestureRecognizers.Add(subscribeButtonTab);

            var quickActionButtons = new List<QuickActionButton>()
            {
                subscribeButton
            };
            Device.BeginInvokeOnMainThread(() =>
            {
                // Clearing first keeps the layout from holding more than one bar. The rectangle
                // (0, 0, 1, 1) with SizeProportional places the bar at the origin and sizes it to
                // the layout's full width and height.
                QuickActionBarLayout.Children.Clear();
                QuickActionBarLayout.Children.Add(new QuickActionBar(quickActionButtons), new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            });
        }

        void SubscribeButton_Clicked(System.Object sender, System.EventArgs e)
        {
            AnimateButtonTap(sender);
            try
            {
                DebentureHelper.SafeMutipleClickAction(async () =>
                {
                    FullWaitingSign.ShowWaitingSign(this);
                    try
                    {

                    // The reservation window is checked on the device clock before any network
                    // call. Outside the window the user gets only the out-of-time alert.
                    bool isAllowToOpenPage = IsBetweenPeriodTime(assetInfo.PeriodTimeFrom, assetInfo.PeriodTimeTo);
                    if (isAllowToOpenPage)
                    {
                        //call Api
                        var res = await PrinoMex.Current.Connection.DebentureCheckEligible(assetInfo.SetCode);
                        // An empty ResultID with a true Result means the user is eligible. "E"
                        // with a true Result carries the business-rule conflict that
                        // DebentureUnsuccessPage shows. Any other reply, including null, falls
                        // through to an alert with the reply's error message.
                        if (res != null && res.Result && res.ResultID == "")
                        {
                            await Navigation.PushAsync(new IPODiscliamerWarningPage(assetInfo));
                        } 
                        else if (res != null && res.Result && res.ResultID == "E")
                        {
                            //Business Rules confilict
                            await Navigation.PushAsync(new DebentureUnsuccessPage(assetInfo, res , AssetType.IPO));
                        }
                        else // other error
                        {
                            await DisplayAlert("", res?.ErrorMessage, StringResources.error_button_ok);
                        }
                    }
                    else
                    {
                        // The error text gets both period times in hh:mm form, for example
                        // "093000" and "163000" become "09:30" and "16:30".
                        string periodTimeText = string.Format(DebentureResources.error_out_of_reserve_time, FormatDebenturePeriodTime(assetInfo.PeriodTimeFrom), FormatDebenturePeriodTime(assetInfo.PeriodTimeTo));
                        await DisplayAlert("", periodTimeText, StringResources.error_button_ok);
                    }
                    }
                    catch (Exception ex)
                    {
                        FullWaitingSign.RemoveWaitingSign(this);
                        await Services.ErrorUtils.ShowErrorDialog(this, ex);
                    }
                    // The outer catch covers only exceptions thrown while scheduling the action;
                    // those raised after its first await are caught above, so the sign is always
                    // removed here.
                    FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception)
            {
                // Removes the waiting sign if SafeMutipleClickAction itself throws.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Compares only times of day, with no dates, so a window whose start is later than its end
        /// is read as one that crosses midnight.
        /// </summary>
        bool IsBetweenPeriodTime(string startTimeString, string endTimeString)
        {
            var startTime = GetTimeSpanFromString(startTimeString);
            var endTime = GetTimeSpanFromString(endTimeString);
            var dateTimeNow = DateTime.Now;

            //special case: now is exactly at the start or end time
            if (startTime != null && endTime != null &&
               (startTime == dateTimeNow.TimeOfDay || endTime == dateTimeNow.TimeOfDay)
            )
            {
                return true;
            }

            //normal case need check start < end
            if (startTime <= endTime)
            {
                //check from start to end time should allow
                return dateTimeNow.TimeOfDay >= startTime ? dateTimeNow.TimeOfDay <= endTime ? true : false : false;
            }
            else
            {
                //range crosses midnight
                return dateTimeNow.TimeOfDay >= endTime ? dateTimeNow.TimeOfDay <= startTime ? false : true : true;
            }
        }

        TimeSpan? GetTimeSpanFromString(string timeSpanString)
        {
            // Needs exactly six digits in 24-hour form, for example "093000" gives 09:30:00. Any
            // other input returns null instead of throwing.
            if (!DateTime.TryParseExact(timeSpanString, "HHmmss", DebentureHelper.EngCultureInfo , System.Globalization.DateTimeStyles.None, out DateTime date))
            {
                return null;
            }
            return date.TimeOfDay;
        }

        string FormatDebenturePeriodTime(string periodTime)
        {
            TimeSpan? time = GetTimeSpanFromString(periodTime);
            if (!time.HasValue)
            {
                return "";
            }

            // Drops the seconds and uses the English culture, so the separator is always a colon.
            return time.Value.ToString(@"hh\:mm", DebentureHelper.EngCultureInfo);
        }

        async void Factsheet_Tapped(System.Object sender, System.EventArgs e)
        {
            AnimateButtonTap(sender);
            try
            {
                // A blank URL, whether null, empty or whitespace, stops here with an alert and
                // never opens the viewer.
                if (string.IsNullOrWhiteSpace(assetInfo.UrlFactsheet))
                {
                    await DisplayAlert("", "Fact Sheet not avaliable", StringResources.error_button_ok);
                    return;
                }
                var page = new MutualFundFactSheet()
                {
                    Url = assetInfo.UrlFactsheet
                };
                // Only the modal push goes through SafeMutipleClickAction. The page is built
                // before that call.
                DebentureHelper.SafeMutipleClickAction(async () =>
                {
                    await Navigation.PushModalAsync(page);
                });
            }
            catch (Exception)
            {

            }
        }

        async void Prospectus_Tapped(System.Object sender, System.EventArgs e)
        {
            AnimateButtonTap(sender);
            try
            {
                if (String.IsNullOrWhiteSpace(assetInfo.UrlInfo))
                {
                    await DisplayAlert("", "Prospectus not avaliable", StringResources.error_button_ok);
                    return;
                }
                // The prospectus opens in the same MutualFundFactSheet viewer as the fact sheet,
                // but with UrlInfo as its address.
                var page = new MutualFundFactSheet()
                {
                    Url = assetInfo.UrlInfo
                };
                DebentureHelper.SafeMutipleClickAction(async () =>
                {
                    await Navigation.PushModalAsync(page);
                });
            }
            catch (Exception)
            {

            }
        }

        #region private methods
        /// <summary>
        /// Stores the value and raises PropertyChanged every time, even if the value has not
        /// changed. CallerMemberName fills in the calling property's name, so a call from SetCode's
        /// setter raises "SetCode".
        /// </summary>
        void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            storage = value;
            OnPropertyChanged(propertyName);
        }

        void AnimateButtonTap(System.Object obj)
        {
            // Senders that are not Views are ignored, so the handlers can pass the event sender
            // straight through.
            var view = obj as View;
            if (view != null)
            {
                AnimateButtonTap(view);
            }
        }

        /// <summary>
        /// async void, so callers start the fade and carry on without waiting for it.
        /// </summary>
        async void AnimateButtonTap(View view)
        {
            if (view == null)
            {
                return;
            }

            // The view drops to 0.6 opacity at once and then fades back to full over 200 ms, which
            // gives visible feedback on the tap.
            view.Opacity = 0.6;
            await view.FadeTo(1, 200);
        }

        void SetDate()
        {
            string fromDateFormat = "";
            string toDateFormat = "";
            try
            {
                // Both dates are parsed from yyyyMMdd with the English culture. In Thai they are
                // formatted by ToDateStringFormatThaiOnly; in any other language they use "dd MMM
                // yyyy". A date that fails to parse becomes an empty string.
                if (PrinoMex.Current.Language == "th")
                {
                    fromDateFormat = DateTime.TryParseExact(assetInfo.PeriodDateFrom, "yyyyMMdd", DebentureHelper.EngCultureInfo, System.Globalization.DateTimeStyles.None, out DateTime fromThDate) ? fromThDate.ToDateStringFormatThaiOnly() : "";
                    toDateFormat = DateTime.TryParseExact(assetInfo.PeriodDateTo, "yyyyMMdd", DebentureHelper.EngCultureInfo, System.Globalization.DateTimeStyles.None, out DateTime toThDate) ? toThDate.ToDateStringFormatThaiOnly() : "";
                }
                else
                {
                    fromDateFormat = DateTime.TryParseExact(assetInfo.PeriodDateFrom, "yyyyMMdd", DebentureHelper.EngCultureInfo, System.Globalization.DateTimeStyles.None, out DateTime fromEnDate) ? fromEnDate.ToDateTimeStringCustomFormat("dd MMM yyyy") : "";
                    toDateFormat = DateTime.TryParseExact(assetInfo.PeriodDateTo, "yyyyMMdd", DebentureHelper.EngCultureInfo, System.Globalization.DateTimeStyles.None, out DateTime toEnDate) ? toEnDate.ToDateTimeStringCustomFormat("dd MMM yyyy") : "";
                }
                // If only one date parsed, only that date is shown. If both parsed, they are
                // joined as "from - to"; if neither parsed, the result is just " - ".
                if (fromDateFormat.IsNullOrEmpty() && !toDateFormat.IsNullOrEmpty())
                {
                    DatePeriod = toDateFormat;
                }
                else if (!fromDateFormat.IsNullOrEmpty() && toDateFormat.IsNullOrEmpty())
                {
                    DatePeriod = fromDateFormat;
                }
                else
                {
                    DatePeriod = fromDateFormat + " - " + toDateFormat;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}

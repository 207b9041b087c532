/*
 * Shows the details of one debenture asset, passed in as an AssetInfoEntity, and leads the user on
 * to subscribe, fact sheet or prospectus pages. The constructor copies and formats the asset's
 * fields into string properties, and the page is its own BindingContext so the XAML binds straight
 * to them. On the first appearance a background task builds the quick action bar. Its subscribe
 * button first checks the asset's daily reservation window, then asks the server connection
 * whether the user is eligible before choosing the next page. Six-digit hour-minute-second strings
 * are parsed by one helper, which serves both the window check and the message shown outside the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BrasaRex.Helpers;
using BrasaRex.DTO;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.Views.MutualFund;
using BrasaRex.Views.Overview;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Debenture
{
	public partial class DebentureAssetDetailPage : ContentPage
	{
		/// <summary>
		/// Read and cleared inside the background task in OnAppearing, so the quick action bar is
		/// built on the first appearance only and not again when the page comes back to the top of
		/// the stack.
		/// </summary>
		private bool isFirstLoad = true;

        public double LeftColumnWidth { get => leftColumnWidth; }

        /// <summary>
        /// Each backing field below is assigned through SetProperty, so setting the property also
        /// raises a change notification for the XAML bindings.
        /// </summary>
        private string setCode;
        public string SetCode { get { return setCode; } set { SetProperty(ref setCode, value); } }

        private string setCodeDescription;
        public string SetCodeDescription { get { return setCodeDescription; } set { SetProperty(ref setCodeDescription, value); } }

        private string couponRate;
        public string CouponRate { get { return couponRate; } set { SetProperty(ref couponRate, value); } }

        private string tenor;
        public string Tenor { get { return tenor; } set { SetProperty(ref tenor, value); } }

        private string interestPaymentPeriod;
        public string InterestPaymentPeriod { get { return interestPaymentPeriod; } set { SetProperty(ref interestPaymentPeriod, value); } }

        private string issueDate;
        public string IssueDate { get { return issueDate; } set { SetProperty(ref issueDate, value); } }

        private string maturityDate;
        public string MaturityDate { get { return maturityDate; } set { SetProperty(ref maturityDate, value); } }

        private string riskLevel;
        public string RiskLevel { get { return riskLevel; } set { SetProperty(ref riskLevel, value); } }

        private string interestPaymentDate;
        public string InterestPaymentDate { get { return interestPaymentDate; } set { SetProperty(ref interestPaymentDate, value); } }

        private string minimumAmount;
        public string MinimumAmount { get { return minimumAmount; } set { SetProperty(ref minimumAmount, value); } }

        private string multipledAmount;
        public string MultipledAmount { get { return multipledAmount; } set { SetProperty(ref multipledAmount, value); } }

        /// <summary>
        /// Kept for the tap handlers, which read the period times, set code and document URLs from
        /// it after construction.
        /// </summary>
        private readonly AssetInfoEntity assetInfo;

        private const double totalMargin = 0d;

		public DebentureAssetDetailPage (AssetInfoEntity assetInfo)
		{
            InitializeComponent ();

            // The built-in navigation bar is hidden, so going back relies on the page's own back
            // button wired to btnBack_Clicked.
            NavigationPage.SetHasNavigationBar(this, false);

            this.assetInfo = assetInfo;

            SetCode = assetInfo.SetCode;
            SetCodeDescription = assetInfo.SetDesc;
            CouponRate = assetInfo.IntRate;
            Tenor = assetInfo.TenorTotal;
            InterestPaymentPeriod = assetInfo.IntPayType;
            // Issue and maturity dates arrive as eight-digit year-month-day strings; a null or
            // malformed value shows "-" instead of throwing.
            IssueDate = DateTime.TryParseExact(assetInfo.IssueDate, "yyyyMMdd", DebentureHelper.EngCultureInfo, DateTimeStyles.None, out DateTime issueDateDateTime) ? issueDateDateTime.ToDateString_FullMonthFormat() : "-";
            MaturityDate = DateTime.TryParseExact(assetInfo.MatureDate, "yyyyMMdd", DebentureHelper.EngCultureInfo, DateTimeStyles.None, out DateTime matureDateDateTime) ? matureDateDateTime.ToDateString_FullMonthFormat() : "-";
            RiskLevel = assetInfo.RiskLevel;
            InterestPaymentDate = assetInfo.IntDesc;
            // N2 gives two decimal places with group separators from
            // DebentureHelper.EngCultureInfo, so 1000 becomes "1,000.00".
            MinimumAmount = assetInfo.MinimumValue.ToString("N2", DebentureHelper.EngCultureInfo);
            MultipledAmount = assetInfo.DoubleValue.ToString("N2", DebentureHelper.EngCultureInfo);

            // Set last, after every property already holds its value, so the first binding pass
            // reads complete data.
            BindingContext = this;
        }

        private void btnBack_Clicked(object sender, EventArgs e)
        {
            this.PopPage();
        }

        protected override void OnAppearing()
        {
            // The first-load check and MappingData run on a worker thread; MappingData sends only
            // its layout changes back to the main thread.
            Task.Run(() =>
            {
                if (isFirstLoad)
                {
                    MappingData();
                    isFirstLoad = false;
                }
            });
        }

        private void MappingData()
        {
            // The subscribe button's tap is handled by a TapGestureRecognizer rather than a click
            // event, so SubscribeButton_Clicked receives the button as its sender.
            QuickActionButton quickSubscribeQuestionnaire = new QuickActionButton(ImageSource.FromResource("BrasaRex.Images.MutualFund.quickSubscribeDetail.png"), DebentureResources.subscribe, 16, 16, "btnSubscribe_debenture");
            TapGestureRecognizer subscribeTapped = new TapGestureRecognizer();
            subscribeTapped.Tapped += SubscribeButton_Clicked;
            quickSubscribeQuestionnaire.GestureRecognizers.Add(subscribeTapped);

            var quickActionButtons = new List<QuickActionButton>
            {
                quickSubscribeQuestionnaire,
            };

            // Layout children may only be changed on the UI thread; Clear first so that a rebuild
            // replaces the bar instead of stacking a second one.
            Device.BeginInvokeOnMainThread(() =>
            {
                QuickActionBarLayout.Children.Clear();
                // With SizeProportional, a width and height of 1 make the bar fill the whole
                // AbsoluteLayout from its top-left corner.
                QuickActionBarLayout.Children.Add(new QuickActionBar(quickActionButtons),
                    new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
            });
        }

        private void SubscribeButton_Clicked(object sender, EventArgs e)
        {
            // The fade runs at once, before the subscribe checks and the possible navigation.
            AnimateButtonTap(sender);
            try
            {
                DebentureHelper.SafeMutipleClickAction(async () =>
                {
                    // Outside the window the alert shows both bounds as hh:mm, and no eligibility
                    // call is made.
                    if (!IsBetweenPeriodTime(assetInfo.PeriodTimeFrom, assetInfo.PeriodTimeTo))
                    {
                        var outOfReservationMessage = string.Format(DebentureResources.error_out_of_reserve_time, FormatDebenturePeriodTime(assetInfo.PeriodTimeFrom), FormatDebenturePeriodTime(assetInfo.PeriodTimeTo));
                        await DisplayAlert("", outOfReservationMessage, StringResources.error_button_ok);
                    }
                    else
                    {
                        var checkEligible = await PrinoMex.Current.Connection.DebentureCheckEligible(assetInfo.SetCode);
                        // Only a successful response decides the page: an empty ResultID goes to
                        // the fact sheet warning, "E" goes to the unsuccessful page, and anything
                        // else, including a null response, falls to the alert.
                        if (checkEligible != null && checkEligible.Result && checkEligible.ResultID == "")
                        {
                            await Navigation.PushAsync(new DebentureFactsheetWarningPage(assetInfo));
                        }
                        else if (checkEligible != null && checkEligible.Result && checkEligible.ResultID == "E")
                        {
                            await Navigation.PushAsync(new DebentureUnsuccessPage(assetInfo, checkEligible, AssetType.Debenture));
                        }
                        else
                        {
                            // With a null response the message is null, so the alert shows only
                            // its button.
                            await DisplayAlert("", checkEligible?.ErrorMessage, StringResources.error_button_ok);
                        }
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Compares only the time of day, with both bounds inclusive. A window such as 090000 to
        /// 160000 allows 09:00 through 16:00, while 220000 to 060000 wraps past midnight. If either
        /// bound fails to parse, the lifted comparisons below are false and the method ends up
        /// returning true.
        /// </summary>
        private bool IsBetweenPeriodTime(string startTimeString, string endTimeString)
        {
            var startTime = GetTimeSpanFromString(startTimeString);
            var endTime = GetTimeSpanFromString(endTimeString);
            var nowTime = DateTime.Now;

            // An exact hit on either bound is accepted before the range logic runs.
            if ((startTime.HasValue && endTime.HasValue)
                && (nowTime.TimeOfDay == startTime || nowTime.TimeOfDay == endTime))
                return true;

            // Normal window: 12:00 with bounds 09:00 and 16:00 is inside. When start is later than
            // end, a time at or after the end counts only if it is also after the start, so with
            // bounds 22:00 and 06:00, 23:00 is inside and 12:00 is outside.
            if (startTime <= endTime)
                return nowTime.TimeOfDay >= startTime
                       && nowTime.TimeOfDay <= endTime;
            else if (nowTime.TimeOfDay >= endTime)
                return !(nowTime.TimeOfDay <= startTime);

            // Reached for wrapping windows when the time is before the end, such as 03:00 with
            // bounds 22:00 and 06:00, and for any unparseable bound.
            return true;
        }

        /// <summary>
        /// Expects exactly six digits, hours in 24-hour form, so "143000" gives 14:30:00; null,
        /// empty or other shapes give null.
        /// </summary>
        private TimeSpan? GetTimeSpanFromString(string timeSpanString)
        {
            if (!DateTime.TryParseExact(timeSpanString, "HHmmss", DebentureHelper.EngCultureInfo, DateTimeStyles.None, out var dateTime))
                return null;

            return dateTime.TimeOfDay;
        }

        private string FormatDebenturePeriodTime(string periodTime)
        {
            var timeSpan = GetTimeSpanFromString(periodTime);
            if (timeSpan == null)
                return "";

            // The colon must be escaped in a TimeSpan format; "143000" prints as "14:30" and an
            // unparseable value prints as "".
            return timeSpan.Value.ToString("hh\\:mm", DebentureHelper.EngCultureInfo);
        }

        private async void Factsheet_Tapped(object sender, EventArgs e)
        {
            AnimateButtonTap(sender);

            try
            {
                // A blank or whitespace URL shows an alert instead of opening an empty viewer
                // page.
                if (string.IsNullOrWhiteSpace(assetInfo.UrlFactsheet))
                {
                    await DisplayAlert("", "Fact Sheet not avaliable", StringResources.error_button_ok);
                }
                else
                {
                    var page = new MutualFundFactSheet() { Url = assetInfo.UrlFactsheet };

                    DebentureHelper.SafeMutipleClickAction(async () =>
                    {
                        await Navigation.PushModalAsync(page);
                    });
                }
            }
            catch (Exception)
            {
            }
        }
        private async void Prospectus_Tapped(object sender, EventArgs e)
        {
            AnimateButtonTap(sender);

            try
            {
                if (string.IsNullOrWhiteSpace(assetInfo.UrlInfo))
                {
                    await DisplayAlert("", "Prospectus not avaliable", StringResources.error_button_ok);
                }
                else
                {
                    var page = new MutualFundFactSheet() { Url = assetInfo.UrlInfo };

                    DebentureHelper.SafeMutipleClickAction(async () =>
                    {
                        await Navigation.PushModalAsync(page);
                    });
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Raises the notification on every assignment, even when the value is unchanged; the
        /// caller's property name is filled in automatically.
        /// </summary>
        private void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            storage = value;
            OnPropertyChanged(propertyName);
        }

        private void AnimateButtonTap(object obj)
        {
            if (obj is View view)
                AnimateButtonTap(view);
        }

        /// <summary>
        /// Dims the tapped view to 60% opacity and fades it back to full over 200 ms; the handlers
        /// do not await this.
        /// </summary>
        private async void AnimateButtonTap(View view)
        {
            if (view == null)
                return;

            view.Opacity = .6;

            await view.FadeTo(1, 200u);
        }

        /// <summary>
        /// Background taps in the XAML call this. This page shows no search frame (unlike the
        /// asset pages that have one), so a tap outside the quick action bar changes nothing.
        /// </summary>
        private void HideSearchFrame(object sender, EventArgs e)
        {
        }
    }
}

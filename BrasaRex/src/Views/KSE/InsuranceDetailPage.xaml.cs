/*
 * Shows one insurance subgroup's policies as a column of expandable detail rows under a title and
 * a total value. The constructor fills the bound header values from the subgroup and, on iOS,
 * hooks scrolling. OnAppearing builds the rows once: it copies the subgroup's policies into a
 * local list entity, adds one row and a thin divider per policy, pauses, then asks each row to
 * measure its expanded height. Later appearances only clear the hiding and waiting flags.
 */
using System;
using System.Collections.Generic;
using BrasaRex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using System.Threading.Tasks;
using BrasaRex.Helpers;
using Rg.Plugins.Popup.Animations;
using BrasaRex.Views.Custom;
using BrasaRex.Helpers.FON;
using Newtonsoft.Json;
using System.Net.Http;
using BrasaRex.APIServices;
using BrasaRex.Resources;
using BrasaRex.Helpers.KSE;
using KSE.DTO;

namespace BrasaRex.Views.KSE
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceDetailPage : ContentPage
    {

        #region Property

        private decimal? _netAssetValue;

        public static bool isksePage { get; set; }

        List<DynamicInsuranceDetailRowMain> _dynamicDetailRowList = new List<DynamicInsuranceDetailRowMain>();

        string _showText;

        /// <summary>
        /// Guards OnAppearing so rows are added to MainStackLayout only on the first appearance;
        /// without it, each return to the page would append another full set of rows.
        /// </summary>
        bool _isLoaded = false;

        public string PageTitle { get; set; }

        public decimal? NetAssetValue
        {
            get => _netAssetValue;

            set
            {
                _netAssetValue = value;
                OnPropertyChanged(nameof(NetAssetValue));
            }
        }
        public string ShowText
        {
            get
            {
                return _showText;
            }
            set
            {
                _showText = value;
                OnPropertyChanged(nameof(ShowText));
            }
        }

        /// <summary>
        /// Last nonzero scroll offset seen on iOS, used to put the view back when a scroll event
        /// reports zero.
        /// </summary>
        private double savedScrollPos { get; set; }

        double Y;

        bool _isHideData;
        public bool IsHideData
        {
            get => _isHideData;
            set
            {
                _isHideData = value;
                OnPropertyChanged(nameof(IsHideData));
            }
        }
        bool _isShowWaitingSign = true;
        public bool IsShowWaitingSign
        {
            get => _isShowWaitingSign;
            set
            {
                _isShowWaitingSign = value;
                OnPropertyChanged(nameof(IsShowWaitingSign));
            }
        }

        string _titleInsureId;
        public string TitleInsureId
        {
            get => _titleInsureId;
            set
            {
                _titleInsureId = value;
                OnPropertyChanged(nameof(TitleInsureId));
            }
        }

        string _netValueId;
        public string NetValueId
        {
            get => _netValueId;
            set
            {
                _netValueId = value;
                OnPropertyChanged(nameof(NetValueId));
            }
        }

        private InsuranceListEntity _insuranceList = new InsuranceListEntity();

        private InsuranceSubGroup _insSubGroup;

        #endregion

        public InsuranceDetailPage(string title, InsuranceSubGroup insSubGroup)
        {
            IsHideData = true;
            IsShowWaitingSign = true;
            NetAssetValue = insSubGroup.GetSumAvaiBal();
            ShowText = InsuranceResources.PortfolioPolicylist_total;
            _insSubGroup = insSubGroup;
            // Both label ids come from the first policy's category, so the subgroup must hold at
            // least one policy or this indexing throws; category "A" gives
            // "lbl_TopicKSEA_insurer".
            TitleInsureId = "lbl_TopicKSE"+ insSubGroup.InsuranceList[0].category +"_insurer";
            NetValueId = "lbl_SumInsureKSE" + insSubGroup.InsuranceList[0].category + "_insurer";
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            PageTitle = title;
            // PageTitle has no change notification, so it is set before the binding context is
            // assigned and is read when the bindings first resolve.
            BindingContext = this;
            if (Device.RuntimePlatform == Device.iOS)
            {
                scrollView.Scrolled += (sender, e) =>
                {
                    // A jump to offset 0 while more than 15 was saved is undone without animation,
                    // and the zero is not recorded; any nonzero offset replaces the saved one.
                    if (e.ScrollY == 0 && savedScrollPos > 15)
                    {
                        scrollView.ScrollToAsync(0, savedScrollPos, false);
                        return;
                    }

                    if (scrollView.ScrollY != 0)
                    {
                        savedScrollPos = scrollView.ScrollY;
                    }

                    return;
                };

            }

        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!_isLoaded)
            {
                CreateInsuranceList();
                CreateRowNew();
                // The 800 ms pause separates adding the rows from the GetExpandedHeightins calls,
                // so each row is measured only after it has been in the layout for that time.
                await Task.Delay(800);
                foreach (var dynamicRow in _dynamicDetailRowList)
                {
                    dynamicRow.GetExpandedHeightins();
                }

                _isLoaded = true;

            }

            // Cleared on every appearance, so the content shows and the waiting sign hides once
            // the first build finishes, and at once on later visits.
            IsHideData = false;
            IsShowWaitingSign = false;
        }

        void CreateInsuranceList()
        {
            foreach (var item in _insSubGroup.InsuranceList)
            {
                // Every row receives this same list entity as its InsuranceList, so all rows share
                // one collection.
                _insuranceList.InsuranceList.Add(item);
            }
        }

        private void CreateRowNew()
        {
            foreach (var item in _insuranceList.InsuranceList)
            {
                var detailRow = new DynamicInsuranceDetailRowMain()
                {
                    IsExpand = true,
                    Insurance = item,
                    InsuranceList = _insuranceList
                };

                // Divider after each row: a 1-unit-high white line at 10% opacity, indented 20 on
                // the left and 18 from the top.
                var line = new BoxView
                {
                    BackgroundColor = Color.White,
                    Opacity = 0.1,
                    Margin = new Thickness(20, 18, 0, 0),
                    HeightRequest = 1
                };

                MainStackLayout.Children.Add(detailRow);
                MainStackLayout.Children.Add(line);
                _dynamicDetailRowList.Add(detailRow);
            }
        }

        private void DetailRow_ItemTapped(object sender, EventArgs e)
        {
            // Y is the scroll view's position inside its parent, not its scroll offset, and that
            // value is used as the new vertical offset, without animation.
            var item = (AssetDetailRow)sender;
            Y = scrollView.Y;
            scrollView.ScrollToAsync(0, Y, false);
        }
    }
}

/*
 * Shows a set of labelled result rows on screen and in a separate receipt layout, then saves that
 * receipt layout to the photo album when the page appears. The constructor fills both layouts
 * through AddDataRow, which uses GetResultView for the on-screen rows. OnAppearing tries
 * SaveReceipt up to three times. The saving and saved flags are shared between these attempts and
 * decide when the Done button is enabled. The hardware back button is blocked, so Done is the only
 * way off the page.
 */
using BrasaRex.DTO;
using BrasaRex.DTO.Statement.FSS;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Services;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.Statement.FSS.BindingModel;
using SkiaSharp.Views.Forms;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.Statement.FSS
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FSSResultPage : ContentPage
    {
        /// <summary>
        /// Holds the formatted values for the rows and serves as the page's BindingContext.
        /// </summary>
        FSSResultBindingModel bindingModel;
        /// <summary>
        /// Set while a save is running, so an overlapping SaveReceipt call does nothing and returns
        /// the current result.
        /// </summary>
        bool saving = false;
        /// <summary>
        /// Becomes true once a save succeeds; the retry steps in OnAppearing and the Done button's
        /// state read it.
        /// </summary>
        bool saved = false;
        const double leftMargin = 52d;
        const double rightMaring = 32d;
        // Width of the caption column: 40% of the screen width left after the side margins (as in
        // ManageAccountResult). Declared here for this build; the code used it without a
        // declaration.
        private static readonly double leftColumnWidth = ((DeviceInfo.Current.ScreenWidth - leftMargin - rightMaring) * 0.4);
        /// <summary>
        /// Instance accessor for the static width shared by every row grid.
        /// </summary>
        public double LeftColumnWidth { get { return leftColumnWidth; } }

        public FSSResultPage(FSSResultEntity fssResult, AccountEntity feeAccount)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            bindingModel = new FSSResultBindingModel(fssResult, feeAccount, leftColumnWidth);

            CoverImageUtils.SetCoverImage(headerBackgroundImage, serverBackgroundImage);

            // From and To rows go only into the receipt (addScreen is false); the receipt shows
            // the masked account number as their detail.
            AddDataRow(bindingModel.From, bindingModel.AccFeeName, new string[] { bindingModel.AccFeeNo }, new string[] { bindingModel.AccFeeNoWithMask }, null, false);
            AddDataRow(bindingModel.To, bindingModel.FSSName, null, null, null, false);
            // These rows use the defaults, so each appears both on screen and on the receipt.
            AddDataRow(FSSResources.number_of_copies_required, bindingModel.Copies);
            AddDataRow(FSSResources.fee, bindingModel.FeeDisplay);
            AddDataRow(TransferResources.confirm_label_refno, bindingModel.Refno);

            BindingContext = bindingModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Device.BeginInvokeOnMainThread(async () =>
            {
                AbsoluteLayout.SetLayoutFlags(ReceiptView, AbsoluteLayoutFlags.WidthProportional);
                // The receipt is made at least as tall as the screen; for example, content 900
                // high on an 800-high screen gives 900, and content 500 high gives 800.
                AbsoluteLayout.SetLayoutBounds(ReceiptView, new Rectangle(0, 0, 1, Math.Max(ReceiptMainContent.Height, DeviceInfo.Current.ScreenHeight)));

                // On a first appearance Done stays disabled until a save succeeds; if the page
                // appears again after saving, it is enabled at once.
                DoneButton.IsEnabled = saved;

                //save receipt
                if (!saved)
                {
                    await SaveReceipt();
                    if (!saved)
                    {
                        // Each retry waits longer (1 s, then 2 s).
                        await Task.Delay(1000);
                        await SaveReceipt();
                        if (!saved)
                        {
                            await Task.Delay(2000);
                            await SaveReceipt();
                            // After the third attempt Done is enabled even if saving failed, so
                            // the user can still leave.
                            DoneButton.IsEnabled = true;
                        }
                    }
                }
            });
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press.
            return true;
        }

        private async Task<bool> SaveReceipt()
        {
            if (!saving)
            {
                saving = true;
                try
                {
                    // Any non-null result from the capture service counts as a successful save.
                    if (await DependencyService.Get<ICaptureService>().SaveToPhotoAlbum(ReceiptView, "Dalviro") != null)
                    {
                        saved = true;
                        DoneButton.IsEnabled = true;
                        TopNotificationView.ShowTopNotification(this, TransferResources.result_message_saved_receipt, null, null).AutoHide(5000);
                    }
                }
                catch (Exception)
                {

                }
                // Exceptions are swallowed above, so a failed attempt leaves saved false and still
                // clears the flag for the next retry.
                saving = false;
            }

            return saved;
        }

        public void DoneButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
            // Pops this page first, then goes to the overview.
            NavigationUtils.GoToOverviewPage();
        }

        public void AddDataRow(string txtHeaderData, string txtData, string[] detail = null, string[] detailMask = null, Color? detailTextColor = null, bool addScreen = true, bool addReceipt = true)
        {
            // With no mask given, the receipt shows the unmasked detail.
            if(detailMask == null && detail != null)
            {
                detailMask = detail;
            }

            //screen
            if (addScreen)
                MainContent.Children.Add(GetResultView(txtHeaderData, txtData, detail, detailTextColor));

            //receipt
            if (addReceipt)
                ReceiptMainContent.Children.Add(new SyrorelReceiptView(txtHeaderData, txtData, detailMask, null, null, false, false));
        }

        /// <summary>
        /// Builds a two-column grid: the caption sits in the fixed left column and the data and
        /// detail lines sit in the star column.
        /// </summary>
        public static Grid GetResultView(string txtHeaderData, string txtData, string[] detail = null, Color? detailTextColor = null, string detailStyleName = "Style-Label-RoboSubBodyMedium")
        {
            Grid ingresoResultGrid = new Grid { Margin = new Thickness(40, 10, 20, 0), ColumnSpacing = 0, RowSpacing = 0 };
            ingresoResultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = leftColumnWidth });
            ingresoResultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            ingresoResultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Counts the rows used in the right column; if txtData is empty, the first detail goes
            // to row 0, beside the caption.
            int currentRow = 0;

            // Header Text
            if (!txtHeaderData.IsNullOrEmpty())
            {
                Label lbheader = new Label
                {
                    Text = txtHeaderData,
                    TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 2, 10, 0),
                };
                lbheader.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBodyMedium");
                ingresoResultGrid.Children.Add(lbheader, 0, 0);
            }

            // Data Text
            if (!txtData.IsNullOrEmpty())
            {
                Label lbData = new Label
                {
                    Text = txtData,
                    VerticalOptions = LayoutOptions.Start,
                };
                lbData.SetDynamicResource(VisualElement.StyleProperty, detailStyleName);
                ingresoResultGrid.Children.Add(lbData, 1, 0);
                currentRow++;
            }

            // Each detail line adds a row; for example, data plus two details fills rows 0, 1 and
            // 2, which matches the three RowDefinitions.
            if (detail != null)
            {
                foreach (string detailString in detail)
                {
                    if (detailTextColor == null)
                    {
                        // The default colour is resolved on the first detail and reused for the
                        // rest.
                        detailTextColor = (Color)Application.Current.Resources["BrownishGrayColor"];
                    }

                    ingresoResultGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    Label detailLabel = new Label
                    {
                        Text = detailString,
                        TextColor = (Color)detailTextColor,
                    };
                    detailLabel.SetDynamicResource(VisualElement.StyleProperty, "Style-Label-SubBody");
                    ingresoResultGrid.Children.Add(detailLabel, 1, currentRow++);
                }
            }

            return ingresoResultGrid;
        }
    }
}

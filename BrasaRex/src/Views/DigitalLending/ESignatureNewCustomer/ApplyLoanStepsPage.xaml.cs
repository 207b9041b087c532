/*
 * Builds and shows a six-step guide to applying for a loan, and lets the user go back or continue
 * to the next stage. The XAML part supplies the controls, including GridLoanStep. The first time
 * the page appears, SetDisplay fills that grid: step icons joined by dashed connectors run down
 * the left column, and each step's title and hint sit beside its icon in the right column. Every
 * appearance is sent to IFinHelper's page-view tracking. The hardware back button is swallowed, so
 * only the on-screen back handler pops the page. The next handler shows a waiting overlay while
 * PDPAHelper chooses between the consent page and the terms page.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Services;
using BrasaRex.Services.Converter;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA;
using BrasaRex.Views.DigitalLending.IFin;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplyLoanStepsPage : ContentPage
    {
        /// <summary>
        /// Guards SetDisplay so it runs once per page instance. OnAppearing fires again whenever
        /// the page comes back into view, and a second run would append 12 more rows and 2 more
        /// columns to GridLoanStep and add every child a second time.
        /// </summary>
        private bool loaded;

        public ApplyLoanStepsPage()
        {
            try
            {
                // Creates the XAML-declared controls, GridLoanStep among them, which SetDisplay
                // relies on later. If it throws, the error is only logged and the constructor
                // still returns.
                InitializeComponent();
                // The bar is hidden, so leaving the page depends on BackButton_Clicked, because
                // OnBackButtonPressed also blocks the hardware button.
                NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        #region Constant

        /// <summary>
        /// Each property returns its own name through nameof, so BtnNext yields "BtnNext". Renaming
        /// a property therefore changes the string it exposes.
        /// </summary>
        public string PageApplyLoanStepsPage { get; } = nameof(PageApplyLoanStepsPage);
        public string BtnNavigationBack { get; } = nameof(BtnNavigationBack);
        public string ScrollPage { get; } = nameof(ScrollPage);
        public string LblTitlePage { get; } = nameof(LblTitlePage);
        public string BtnNext { get; } = nameof(BtnNext);

        #endregion Constant

        /// <summary>
        /// Builds the step list in code and places it in GridLoanStep. Any exception here, such as
        /// a missing resource key, propagates to OnAppearing's catch.
        /// </summary>
        private void SetDisplay()
        {
            //////// Dash Lines
            Image dashLine1 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
                AutomationId = $"ImgDashLine1"
            };

            // Each Image must be its own instance, because a view can have only one parent and
            // each connector occupies its own grid row.
            Image dashLine2 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
                AutomationId = $"ImgDashLine2"
            };

            Image dashLine3 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
                AutomationId = $"ImgDashLine3"
            };

            Image dashLine4 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
                AutomationId = $"ImgDashLine4"
            };

            Image dashLine5 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
                AutomationId = $"ImgDashLine5"
            };

            //////// Steps
            Image image1Step = new Image
            {
                WidthRequest = 56,
                HeightRequest = 56,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step1_scanid.png"),
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"ImgStep1"
            };

            Image image2Step = new Image
            {
                WidthRequest = 56,
                HeightRequest = 56,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step2_fillpersonalinfomation.png"),
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"ImgStep2"
            };

            Image image3Step = new Image
            {
                WidthRequest = 56,
                HeightRequest = 56,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step3_fillloaninfomation.png"),
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"ImgStep3"
            };

            Image image4Step = new Image
            {
                WidthRequest = 56,
                HeightRequest = 56,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step4_verify.png"),
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"ImgStep4"
            };

            // The space in this resource name is part of the embedded name and has to stay as
            // written for the lookup to find the file.
            Image image5Step = new Image
            {
                WidthRequest = 56,
                HeightRequest = 56,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step5_upload document.png"),
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"ImgStep5"
            };

            // The final icon is 32 rather than 56. Column 0 is Auto and sized by the 56-wide
            // icons, and Center alignment keeps this smaller icon and the dash lines on the same
            // vertical axis.
            Image image6Step = new Image
            {
                WidthRequest = 32,
                HeightRequest = 32,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step6_complete.png"),
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"ImgStep6"
            };

            //////// Labels
            Label label1 = new Label
            {
                Text = "1.แสดงข้อมูลบัตรประชาชน",
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
                AutomationId = $"LblStep1"
            };

            Label label2 = new Label
            {
                Text = "2.กรอกข้อมูลการสมัคร",
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
                AutomationId = $"LblStep2"
            };

            Label label3 = new Label
            {
                Text = "3.กรอกข้อมูลสินเชื่อ",
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
                AutomationId = $"LblStep3"
            };

            Label label4 = new Label
            {
                Text = "4.ยืนยันการสมัคร",
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
                AutomationId = $"LblStep4"
            };

            Label label5 = new Label
            {
                Text = "5.อัปโหลดเอกสาร",
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
                AutomationId = $"LblStep5"
            };

            Label label6 = new Label
            {
                Text = "6.ส่งใบสมัครสำเร็จ",
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
                AutomationId = $"LblStep6"
            };

            //////// Labels
            Label howtoLabel1 = new Label
            {
                Text = "สแกน และระบุข้อมูลบัตรประชาชน",
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"LblHowToStep1"
            };

            Label howtoLabel2 = new Label
            {
                Text = "ระบุข้อมูลส่วนตัว, ที่อยู่ และข้อมูลการทำงาน",
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"LblHowToStep2"
            };

            Label howtoLabel3 = new Label
            {
                Text = "ระบุบัญชีที่ใช้รับเงิน และช่องทางการชำระคืน",
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"LblHowToStep3"
            };

            Label howtoLabel4 = new Label
            {
                Text = "ยืนยันตัวตน และลงนามการสมัคร",
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"LblHowToStep4"
            };

            Label howtoLabel5 = new Label
            {
                Text = "ถ่ายภาพ หรืออัปโหลดไฟล์เอกสารแสดงรายได้",
                Style = (Style)Application.Current.Resources["Style-Label-Small"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                AutomationId = $"LblHowToStep5"
            };

            // Only step 3 carries this extra caption. Its -4 bottom margin tightens the gap before
            // the next connector row.
            Label captionLabel3 = new Label
            {
                Text = "*เปิดบัญชีออนไลน์สำหรับลูกค้าที่ไม่มีบัญชีของธนาคาร",
                Style = (Style)Application.Current.Resources["Style-Label-SubBodySmall"],
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, -4),
                AutomationId = $"LblCaptionStep3"
            };

            // FontSize is set directly as well as through Style, and a property set on the element
            // overrides the style's setter, so the remark renders at 12. The 30 top margin
            // separates it from the last step.
            Label remarkLabel = new Label
            {
                Text = "*สามารถกลับมาทำต่อได้ในภายหลัง",
                Style = (Style)Application.Current.Resources["Style-Label-SubBodySmall"],
                FontSize = 12.0,
                TextColor = (Color)Application.Current.Resources["WarmGrayColor"],
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 30, 0, 0),
                AutomationId = $"LblRemark"
            };

            //////// StackLayout
            StackLayout labelStackLayout1 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            labelStackLayout1.Children.Add(label1);
            labelStackLayout1.Children.Add(howtoLabel1);


            StackLayout labelStackLayout2 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            labelStackLayout2.Children.Add(label2);
            labelStackLayout2.Children.Add(howtoLabel2);


            StackLayout labelStackLayout3 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            labelStackLayout3.Children.Add(label3);
            labelStackLayout3.Children.Add(howtoLabel3);
            labelStackLayout3.Children.Add(captionLabel3);


            StackLayout labelStackLayout4 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            labelStackLayout4.Children.Add(label4);
            labelStackLayout4.Children.Add(howtoLabel4);


            StackLayout labelStackLayout5 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            labelStackLayout5.Children.Add(label5);
            labelStackLayout5.Children.Add(howtoLabel5);


            // The last step has only its title, with no hint label.
            StackLayout labelStackLayout6 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
            };

            labelStackLayout6.Children.Add(label6);

            //////// Settings Rows
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Together with the eleven Auto rows above (indices 0–10: even rows for icons, odd
            // rows for dash lines), this star row is index 11. It takes whatever height is left
            // and holds the remark.
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            //////// Settings Columns
            GridLoanStep.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // Column 0 shrinks to the widest icon (56). Column 1 takes the remaining width for the
            // text stacks.
            GridLoanStep.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            //////// AddGridLayout
            IFinHelper.AddChild(GridLoanStep, image1Step, 0, 0, 1, 1);
            // The numbers after the view are used here as row, column, row span and column span.
            // Step n's icon lands on row 2(n−1), so step 4 is on row 6, and connector n lands on
            // the odd row between two icons.
            IFinHelper.AddChild(GridLoanStep, dashLine1, 1, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, image2Step, 2, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, dashLine2, 3, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, image3Step, 4, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, dashLine3, 5, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, image4Step, 6, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, dashLine4, 7, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, image5Step, 8, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, dashLine5, 9, 0, 1, 1);
            IFinHelper.AddChild(GridLoanStep, image6Step, 10, 0, 1, 1);
            // Each text stack shares its icon's even row in column 1, so step 4's text is also on
            // row 6. A taller stack, such as step 3's with its caption, makes that Auto row
            // taller, and the centred icon stays in the middle of it.
            IFinHelper.AddChild(GridLoanStep, labelStackLayout1, 0, 1, 1, 1);
            IFinHelper.AddChild(GridLoanStep, labelStackLayout2, 2, 1, 1, 1);
            IFinHelper.AddChild(GridLoanStep, labelStackLayout3, 4, 1, 1, 1);
            IFinHelper.AddChild(GridLoanStep, labelStackLayout4, 6, 1, 1, 1);
            IFinHelper.AddChild(GridLoanStep, labelStackLayout5, 8, 1, 1, 1);
            IFinHelper.AddChild(GridLoanStep, labelStackLayout6, 10, 1, 1, 1);
            // The remark spans both columns, so CenterAndExpand centres it across the full grid
            // width rather than inside the text column.
            IFinHelper.AddChild(GridLoanStep, remarkLabel, 11, 0, 1, 2);
        }

        /// <summary>
        /// Calls the base first, records a page view on every appearance, and builds the grid only
        /// on the first one.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // The tracking call sits outside the loaded check, so returning to this page from
                // a later page is recorded again.
                IFinHelper.TagPostPageView(this);

                if (!loaded)
                {
                    SetDisplay();
                    // The flag is set only after SetDisplay finishes. If SetDisplay throws, loaded
                    // stays false and the next appearance calls it again.
                    loaded = true;
                }
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true tells Xamarin.Forms the press was handled, so the hardware back
            // button never dismisses this page.
            return true;
        }

        /// <summary>
        /// As an async void event handler, it catches its own exceptions, because an exception
        /// escaping an async void method cannot be caught by the caller.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // NavigationUtils handles popping this page from the navigation stack. The await
                // keeps any failure inside the try so it gets logged.
                await NavigationUtils.PopPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Tags the acceptance event, covers the page with a waiting sign, and awaits PDPAHelper,
        /// which decides whether the consent page or the terms page comes next.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // The event is tagged before navigation starts, so it is recorded even when the
                // navigation call later throws.
                IFinHelper.TagPostEvent("iFinStepAccept", "Y");
                // The overlay is shown before the await, so it stays up for the whole navigation
                // call.
                FullWaitingSign.ShowWaitingSign(this);

                await PDPAHelper.TryGoToPDPAConsentPageOrTermPage(this);
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
                // Unlike the back handler, this path also reports the error to the user, awaiting
                // the dialog call before the finally block runs.
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                // Runs whether navigation succeeded, threw, or the error dialog returned, so the
                // overlay is never left on screen after this handler ends.
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}

/*
 * Builds a screen that shows a six-step guide for a loan application and then sends the user
 * either back to loan calculation or onward into the PIN or consent flow. The constructor loads
 * the XAML, hides the navigation bar and binds the page to itself. On first appearance,
 * OnAppearing calls SetDisplay, which fills the XAML grid GridLoanStep with step icons, dashed
 * connectors, captions and a footer note. The loaded field keeps that grid from being filled
 * twice. The back handler picks its target from the page below this one in the navigation stack.
 * The next handler asks the server about the customer's login PIN for the current draft
 * transaction and routes the user by the answer.
 */
using System;
using BrasaRex.Resources;
using BrasaRex.SAL;
using BrasaRex.Views.Common;
using BrasaRex.Views.Custom;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.PDPA;
using BrasaRex.Views.DigitalLending.IFin;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.DTO;
using BrasaRex.Services;
using Device = Xamarin.Forms.Device;
using Image = Xamarin.Forms.Image;
using Label = Xamarin.Forms.Label;

namespace BrasaRex.Views.DigitalLending.ESignature
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ESignatureApplyLoanStepsPage : ContentPage
    {
        
        /// <summary>
        /// Set to true after SetDisplay first runs, so later OnAppearing calls leave the
        /// already-built grid alone.
        /// </summary>
        private bool loaded = false;

        /// <summary>
        /// Any exception during XAML loading is passed to Helper.DebugError and is not rethrown, so
        /// the page object is still created even if its layout failed.
        /// </summary>
        public ESignatureApplyLoanStepsPage()
        {
            try
            {
                InitializeComponent();
                // Hides the platform navigation bar, so the only ways back are the page's own
                // BackButton_Clicked handler and the hardware back button, which
                // OnBackButtonPressed consumes.
                NavigationPage.SetHasNavigationBar(this, false);
                BindingContext = this;
            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Fills GridLoanStep in code. Each of the six steps gets an icon in column 0 and a text
        /// stack in column 1 of the same row, with a dashed-line image in the row between
        /// consecutive icons. It adds children and row and column definitions without clearing the
        /// existing ones, so it must run only once per page instance, which OnAppearing ensures
        /// through loaded.
        /// </summary>
        private void SetDisplay()
        {
            // Dashed connector shown between step icons. The negative top and bottom margins of 4
            // pull it into the icons above and below, so the vertical line looks continuous. The
            // same settings repeat for stepArrow_4 through stepArrow_10.
            Image stepArrow_2 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
            };
            Image stepArrow_4 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
            };
            Image stepArrow_6 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
            };
            Image stepArrow_8 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
            };
            Image stepArrow_10 = new Image
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.verticaldashline3x.png"),
                Margin = new Thickness(0, -4, 0, -4),
            };
            // Icons for steps one to five are requested at 56 by 56. The final step's icon,
            // stepImage_6, is requested at 32 by 32.
            Image stepImage_1 = new Image
            {
                WidthRequest = 56, HeightRequest = 56, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step1_scanid.png"),
                Margin = new Thickness(0, 0, 0, 0),
            };
            Image stepImage_2 = new Image
            {
                WidthRequest = 56, HeightRequest = 56, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step2_fillpersonalinfomation.png"),
                Margin = new Thickness(0, 0, 0, 0),
            };
            Image stepImage_3 = new Image
            {
                WidthRequest = 56, HeightRequest = 56, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step3_fillloaninfomation.png"),
                Margin = new Thickness(0, 0, 0, 0),
            };
            Image stepImage_4 = new Image
            {
                WidthRequest = 56, HeightRequest = 56, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step4_verify.png"),
                Margin = new Thickness(0, 0, 0, 0),
            };
            Image stepImage_5 = new Image
            {
                WidthRequest = 56, HeightRequest = 56, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step5_upload document.png"),
                Margin = new Thickness(0, 0, 0, 0),
            };
            Image stepImage_6 = new Image
            {
                WidthRequest = 32, HeightRequest = 32, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center,
                Source = ImageSource.FromResource("BrasaRex.Images.DigitalLending.ESignature.step6_complete.png"),
                Margin = new Thickness(0, 0, 0, 0),
            };
            // Numbered step titles. They use the shared "Style-Label-MainBodyMedium" style from
            // application resources, and the cast to Style throws if that key is missing, which
            // OnAppearing then catches and logs. The negative top margin of 4 tucks each title
            // toward its row's top edge.
            Label stepLabel_1 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                Text = $"1.แสดงข้อมูลบัตรประชาชน",VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
            };
            Label stepLabel_2 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                Text = $"2.กรอกข้อมูลการสมัคร",VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
            };
            Label stepLabel_3 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                Text = $"3.กรอกข้อมูลสินเชื่อ",VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
            };
            Label stepLabel_4 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                Text = $"4.ยืนยันการสมัคร", VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
            };
            Label stepLabel_5 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                Text = $"5.อัปโหลดเอกสาร", VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
            };
            Label stepLabel_6 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-MainBodyMedium"],
                Text = $"6.ส่งใบสมัครสำเร็จ",VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, -4, 0, 0),
            };
            
            // One-line descriptions under the titles of steps one to five, in the smaller
            // "Style-Label-Small" style. Step six has no description.
            Label stepActionTextLabel_1 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-Small"], Text = $"สแกน และระบุข้อมูลบัตรประชาชน", VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
            };
            Label stepActionTextLabel_2 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-Small"], Text = $"ระบุข้อมูลส่วนตัว, ที่อยู่ และข้อมูลการทำงาน", VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
            };
            Label stepActionTextLabel_3 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-Small"], Text = $"ระบุบัญชีที่ใช้รับเงิน และช่องทางการชำระคืน", VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
            };
            Label stepActionTextLabel_4 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-Small"], Text = $"ยืนยันตัวตน และลงนามการสมัคร", VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
            };
            Label stepActionTextLabel_5 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-Small"], Text = $"ถ่ายภาพ หรืออัปโหลดไฟล์เอกสารแสดงรายได้",VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
            };

            // Extra footnote under step three, greyed out with the WarmGrayColor resource. The
            // negative bottom margin keeps it close to the next connector row.
            Label stepActionSubTextLabel_3 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBodySmall"], Text = "*เปิดบัญชีออนไลน์สำหรับลูกค้าที่ไม่มีบัญชีของธนาคาร", TextColor = (Color)Application.Current.Resources["WarmGrayColor"] , VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, -4),
            };
            // Closing note placed below all steps. It is centred horizontally rather than
            // start-aligned like the other texts, pushed down by a top margin of 30 and given a
            // fixed font size of 12 on top of its style.
            Label stepActionSubTextLabel_6 = new Label
            {
                Style = (Style)Application.Current.Resources["Style-Label-SubBodySmall"], Text = "*สามารถกลับมาทำต่อได้ในภายหลัง", TextColor = (Color)Application.Current.Resources["WarmGrayColor"], VerticalTextAlignment=TextAlignment.Center,VerticalOptions=LayoutOptions.Center,HorizontalOptions=LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 30, 0, 0),
                FontSize = 12,
            };

            // Each stackLayoutN stacks a step's title and description with zero spacing. The
            // 20-unit left margin separates the text from the icon column. Only stackLayout3
            // carries a third label, and stackLayout6 holds only the title.
            StackLayout stackLayout1 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    stepLabel_1,
                    stepActionTextLabel_1
                }
            };
            StackLayout stackLayout2 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    stepLabel_2,
                    stepActionTextLabel_2
                }
            };
            StackLayout stackLayout3 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    stepLabel_3,
                    stepActionTextLabel_3,
                    stepActionSubTextLabel_3
                }
            };
            StackLayout stackLayout4 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    stepLabel_4,
                    stepActionTextLabel_4
                }
            };
            StackLayout stackLayout5 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    stepLabel_5,
                    stepActionTextLabel_5
                }
            };
            StackLayout stackLayout6 = new StackLayout
            {
                Margin = new Thickness(20, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    stepLabel_6
                }
            };


            // Icons take even indices 0, 2, 4, 6, 8 and 10 in the first position, and connectors
            // take odd indices 1, 3, 5, 7 and 9, with 0 in the second position. These
            // first-position indices fall within the twelve rows defined below, and the
            // second-position values of 0 and 1 fit the two columns. For example, stepImage_3 at 4
            // sits two places after stepImage_2 at 2, with stepArrow_4 at 3 between them.
            GridLoanStep.AddChild(stepImage_1, 0, 0, 1, 1);
            GridLoanStep.AddChild(stepArrow_2, 1, 0, 1, 1);

            GridLoanStep.AddChild(stepImage_2, 2, 0, 1, 1);
            GridLoanStep.AddChild(stepArrow_4, 3, 0, 1, 1);

            GridLoanStep.AddChild(stepImage_3, 4, 0, 1, 1);
            GridLoanStep.AddChild(stepArrow_6, 5, 0, 1, 1);

            GridLoanStep.AddChild(stepImage_4, 6, 0, 1, 1);
            GridLoanStep.AddChild(stepArrow_8, 7, 0, 1, 1);

            GridLoanStep.AddChild(stepImage_5, 8, 0, 1, 1);
            GridLoanStep.AddChild(stepArrow_10, 9, 0, 1, 1);

            GridLoanStep.AddChild(stepImage_6, 10, 0, 1, 1);


            // Text stacks reuse the icons' even indices with 1 in the second position, so each
            // step's text lines up with its icon. For example, stackLayout4 at 6 sits beside
            // stepImage_4 at 6.
            GridLoanStep.AddChild(stackLayout1, 0, 1, 1, 1);
            GridLoanStep.AddChild(stackLayout2, 2, 1, 1, 1);
            GridLoanStep.AddChild(stackLayout3, 4, 1, 1, 1);
            GridLoanStep.AddChild(stackLayout4, 6, 1, 1, 1);
            GridLoanStep.AddChild(stackLayout5, 8, 1, 1, 1);
            GridLoanStep.AddChild(stackLayout6, 10, 1, 1, 1);

            // The closing note goes at index 11 with 0 in the second position and a final span of
            // 2, so it stretches across both the icon and the text column below the last step.
            GridLoanStep.AddChild(stepActionSubTextLabel_6, 11, 0, 1, 2);

            // Eleven auto-height rows hold the six steps and five connectors, so each row shrinks
            // to its content. The twelfth row, at index 11, is star-sized and takes the remaining
            // height for the closing note.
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
            GridLoanStep.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Column 0 is auto-sized to the widest icon, 56 units. Column 1 takes all remaining
            // width for the step text.
            GridLoanStep.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            GridLoanStep.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        }
        
        /// <summary>
        /// Runs each time the page becomes visible, including when the user returns from a page
        /// pushed on top of it. Any exception, including a missing style or colour resource in
        /// SetDisplay, is logged through Helper.DebugError rather than shown to the user. Before
        /// the one-time grid build, it sets the title and sends a page-view tag through IFinHelper.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                this.Title = "HowToApply";
                { IFinHelper.TagPostPageView(this); }
                // Without this guard, returning to the page would add a second set of children and
                // twelve more row definitions to GridLoanStep.
                if (!loaded)
                {
                    SetDisplay();
                    loaded = true;
                }
                BindingContext = this;

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
        }

        /// <summary>
        /// Returning true marks the hardware back press as handled, so the system back action does
        /// nothing on this page. Leaving is done only through the on-screen handlers.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        /// <summary>
        /// Chooses the back target from the page directly beneath this one in the navigation stack.
        /// A full-screen waiting sign is shown at the start and removed in finally, whether
        /// navigation succeeds or throws.
        /// </summary>
        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                FullWaitingSign.ShowWaitingSign(this);
                bool isProcess = true;
                if (isProcess)
                {
                    // With more than one page on the stack, the page beneath sits at Count - 2.
                    // For example, with a stack of [home, ESignatureLoanCalculate2Page, this],
                    // Count is 3 and index 1 is checked. Because that page is
                    // ESignatureLoanCalculate2Page, this page is popped.
                    if (Navigation.NavigationStack.Count > 1)
                    {
                        isProcess = false;
                        var previousPage = Navigation.NavigationStack[Navigation.NavigationStack.Count - 2];
                        if (previousPage is ESignatureLoanCalculate2Page)
                        {
                            await NavigationUtils.PopPage(this);
                        }
                        else
                        {
                            // When the page beneath is anything else, a fresh
                            // IFinLoanCalculate1Page is pushed and the stack is reset by
                            // NavigationUtils with argument 0.
                            await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinLoanCalculate1Page(), 0);
                        }
                    }
                }
                
                // isProcess is still true here only when the stack held this page alone. In that
                // case the same IFinLoanCalculate1Page reset is used, because there is nothing to
                // pop back to.
                if (isProcess)
                {
                    isProcess = false;
                    await NavigationUtils.PushAndRemoveNavigationStack(this, new IFinLoanCalculate1Page(), 0);
                }

            }
            catch (Exception ex)
            {
                Helper.DebugError(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }

        /// <summary>
        /// Sends an "iFinStepAccept" tag, then asks the server about the customer's login PIN for
        /// the current draft's Transaction_ID. It has three outcomes: an error routes to a failure
        /// page or a dialog, ResultValue "2" opens a PIN entry page, and any other value hands off
        /// to PDPAHelper. Exceptions are shown as an error dialog, and finally always removes the
        /// waiting sign.
        /// </summary>
        private async void NextButton_OnClicked(object sender, EventArgs e)
        {
            try
            {
                {
                    IFinHelper.TagPostEvent("iFinStepAccept", "Y");
                    FullWaitingSign.ShowWaitingSign(this);
                    // The transaction identifier comes from the shared IFinSaveDraftModel.Instance
                    // draft, so the draft must already hold ESignSaveAllDataModel when this button
                    // is pressed.
                    var result = await PrinoMex.Current.Connection.ESignatureCheckCustomerLoginPIN(IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Transaction_ID);

                    if (result.IsError())
                    {
                        // The error branch navigates inside a main-thread callback and returns at
                        // once, so the finally block runs without waiting for that callback. The
                        // callback also removes the waiting sign itself after its navigation or
                        // dialog finishes.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // When the result asks for a failure page, the stack is replaced by
                            // ESignatureNDIDUnsuccessPage with argument 1, built from the result
                            // and a fixed message. Otherwise the error is shown in a dialog and
                            // the user stays on this page.
                            if (result.IsUnsuccessPage == true)
                            {
                                await NavigationUtils.PushAndRemoveNavigationStack(this, new ESignatureNDIDUnsuccessPage(result, "สมัครบริการไม่สำเร็จ"), 1);
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                            else
                            {
                                await ErrorUtils.ShowErrorDialog(this, result);
                                FullWaitingSign.RemoveWaitingSign(this);
                            }
                        });
                        return;

                    }

                    // ResultValue "2" leads to login PIN entry. ConfirmOTPNewPage is built with
                    // the PIN flow, the login-PIN header, an empty description and an
                    // ESignatureApplyLoanConfirmPinCallback. That callback is the object passed as
                    // the page's background action, and the page is pushed with the tab bar on the
                    // main thread before returning.
                    if (result.ResultValue == "2")
                    {
                        var backgroundAction = new ESignatureApplyLoanConfirmPinCallback();
                        string headerMessage = StringResources.OTPBox_LoginPin;
                        string descriptionMessage = "";
                        var otpFlow = SyrorelOTPBox.OTPFlow.PIN;
                        var otpPage = new ConfirmOTPNewPage(StringResources.button_back, headerMessage,
                            descriptionMessage, backgroundAction, otpFlow);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationUtils.PushPageWithTabBar(this, otpPage);
                        });
                        return;
                    }

                    // Reached for any successful result other than "2". The helper decides between
                    // the PDPA consent page and the terms page.
                    await PDPAHelper.TryGoToPDPAConsentPageOrTermPage(this);
                }
            }
            catch (Exception ex)
            {
                await ErrorUtils.ShowErrorDialog(this, ex);
            }
            finally
            {
                FullWaitingSign.RemoveWaitingSign(this);
            }
        }
    }
}

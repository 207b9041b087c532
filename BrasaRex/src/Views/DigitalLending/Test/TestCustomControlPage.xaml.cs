/*
 * A test page that builds sample custom controls in code so they can be seen side by side: step
 * bars in each style and active-step position, and date dropdowns that are optional, pre-filled,
 * required, and required with an unfocus callback. The constructor fills StepBarLayout and
 * DateDropdownLayout in a fixed order, then sets the page as its own BindingContext so the XAML
 * can bind to the sample list properties. Each date dropdown gets its own read-back button, reset
 * button or label. A laser ID entry reformats typed text into dashed groups and keeps
 * isNextButtonEnabled in step with the pattern check, and a switch shows or hides a block of page
 * content.
 */
using BrasaRex.Resources;
using BrasaRex.Views.DigitalLending.Custom;
using BrasaRex.Views.DigitalLending.Custom.DglSlideButton;
using BrasaRex.Views.DigitalLending.ESignatureNewCustomer.TermAndCondition;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Views.DigitalLending.CustomView;
using static BrasaRex.Views.DigitalLending.Custom.DglAppReview;
using BrasaRex.Views.DigitalLending.IFin;
using static BrasaRex.Views.DigitalLending.Custom.StepBarControl;
using DataModel = BrasaRex.Views.DigitalLending.Custom.DglAppReview.DataModel;

namespace BrasaRex.Views.DigitalLending.Test
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestCustomControlPage : ContentPage
    {
        #region ... Parameters ...
        /// <summary>
        /// Holds the latest laser ID validation result: set to false on every edit, then to the
        /// ValidateLaserIDPattern result when the entry has non-blank text, and again when the
        /// entry loses focus.
        /// </summary>
        private bool isNextButtonEnabled = false;
        /// <summary>
        /// Re-entry guard for LaserEntry_TextChanged. Writing LaserEntry.Text inside that handler
        /// raises TextChanged again, and while this flag is set the nested call skips the
        /// reformatting block.
        /// </summary>
        private bool laserIdUpdating = false;
        #endregion ... Parameters ...

        #region ... Properties ...
        /// <summary>
        /// Three placeholder strings for an items source. Each read builds a new list, so callers
        /// never share one instance.
        /// </summary>
        public List<string> ItemsSourceTemp
        {
            get
            {
                return new List<string>()
                {
                    "XXX-1",
                    "XXX-2",
                    "XXX-3",
                };
            }
        }

        /// <summary>
        /// Name rows for DglAppReview. The second row sets SubjectLineBreakMode to NoWrap and the
        /// third combines a hard line break with CharacterWrap, so the wrapping behaviours can be
        /// compared.
        /// </summary>
        public List<DataModel> CusInfoDataModelList
        {
            get
            {
                return new List<DataModel>()
                {
                    new DataModel {Subject = "ชื่อ - นามสกุล", Detail = "สมใจ ทดสอบ"},
                    new DataModel {Subject = "ชื่อ - นามสกุล (ภาษาอังกฤษ) Test 1", Detail = "Somjai Thodsob", SubjectLineBreakMode = LineBreakMode.NoWrap},
                    new DataModel {Subject = "ชื่อ - นามสกุล \n(ภาษาอังกฤษ) Test 2", Detail = "Somjai Thodsob", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                };
            }
        }

        /// <summary>
        /// Same rows as CusInfoDataModelList, except that each subject names its own line break
        /// mode in place of the embedded newline.
        /// </summary>
        public List<DataModel> CusInfoDataModelList2
        {
            get
            {
                return new List<DataModel>()
                {
                    new DataModel {Subject = "ชื่อ - นามสกุล", Detail = "สมใจ ทดสอบ"},
                    new DataModel {Subject = "ชื่อ - นามสกุล (ภาษาอังกฤษ) LineBreakMode.NoWrap", Detail = "Somjai Thodsob", SubjectLineBreakMode = LineBreakMode.NoWrap},
                    new DataModel {Subject = "ชื่อ - นามสกุล (ภาษาอังกฤษ) LineBreakMode.CharacterWrap", Detail = "Somjai Thodsob", SubjectLineBreakMode = LineBreakMode.CharacterWrap},
                };
            }
        }

        /// <summary>
        /// Three address rows whose details are split with explicit newlines. They pair with
        /// AddressDataModelListWrap, which holds the same text on single lines, so forced breaks
        /// and automatic wrapping can be compared.
        /// </summary>
        public List<DataModel> AddressDataModelListNewLine
        {
            get
            {
                return new List<DataModel>()
                {
                    new DataModel {Subject = "ที่อยู่ตามบัตรประชาชน", Detail = "99/99 Sample Residence \nถนนตัวอย่าง แขวงตัวอย่าง \nเขตตัวอย่าง กรุงเทพฯ 10000",},
                    new DataModel {Subject = "ที่อยู่ปัจจุบัน", Detail = "บ้านของตัวเอง - ปลอดภาระ \n99/99 Sample Residence \nถนนตัวอย่าง แขวงตัวอย่าง \nเขตตัวอย่าง กรุงเทพฯ 10000",},
                    new DataModel {Subject = "ที่อยู่ที่ทำงาน", Detail = "บริษัท ตัวอย่าง จำกัด (มหาชน) \nสำนักงานใหญ่ 123 ถนนสมมติ \nแขวงสมมติ เขตสมมติ \nกรุงเทพฯ 10000 \n02-000-0000 ต่อ 0000",},
                };
            }
        }

        /// <summary>
        /// Same address rows as AddressDataModelListNewLine without the embedded newlines, so each
        /// line breaks wherever the layout wraps it.
        /// </summary>
        public List<DataModel> AddressDataModelListWrap
        {
            get
            {
                return new List<DataModel>()
                {
                    new DataModel {Subject = "ที่อยู่ตามบัตรประชาชน", Detail = "99/99 Sample Residence ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000",},
                    new DataModel {Subject = "ที่อยู่ปัจจุบัน", Detail = "บ้านของตัวเอง - ปลอดภาระ 99/99 Sample Residence ถนนตัวอย่าง แขวงตัวอย่าง เขตตัวอย่าง กรุงเทพฯ 10000",},
                    new DataModel {Subject = "ที่อยู่ที่ทำงาน",  Detail = "บริษัท ตัวอย่าง จำกัด (มหาชน) สำนักงานใหญ่ 123 ถนนสมมติ แขวงสมมติ เขตสมมติ กรุงเทพฯ 10000 02-000-0000 ต่อ 0000",},
                };
            }
        }
        #endregion ... Properties ...

        #region ... Constructor  ...
        public TestCustomControlPage()
        {
            try
            {
                InitializeComponent();
                // Hides the navigation bar for this page when it is hosted in a NavigationPage.
                NavigationPage.SetHasNavigationBar(this, false);

                // Controls appear in the layouts in call order. The first six bars use Normal
                // style with active steps 1 to 6, the next six repeat them in ActiveChecked style,
                // and the skip-inactive bars follow.
                Add_StepBarControl(6, 1, StyleType.Normal);
                Add_StepBarControl(6, 2, StyleType.Normal);
                Add_StepBarControl(6, 3, StyleType.Normal);
                Add_StepBarControl(6, 4, StyleType.Normal);
                Add_StepBarControl(6, 5, StyleType.Normal);
                Add_StepBarControl(6, 6, StyleType.Normal);
                Add_StepBarControl(6, 1, StyleType.ActiveChecked);
                Add_StepBarControl(6, 2, StyleType.ActiveChecked);
                Add_StepBarControl(6, 3, StyleType.ActiveChecked);
                Add_StepBarControl(6, 4, StyleType.ActiveChecked);
                Add_StepBarControl(6, 5, StyleType.ActiveChecked);
                Add_StepBarControl(6, 6, StyleType.ActiveChecked);

                Add_StepBarControl_SkipInactive(6, 1, StyleType.ActiveChecked);
                Add_StepBarControl_SkipInactive(6, 2, StyleType.ActiveChecked);
                Add_StepBarControl_SkipInactive(6, 3, StyleType.ActiveChecked);
                Add_StepBarControl_SkipInactive(6, 4, StyleType.ActiveChecked);
                Add_StepBarControl_SkipInactive(6, 5, StyleType.ActiveChecked);
                Add_StepBarControl_SkipInactive(6, 6, StyleType.ActiveChecked);

                // The four date dropdown demos are added to DateDropdownLayout in this order, each
                // with its own buttons or label below it.
                Add_DateDropdownControl();
                Add_DateDropdownControl_DefaultValue();
                Add_DateDropdownControl_Required();
                Add_DateDropdownControl_Required_DateUnfocused();

                // Set after the controls are built so XAML bindings to the sample list properties
                // resolve against this page.
                BindingContext = this;
            }
            catch (Exception ex) { Helper.DebugError(this, ex); }
        }
        #endregion ... Constructor ...

        #region ... Method ... 
        /// <summary>
        /// Adds one step bar followed by a 10-unit spacer and a 12-unit LineGray strip that
        /// separates it from the next sample. Every step up to iActive is marked active. For
        /// example, totalStep 6 and iActive 3 give steps 1, 2 and 3 active, step 3 current, and
        /// steps 4 to 6 inactive.
        /// </summary>
        private void Add_StepBarControl(int totalStep, int iActive, StyleType styleX)
        {
            List<StepBarControl.DataModel> dataModelListX = new List<StepBarControl.DataModel>();
            // Steps are numbered from 1, so the "#" format always prints a digit. The same format
            // would print nothing for 0.
            for (int i = 1; i <= totalStep; i++)
            {
                dataModelListX.Add(new StepBarControl.DataModel
                {
                    IsActive = (i <= iActive),
                    IsCurrentStep = i == iActive,
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = $"Custom ({i:#})",
                });
            }

            StepBarLayout.Children.Add(new StepBarControl(dataModelListX, styleX));
            StepBarLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });

            StepBarLayout.Children.Add(new BoxView
            {
                HeightRequest = 12,
                Color = LineGray,
            });
        }

        /// <summary>
        /// Same layout as Add_StepBarControl, but only the current step is active. With totalStep 6
        /// and iActive 3, step 3 is both active and current, and steps 1, 2 and 4 to 6 are all
        /// inactive.
        /// </summary>
        private void Add_StepBarControl_SkipInactive(int totalStep, int iActive, StyleType styleX)
        {
            List<StepBarControl.DataModel> dataModelListX = new List<StepBarControl.DataModel>();
            for (int i = 1; i <= totalStep; i++)
            {
                dataModelListX.Add(new StepBarControl.DataModel
                {
                    IsActive = (i == iActive),
                    IsCurrentStep = i == iActive,
                    DisplayNumber = $"{i:#}",
                    DisplayTitle = $"Custom ({i:#})",
                });
            }

            StepBarLayout.Children.Add(new StepBarControl(dataModelListX, styleX));
            StepBarLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });

            StepBarLayout.Children.Add(new BoxView
            {
                HeightRequest = 12,
                Color = LineGray,
            });
        }

        /// <summary>
        /// Optional date dropdown with no initial date. The third constructor argument false leaves
        /// it not required.
        /// </summary>
        private void Add_DateDropdownControl()
        {
            // Captured by the reset lambda below, so Reset always restores this same null default.
            DateTime? dateDefault = null;
            DateDropdownControl control = new DateDropdownControl("วันที่บัตรหมดอายุ",
                                                                  dateDefault,
                                                                  false,
                                                                  DateDropdownControl.StyleType.Normal,
                                                                  DateDropdownControl.FormatDisplayType.Normal,
                                                                  true,
                                                                  80,
                                                                  20);
            DateDropdownLayout.Children.Add(control);
            DateDropdownLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });

            Button btnGet = new Button { Text = "Get DateDropdownControl", Style = (Style)App.Current.Resources["Style-Button-Primary"] };
            // Shows ReturnDate as yyyy-MM-dd, using the Thai or English culture that the control
            // selects through IsThaiDisplay. A control with no date shows "-".
            btnGet.Clicked += (object sender, EventArgs args) => { btnGet.Text = $"ReturnDate: " + (!control.ReturnDate.HasValue ? "-" : control.ReturnDate.Value.ToString("yyyy-MM-dd", (control.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng))); };
            DateDropdownLayout.Children.Add(btnGet);

            Button btnReset = new Button { Text = "Reset", Style = (Style)App.Current.Resources["Style-Button-Secondary"] };
            // Resets the control to the captured default, then rewrites the Get button text so it
            // shows the value after the reset.
            btnReset.Clicked += (object sender, EventArgs args) => { control.ReSetControl(dateDefault); btnGet.Text = $"ReturnDate: " + (!control.ReturnDate.HasValue ? "-" : control.ReturnDate.Value.ToString("yyyy-MM-dd", (control.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng))); };
            DateDropdownLayout.Children.Add(btnReset);

            // ... BoxView ...
            DateDropdownLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });
        }

        /// <summary>
        /// Same demo as Add_DateDropdownControl, but pre-filled with the current date.
        /// </summary>
        private void Add_DateDropdownControl_DefaultValue()
        {
            // Read once, when the page is built. Reset restores this captured moment, not the time
            // of the reset.
            DateTime? dateDefault = DateTime.Now;
            DateDropdownControl control = new DateDropdownControl("วันที่บัตรหมดอายุ (Set Default Value)",
                                                                  dateDefault,
                                                                  false,
                                                                  DateDropdownControl.StyleType.Normal,
                                                                  DateDropdownControl.FormatDisplayType.Normal,
                                                                  true,
                                                                  80,
                                                                  20);
            DateDropdownLayout.Children.Add(control);
            DateDropdownLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });

            Button btnGet = new Button { Text = "Get DateDropdownControl", Style = (Style)App.Current.Resources["Style-Button-Primary"] };
            btnGet.Clicked += (object sender, EventArgs args) => { btnGet.Text = $"ReturnDate: " + (!control.ReturnDate.HasValue ? "-" : control.ReturnDate.Value.ToString("yyyy-MM-dd", (control.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng))); };
            DateDropdownLayout.Children.Add(btnGet);

            Button btnReset = new Button { Text = "Reset", Style = (Style)App.Current.Resources["Style-Button-Secondary"] };
            // Resets to the date captured when the page was built and refreshes the displayed
            // value to match.
            btnReset.Clicked += (object sender, EventArgs args) => { control.ReSetControl(dateDefault); btnGet.Text = $"ReturnDate: " + (!control.ReturnDate.HasValue ? "-" : control.ReturnDate.Value.ToString("yyyy-MM-dd", (control.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng))); };
            DateDropdownLayout.Children.Add(btnReset);

            // ... BoxView ...
            DateDropdownLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });
        }

        /// <summary>
        /// Same as the empty-default demo, except that the third constructor argument is true,
        /// marking the field as required.
        /// </summary>
        private void Add_DateDropdownControl_Required()
        {
            DateTime? dateDefault = null;
            DateDropdownControl control = new DateDropdownControl("วันที่บัตรหมดอายุ (Set Required)",
                                                                  dateDefault,
                                                                  true,
                                                                  DateDropdownControl.StyleType.Normal,
                                                                  DateDropdownControl.FormatDisplayType.Normal,
                                                                  true,
                                                                  80,
                                                                  20);
            DateDropdownLayout.Children.Add(control);
            DateDropdownLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });

            Button btnGet = new Button { Text = "Get DateDropdownControl", Style = (Style)App.Current.Resources["Style-Button-Primary"] };
            btnGet.Clicked += (object sender, EventArgs args) => { btnGet.Text = $"ReturnDate: " + (!control.ReturnDate.HasValue ? "-" : control.ReturnDate.Value.ToString("yyyy-MM-dd", (control.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng))); };
            DateDropdownLayout.Children.Add(btnGet);

            Button btnReset = new Button { Text = "Reset", Style = (Style)App.Current.Resources["Style-Button-Secondary"] };
            btnReset.Clicked += (object sender, EventArgs args) => { control.ReSetControl(dateDefault); btnGet.Text = $"ReturnDate: " + (!control.ReturnDate.HasValue ? "-" : control.ReturnDate.Value.ToString("yyyy-MM-dd", (control.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng))); };
            DateDropdownLayout.Children.Add(btnReset);

            // ... BoxView ...
            DateDropdownLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });
        }

        /// <summary>
        /// Shows a full-screen waiting view for five seconds and then removes it. The work runs on
        /// the main thread, and awaiting Task.Delay keeps the UI responsive while the overlay is
        /// shown.
        /// </summary>
        private void EntryTest_IconImageClicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () => {
                FullWaitingProcessing.ShowWaiting(this, new FullWaitingView());
                await Task.Delay(5000);
                FullWaitingProcessing.RemoveWaiting(this);
            });
        }

        /// <summary>
        /// Required date dropdown given an extra validation message resource. It reports its value
        /// through a label refreshed on DateUnfocused, with no buttons.
        /// </summary>
        private void Add_DateDropdownControl_Required_DateUnfocused()
        {
            Label lb = new Label();

            DateDropdownControl control = new DateDropdownControl("วันที่บัตรหมดอายุ (Set DateUnfocused)",
                                                                  null,
                                                                  true,
                                                                  DateDropdownControl.StyleType.Normal,
                                                                  DateDropdownControl.FormatDisplayType.Normal,
                                                                  true,
                                                                  80,
                                                                  20,
                                                                  IFinResources.esig_field_validation_msg_please_specify);
            // Runs each time the date picker loses focus, writing the current ReturnDate into the
            // label, or "-" when no date is set.
            control.DateUnfocused += (object sender, FocusEventArgs e) =>
            {
                lb.Text = $"ReturnDate: " + (!control.ReturnDate.HasValue ? "-" : control.ReturnDate.Value.ToString("yyyy-MM-dd", (control.IsThaiDisplay ? DateDropdownControl.CultureInfoThai : DateDropdownControl.CultureInfoEng)));
            };
            DateDropdownLayout.Children.Add(control);
            DateDropdownLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });

            // Added after the control and its spacer so the label sits directly beneath the
            // dropdown.
            DateDropdownLayout.Children.Add(lb);

            DateDropdownLayout.Children.Add(new BoxView
            {
                HeightRequest = 10,
            });
        }

        #endregion ... Method ...

        private void LaserEntry_TextChanged(object sender, TextChangedEventArgs eventArgs)
        {
            try
            {
                // Nothing else happens when IFinHelper.ValidateNotNullWithoutRedLine rejects the
                // entry, so isNextButtonEnabled keeps its previous value.
                if (!IFinHelper.ValidateNotNullWithoutRedLine(LaserEntry))
                {
                    return;
                }

                // A shorter new text means characters were deleted. The handler stops before
                // reformatting, so a dash the user just removed is not inserted again while they
                // edit.
                if (eventArgs.OldTextValue != null && eventArgs.NewTextValue.Length < eventArgs.OldTextValue.Length)
                {
                    // Back Space
                    isNextButtonEnabled = false;
                    return;
                }

                isNextButtonEnabled = false;

                if (!laserIdUpdating)
                {
                    laserIdUpdating = true;
                    // Uppercases the text and strips every dash, then rebuilds the grouping from
                    // the bare characters.
                    string newText = LaserEntry.Text.ToUpper();
                    newText = newText.Replace("-", "");
                    // The dash at index 10 goes in before the one at index 3, because the later
                    // insert shifts it to index 11. Example: "abc1234567890" becomes
                    // "ABC1234567890", then "ABC1234567-890", then "ABC-1234567-890", giving
                    // groups of 3, 7 and the rest. Inserting at index 3 first would produce groups
                    // of 3, 6 and the rest instead.
                    if (newText.Length > 10)
                    {
                        newText = newText.Insert(10, "-");
                    }

                    if (newText.Length > 3)
                    {
                        newText = newText.Insert(3, "-");
                    }

                    // Assigns only on a real change, which avoids a needless extra TextChanged
                    // event when the text is already formatted.
                    if (newText != LaserEntry.Text)
                    {
                        LaserEntry.Text = newText;
                    }
                    // Cleared only after the assignment, so the nested TextChanged that the
                    // assignment raises skips reformatting and only revalidates.
                    laserIdUpdating = false;

                }

                // Validation runs only when the text has non-whitespace content. Otherwise
                // isNextButtonEnabled stays false from the earlier step.
                if (!string.IsNullOrEmpty(LaserEntry.Text) && !string.IsNullOrWhiteSpace(LaserEntry.Text))
                {
                    isNextButtonEnabled = ValidateLaserIDPattern(LaserEntry.Text);
                }

            }
            catch (Exception)
            {
            }
        }

        private void LaserEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Revalidates when focus leaves the entry, which covers the backspace path that
            // returned without checking the pattern.
            isNextButtonEnabled = ValidateLaserIDPattern(LaserEntry.Text);
        }

        /// <summary>
        /// The test page buttons are shown only while the switch is on.
        /// </summary>
        private void OpenPage_Switch_IsEnablePage_Toggled(object sender, ToggledEventArgs e)
        {
            // e.Value is the switch's new state, so turning it off hides the whole content stack,
            // including everything inside it.
            OpenPage_StackLayout_PageContent.IsVisible = e.Value;
        }
    }
}

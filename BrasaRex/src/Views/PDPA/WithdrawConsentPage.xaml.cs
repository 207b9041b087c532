/*
 * Builds a consent-withdrawal screen from a WithdrawResultEntity: header and body text, one
 * checkbox row per withdrawable consent, then footer and version label, all appended to
 * contentLayout. Ticking a row adds its ID and type code to a set keyed by those two fields, and
 * the page exposes IsButtonEnabled through its own BindingContext so the OK button is enabled only
 * while that set is non-empty. Rows for pending consents get a static image that only shows the
 * warning message when tapped. Pressing OK sends the set to a pre-confirm call, and the
 * ConfirmFlow it returns picks direct confirmation, a PIN page or an error popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrasaRex.Services;
using BrasaRex.SAL;
using BrasaRex.Views.Custom;
using BrasaRex.DTO.PDPA;
using Xamarin.Forms;
using static BrasaRex.Views.PDPA.PDPAHelper;
using static BrasaRex.Views.Custom.SyrorelBackNavigationBar;
using Xamarin.Forms.Xaml;
using BrasaRex.Resources;
using BrasaRex.Views.Common;
using static BrasaRex.Views.Custom.SyrorelOTPBox;
using Rg.Plugins.Popup.Extensions;

namespace BrasaRex.Views.PDPA
{
    public partial class WithdrawConsentPage : ContentPage
    {
        public bool IsButtonEnabled { get; set; }
        private readonly HashSet<WithdrawEntity> allConfirmedWithdraw = new HashSet<WithdrawEntity>(new WithdrawEntityComparer());

        public WithdrawConsentPage(WithdrawResultEntity withdrawResult)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Content is built before BindingContext is set, so the page is already complete when
            // bindings to IsButtonEnabled first evaluate.
            InitializeContent(withdrawResult);
            BindingContext = this;
        }

        private void InitializeContent(WithdrawResultEntity withdrawResult)
        {

            // With no result the page shows only what the XAML declares, and no consent can be
            // selected.
            if(withdrawResult == null) { return; }

            // Render partial UI
            AddContentWithCustomTag(contentLayout, withdrawResult.ConsentHeader, SpanFontType.Dalviro, new Thickness(20, 0, 20, 0), "lblHeader");
            AddContentWithCustomTag(contentLayout, withdrawResult.ConsentBody, SpanFontType.ThongTerm, new Thickness(20, 10, 20, 0), "lblBody");

            // Render a list of consent with checkbox
            int groupNumber = 1;
            // A null group list adds no rows; a null group adds none either, but still advances
            // groupNumber.
            withdrawResult.WithdrawGroup?.ForEach(group =>
            {
                // Numbering restarts for each group, so automation IDs read Withdraw1_1,
                // Withdraw1_2, then Withdraw2_1 for the first item of the second group.
                int withdrawNumber = 1;
                group?.WithdrawList?.ForEach(withdraw =>
                {
                    AddWithdrawConsentWithCheckbox(withdraw, $"Withdraw{groupNumber}_{withdrawNumber}");
                    withdrawNumber++;
                });
                groupNumber++;
            });

            // Footer
            AddContentWithCustomTag(contentLayout, withdrawResult.ConsentFooter, SpanFontType.ThongTerm, new Thickness(20, 16, 20, 0), "lblFooter");

            // Version
            AddConsentVersionLabel(contentLayout, withdrawResult.Version, new Thickness(0, 22, 0, 30));
        }

        private void AddWithdrawConsentWithCheckbox(WithdrawEntity withdraw, string automationIdSuffix)
        {

            var lblContent = withdraw.ConsentText;
            var warningMessage = withdraw.WithdrawMessage;
            // A ConsentValue of "P" after trimming marks the consent as pending; null is treated
            // as an empty string and so counts as not pending.
            var isPending = ExtentionStaticClass.GetValueOrDefault(withdraw.ConsentValue, "").Trim() == "P";

            // Column 0 (50 units wide) holds the checkbox and column 1 the text, both in row 0;
            // row 2 holds a divider spanning both columns.
            Grid grid = new Grid
            {
                Margin = new Thickness(0, 14, 0, 0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto },
                    new RowDefinition{ Height = GridLength.Auto },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = (GridLength)50 },
                    new ColumnDefinition { Width = GridLength.Star },
                }
            };

            View checkbox;
            // Pending consents get a plain image instead of a SyrorelCheckBox, so no Checked
            // handler is attached and they can never enter allConfirmedWithdraw.
            if (isPending)
            {
                Image imgCheckBoxPending = new Image
                {
                    Margin = new Thickness(20, 3, 0, 0),
                    HeightRequest = 19,
                    WidthRequest = 19,
                    Source = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_disabled.png"),
                    Aspect = Aspect.AspectFit,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    AutomationId = "chk" + automationIdSuffix
                };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) =>
                {
                    // The result of Validate is discarded here; the tap only shows the warning
                    // message, if there is one.
                    Validate();
                };
                imgCheckBoxPending.GestureRecognizers.Add(tap);
                checkbox = imgCheckBoxPending;
            }
            else {
                SyrorelCheckBox syrorelCheckBox = new SyrorelCheckBox
                {
                    LabelMargin = new Thickness(0),
                    ImageMargin = new Thickness(20, 3, 0, 0),
                    CheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black_tick.png"),
                    UnCheckedImage = ImageSource.FromResource("BrasaRex.Images.Common.checkbox_black.png"),
                    ImageAutomationId = "chk" + automationIdSuffix,
                    PreCheckValidateFunc = Validate
                };
                syrorelCheckBox.Checked += (sender, e) =>
                {
                    OnCheckBoxChanged(sender, withdraw);
                };
                checkbox = syrorelCheckBox;
            }
            grid.Children.Add(checkbox);

            StackLayout lblRightSide = new StackLayout { Spacing = 0, Margin = new Thickness(0, 0, 20, 0), VerticalOptions = LayoutOptions.Start };
            AddContentWithCustomTag(lblRightSide, lblContent, SpanFontType.ThongTerm, new Thickness(0, 0, 0, 0), "lbl" + automationIdSuffix);
            Grid.SetColumn(lblRightSide, 1);
            grid.Children.Add(lblRightSide);

            BoxView boxView = new BoxView
            {
                Margin = new Thickness(20, 12, 0, 0),
                HeightRequest = 1,
                Color = (Color)Application.Current.Resources["WhiteLineColor"]
            };
            Grid.SetRow(boxView, 2);
            Grid.SetColumnSpan(boxView, 2);
            grid.Children.Add(boxView);

            contentLayout.Children.Add(grid);

            // Local function that captures warningMessage and isPending for its row. It returns
            // true at once, with no alert, when the message is empty or whitespace.
            async Task<bool> Validate()
            {
                if (string.IsNullOrWhiteSpace(warningMessage))
                {
                    return true;
                }

                if (isPending)
                {
                    // Pending rows pass null as the first button and OK as the second, unlike the
                    // OK/Cancel pair used for selectable rows.
                    return await CustomActionAlert.DisplayAlert("", warningMessage, null, StringResources.button_ok);
                }
                else
                {
                    return await CustomActionAlert.DisplayAlert("", warningMessage, StringResources.button_ok, StringResources.button_Cancel);
                }
            }
        }

        private void OnCheckBoxChanged(object sender, WithdrawEntity withdraw)
        {

            // Only SyrorelCheckBox senders change the set, but the button state is recomputed
            // either way.
            if (sender is SyrorelCheckBox checkbox)
            {
                if (checkbox.IsChecked)
                {
                    // Stores a new entity carrying only ConsentID and ConsentTypeCode, so only
                    // those two fields reach PreConfirmWithdrawConsent. Adding a duplicate key
                    // leaves the set unchanged.
                    allConfirmedWithdraw.Add(new WithdrawEntity { ConsentID = withdraw.ConsentID, ConsentTypeCode = withdraw.ConsentTypeCode });
                }
                else
                {
                    allConfirmedWithdraw.Remove(withdraw);
                }
            }

            UpdateButtonEnabledStatus();
        }

        private void BackButton_Clicked(object sender, EventArgs e)
        {
            this.SafePopPage();
        }

        private void UpdateButtonEnabledStatus()
        {
            var prevStatus = IsButtonEnabled;
            // The button is enabled exactly when at least one consent is selected.
            IsButtonEnabled = allConfirmedWithdraw.Count > 0;

            // PropertyChanged is raised only when the value flips, e.g. on going from 0 to 1
            // selections or from 1 to 0, not from 1 to 2.
            if (prevStatus != IsButtonEnabled)
            {
                OnPropertyChanged(nameof(IsButtonEnabled));
            }
        }

        private void OkButton_Clicked(object sender, EventArgs e)
        {

            TaskUtils.SafeMutipleClickAction(async () =>
            {

                FullWaitingSign.ShowWaitingSign(this);

                // Snapshots the current selection into a list; later ticks do not change the
                // request already sent.
                var preConfirmRes = await PrinoMex.Current.Connection.PreConfirmWithdrawConsent(allConfirmedWithdraw.ToList());
                // A null response and an error response both go to the error dialog; a successful
                // response whose Result is false gets the unexpected-error popup instead.
                if (preConfirmRes == null || preConfirmRes.IsError())
                {
                    ErrorUtils.ShowErrorDialog(this, preConfirmRes);
                }
                else
                {
                    if (!preConfirmRes.Result)
                    {
                        ErrorUtils.PopupUnexcpectedError(this, preConfirmRes);
                    }
                    else
                    {
                        // A missing ConfirmFlow becomes 0, which falls through to the
                        // unexpected-error branch, as does any value other than -1 or 1.
                        var confirmFlow = preConfirmRes.ConfirmFlow ?? 0;
                        if (confirmFlow == -1)
                        {
                            // Confirm withdraw without OTP
                            await TransactionUtil.ExecuteConfirmWithdrawConsent(this);
                        }
                        else if (confirmFlow == 1)
                        {
                            // Confirm withdraw with pin
                            await GotoConfirmPin();
                        }
                        else
                        {
                            // Wrong case -> Popup error
                            ErrorUtils.PopupUnexcpectedError(this, preConfirmRes);
                        }
                    }
                }

                FullWaitingSign.RemoveWaitingSign(this);

            });

        }

        private async Task GotoConfirmPin()
        {
            // The callback object passed to the PIN page, which handles what follows PIN entry.
            var confirmWithdrawConsentCallback = new WithdrawConsentConfirmPinCallback();
            ConfirmOTPNewPage page = new ConfirmOTPNewPageBuilder()
                                            .SetTitlePageHeader(StringResources.OTPBox_Pin)
                                            .SetCallback(confirmWithdrawConsentCallback)
                                            .SetMode(OTPFlow.PIN)
                                            .Build();
            await this.SafePushAsync(page);
        }

        class WithdrawEntityComparer : IEqualityComparer<WithdrawEntity>
        {

            public bool Equals(WithdrawEntity obj1, WithdrawEntity obj2)
            {
                // Strings are compared with ==, so two null IDs match each other but a null ID
                // does not match an empty one.
                return (obj1.ConsentID == obj2.ConsentID && obj1.ConsentTypeCode == obj2.ConsentTypeCode);
            }

            public int GetHashCode(WithdrawEntity obj)
            {
                // unchecked lets the multiply-and-add wrap on overflow instead of throwing. Null
                // fields are hashed as empty strings, so equal entities always get equal hashes.
                unchecked
                {
                    int hash = 17;
                    hash = hash * 23 + ExtentionStaticClass.GetValueOrDefault(obj.ConsentID, "").GetHashCode();
                    hash = hash * 23 + ExtentionStaticClass.GetValueOrDefault(obj.ConsentTypeCode, "").GetHashCode();
                    return hash;
                }
            }

        }
    }
}

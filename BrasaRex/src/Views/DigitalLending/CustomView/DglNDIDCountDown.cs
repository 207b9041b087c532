/*
 * Builds a bordered card, derived from Grid, that shows a bank name and logo, a time label and two
 * reference numbers. The constructor sets the per-card mode flag first and then lays out the
 * children. The two bindable properties then drive the shared time label through their change
 * handlers, and the flag decides which handler acts. In timer mode, IDPTimeout starts a one-second
 * Device timer that rewrites the label as "MM : SS". In agent mode, IDPDueDate writes a fixed date
 * and time once. The FENLAREX reference is cut down to its trailing digits, and the RP reference
 * is shown as a SHA-256 hex string.
 */
using BrasaRex.Resources;
using BrasaRex.Services;
using BrasaRex.Views.Custom;
using System;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using static BrasaRex.Views.DigitalLending.IFin.IFinConstants;
using static BrasaRex.Views.DigitalLending.IFin.IFinHelper;
using static BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel;
using BrasaRex.Views.DigitalLending.ESignature.ESignatureIConfirmTagConfirmModel;
using Newtonsoft.Json;

namespace BrasaRex.Views.DigitalLending.CustomView
{
    public class DglNDIDCountDown : Grid
    {
        /// <summary>
        /// Each card has its own timer label, styled by its own constructor.
        /// </summary>
        private Label labelTimer = new Label();
        /// <summary>
        /// Both colours read the WarmGrayColor resource when the field is initialised, so
        /// Application.Current.Resources must already hold that key before any card is created.
        /// </summary>
        private Color textColor = (Color)Application.Current.Resources["WarmGrayColor"];
        private Color borderColor = (Color)Application.Current.Resources["WarmGrayColor"];
        /// <summary>
        /// Per card. It decides which property-changed handler responds for this instance.
        /// </summary>
        protected bool _isNDIDAgent = false;
        /// <summary>
        /// Changes to this property are routed to OnIDPDueDateChanged, which acts only for
        /// agent-mode cards.
        /// </summary>
        public static readonly BindableProperty IDPDueDateProperty = BindableProperty.Create(
            "IDPDueDate",
            typeof(DateTime),
            typeof(DglNDIDCountDown),
            null,
            BindingMode.OneWay,
            null,
            OnIDPDueDateChanged);

        /// <summary>
        /// The setter only calls SetValue, so the value reaches the screen only through the change
        /// callback, never through a getter.
        /// </summary>
        public DateTime IDPDueDate
        {
            set { SetValue(IDPDueDateProperty, value); }
        }

        public static readonly BindableProperty IDPCodeProperty = BindableProperty.Create(
            "IDPCode",
            typeof(string),
            typeof(DglNDIDCountDown),
            "025",
            BindingMode.OneWay);

        /// <summary>
        /// Changes to this property are routed to OnIDPTimeoutChanged, which acts only for cards
        /// that are not in agent mode.
        /// </summary>
        public static readonly BindableProperty IDPTimeoutProperty = BindableProperty.Create(
            "IDPTimeout",
            typeof(DateTime),
            typeof(DglNDIDCountDown),
            null,
            BindingMode.OneWay,
            null,
            OnIDPTimeoutChanged);

        public DateTime IDPTimeout
        {
            set { SetValue(IDPTimeoutProperty, value); }
        }

        /// <summary>
        /// Each new value starts its own one-second loop, and a loop started by an earlier value
        /// keeps running until its own stop condition is met. Setting the same value again raises
        /// no change, so it does not start another loop.
        /// </summary>
        private static void OnIDPTimeoutChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglNDIDCountDown)bindable;
            // Agent-mode cards ignore the timeout because their label shows the due date instead.
            if (view._isNDIDAgent || newValue == null) return;
            DateTime timeOut = (DateTime)newValue;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // The remainder is measured against DateTime.Now, so the timeout is compared as
                // local time on every tick.
                TimeSpan timeTick = timeOut.Subtract(DateTime.Now);
                // Uses the whole remainder. Hours and days are folded into the minutes shown.
                if ((int)timeTick.TotalSeconds <= 0)
                {
                    // The cast truncates toward zero, so 0.9 s left already counts as 0 here. The
                    // label then settles on "00 : 00", and returning false stops this loop for
                    // good.
                    view.labelTimer.Text = string.Format("{0:D2} : {1:D2}", 0, 0);
                    return false;
                }

                // For example, 1 h 2 min 5 s left gives TotalMinutes 62.08, truncated to 62, and
                // Seconds 5, so the label reads "62 : 05".
                view.labelTimer.Text = $"{String.Format("{0:D2} : {1:D2}", (int)timeTick.TotalMinutes, timeTick.Seconds)}";

                // The loop keeps ticking only while the current page is one of these two countdown
                // pages. After navigating away, the loop writes once more and then ends, and it
                // starts again only when IDPTimeout changes.
                if (NavigationUtils.GetCurrentPage() is ESignature.ESignatureCountDownPage || NavigationUtils.GetCurrentPage() is ESignatureNewCustomer.NDND.CountDownPage)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Agent-mode cards render the due date a single time, with no timer behind it.
        /// </summary>
        private static void OnIDPDueDateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (DglNDIDCountDown)bindable;
            if (view._isNDIDAgent == false || newValue == null) return;
            DateTime dtIDPTimeout = (DateTime)newValue;

            // The date and time parts come from the extension helpers, and the label joins them as
            // "date - time" followed by a fixed suffix.
            string strDate = dtIDPTimeout.ToDateStringFormatDisplayOnlyThaiBE();
            string strTime = dtIDPTimeout.ToTimeStringFormat(false, false);
            view.labelTimer.Text = $"{strDate} - {strTime} น.";
        }

        /// <summary>
        /// Sets this card's mode flag before anything else, so property changes bound after
        /// construction go to the handler for this mode.
        /// </summary>
        public DglNDIDCountDown(bool isNDIDAgent, string fenlarexReferenceNumber, string rpReferenceNumber)
        {
            _isNDIDAgent = isNDIDAgent;

            Margin = new Thickness(0, 0, 0, 0);
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // The bank name and logo are read from Instance.ESigIDPSelection only once, at
            // construction, so a later change there does not reach an existing card. A null
            // BankNameTH falls back to a fixed placeholder name.
            string strBankNameTH = Instance.ESigIDPSelection.BankNameTH;
            var labelbankName = new Label()
            {
                Text = strBankNameTH ?? "ธนาคารตัวอย่าง",
                BackgroundColor = Color.Transparent,
                Style = (Style)Application.Current.Resources["Style-Label-SubBodyMedium"],
                TextColor = textColor,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var imageBankLogo = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Source = Instance.ESigIDPSelection.CircleImageSource,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };

            var stackBankName = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 20, 0, 0),
                Children =
                {
                    imageBankLogo,
                    labelbankName
                }
            };

            var stackInfo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Children =
                {
                    stackBankName,
                }
            };

            // Agent mode puts a small header above a normal-sized label for the due date. Timer
            // mode uses a bold 60-point label, which the negative top margin pulls up towards the
            // bank row.
            if (isNDIDAgent)
            {
                Label labelTimerHeader = new Label
                {
                    Text = "กรุณาทำรายการภายใน",
                    Style = (Style)Application.Current.Resources["Style-Label-Small"],
                    TextColor = (Color)Application.Current.Resources["BlackColor"],
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 5, 0, 0),
                };

                stackInfo.Children.Add(labelTimerHeader);

                labelTimer.BackgroundColor = Color.Transparent;
                labelTimer.Style = (Style)Application.Current.Resources["Style-Label-Action"];
                labelTimer.TextColor = (Color)Application.Current.Resources["BlackColor"];
                labelTimer.HorizontalTextAlignment = TextAlignment.Center;
                labelTimer.HorizontalOptions = LayoutOptions.FillAndExpand;
                labelTimer.VerticalOptions = LayoutOptions.CenterAndExpand;
                labelTimer.Margin = new Thickness(0, 5, 0, 0);

            }
            else
            {
                labelTimer.BackgroundColor = Color.Transparent;
                labelTimer.Style = (Style)Application.Current.Resources["Style-Label-MainBodyBold"];
                labelTimer.TextColor = (Color)Application.Current.Resources["BlackColor"];
                labelTimer.FontSize = 60;
                labelTimer.HorizontalTextAlignment = TextAlignment.Center;
                labelTimer.HorizontalOptions = LayoutOptions.FillAndExpand;
                labelTimer.VerticalOptions = LayoutOptions.CenterAndExpand;
                labelTimer.Margin = new Thickness(0, -10, 0, 0);
            }

            // The timer label is added after the optional header and before the reference grid.
            // The card therefore reads top to bottom as bank row, header in agent mode only, time
            // label, references.
            stackInfo.Children.Add(labelTimer);

            // Two rows by two columns. Row 0 holds the reference captions and row 1 holds the
            // values, with the FENLAREX reference in column 0 and the hashed RP reference in column 1.
            Grid grid = new Grid()
            {
                Margin = new Thickness(16, 0, 16, 24),
                RowSpacing = 4,
                ColumnSpacing = 8,
                RowDefinitions =
                {
                    new RowDefinition{ Height = 16},
                    new RowDefinition{ Height = GridLength.Auto },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = GridLength.Auto },
                    new ColumnDefinition{ Width = GridLength.Auto },
                }
                ,
                Children =
                {
                        {
                            new Label
                            {
                                Text = IFinResources.esig_countdown_bayref,
                                BackgroundColor = Color.Transparent,
                                Style = (Style)Application.Current.Resources["Style-Label-Countdown-Ref"],
                                TextColor = textColor,
                                HorizontalTextAlignment = TextAlignment.Start,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand
                            },
                            0,0
                        },
                        {
                            new Label
                            {
                                Text = IFinResources.esig_countdown_ndidref,
                                BackgroundColor = Color.Transparent,
                                Style = (Style)Application.Current.Resources["Style-Label-Countdown-Ref"],
                                TextColor = textColor,
                                HorizontalTextAlignment = TextAlignment.Start,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand,

                            },
                            0,1
                        },
                        {
                            new Label
                            {
                                // This label shows only the trailing digit run of the reference,
                                // as produced by FormatCountdownFenlarexRef.
                                Text = FormatCountdownFenlarexRef(fenlarexReferenceNumber),
                                BackgroundColor = Color.Transparent,
                                Style = (Style)Application.Current.Resources["Style-Label-Countdown-Ref"],
                                TextColor = textColor,
                                HorizontalTextAlignment = TextAlignment.Start,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand
                            },
                            1,0
                        },
                        {
                            new Label
                            {
                                // The SHA-256 hex string is always 64 characters when hashing
                                // succeeds, so tail truncation keeps it on one line. A failed hash
                                // leaves this label empty.
                                Text = hashSha256(rpReferenceNumber),
                                BackgroundColor = Color.Transparent,
                                Style = (Style)Application.Current.Resources["Style-Label-Countdown-Ref"],
                                TextColor = textColor,
                                HorizontalTextAlignment = TextAlignment.Start,
                                HorizontalOptions = LayoutOptions.StartAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                LineBreakMode = LineBreakMode.TailTruncation,
                            },
                            1,1
                        },
                }
            };

            stackInfo.Children.Add(grid);

            // The frame carries the warm-gray border and the 8-unit corner radius. Its -5 left
            // margin nudges the whole card left inside the outer grid.
            Frame frame = new Frame()
            {
                BackgroundColor = Color.Transparent,
                Content = stackInfo,
                BorderColor = borderColor,
                CornerRadius = 8,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(-5, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),

            };

            this.AddChild(frame, 1, 1, 1, 1);

        }

        /// <summary>
        /// The hash is computed over the UTF-8 bytes of the input, and each byte becomes two
        /// lowercase hex digits, so byte 0x0A becomes "0a". A null input makes Encoding.GetBytes
        /// throw, and that exception, like any other, is caught and returns an empty string.
        /// </summary>
        private string hashSha256(string rpReferenceNo)
        {
            try
            {
                using (var sha256 = System.Security.Cryptography.SHA256.Create())
                {
                    var hashedBytes = sha256.ComputeHash(Encoding.UTF8.GetBytes(rpReferenceNo));
                    var builder = new StringBuilder();
                    for (int i = 0; i < hashedBytes.Length; i++)
                    {
                        builder.Append(hashedBytes[i].ToString("x2"));
                    }
                    return builder.ToString();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Walks backwards from the last character and collects digits until it meets the first
        /// non-digit or has collected maxLength digits. For example, "AB-12345" gives "12345", and
        /// a 60-digit string gives its last 50 digits.
        /// </summary>
        private string FormatCountdownFenlarexRef(string fenlarexReferenceNumber, int maxLength = 50)
        {
            try
            {
                // When Helper.IsNoValue reports no value, the method returns an empty string
                // rather than the input.
                if (Helper.IsNoValue(fenlarexReferenceNumber)) return "";

                char[] chars = Helper.ObjToStr(fenlarexReferenceNumber).ToCharArray();
                string fenlarexResult = "";

                for (int i = chars.Length - 1; i >= 0; i--)
                {
                    if (!Char.IsDigit(chars[i]))
                        break;

                    // Prepending each character keeps the collected digits in their original
                    // left-to-right order.
                    fenlarexResult = chars[i] + fenlarexResult;
                    if (fenlarexResult.Length >= maxLength)
                        break;
                }

                // With no trailing digit, as in "ABC" or "12X", the method returns the whole input
                // unchanged.
                return Helper.IsNoValue(fenlarexResult) ? fenlarexReferenceNumber : fenlarexResult;
            }
            catch (Exception)
            {
                // Any exception also hands back the input unchanged, so the label never fails to
                // build.
                return fenlarexReferenceNumber;
            }
        }
    }
}

using BrasaRex.DTO;
using BrasaRex.SAL;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.Net.Mime.MediaTypeNames;

namespace BrasaRex.Views.Debenture
{
    [XamlFilePath("Views/Debenture/DebentureRiskAssessmentView.xaml")]
    public partial class DebentureRiskAssessmentView : ContentPage
    {
        public DTO.RiskEntity riskInq;
        public DTO.RiskProfileEntity riskProfile { get; set; }
        public string OpenAccountNo { get; set; }

        private string riskDate;
        public string RiskDate
        {
            get
            {
                return riskDate;
            }
            set
            {
                riskDate = value;
                OnPropertyChanged("RiskDate");
            }
        }

        private string accNo;

        private string accNoDisplay;
        public string AccNoDisplay
        {
            get
            {
                return accNoDisplay;
            }
            set
            {
                accNoDisplay = value;
                OnPropertyChanged("AccNoDisplay");
            }
        }

        private string riskScore;
        public string RiskScore
        {
            get
            {
                return riskScore;
            }
            set
            {
                riskScore = value;
                OnPropertyChanged("RiskScore");
            }
        }

        private string depositsStortTerm;
        public string DepositsStortTerm
        {
            get
            {
                return depositsStortTerm;
            }
            set
            {
                depositsStortTerm = value;
                OnPropertyChanged("DepositsStortTerm");
            }
        }

        private string government;
        public string Government
        {
            get
            {
                return government;
            }
            set
            {
                government = value;
                OnPropertyChanged("Government");
            }
        }

        private string privateSectorBonds;
        public string PrivateSectorBonds
        {
            get
            {
                return privateSectorBonds;
            }
            set
            {
                privateSectorBonds = value;
                OnPropertyChanged("PrivateSectorBonds");
            }
        }

        private string equity;
        public string Equity
        {
            get
            {
                return equity;
            }
            set
            {
                equity = value;
                OnPropertyChanged("Equity");
            }
        }

        private string alternative;
        public string Alternative
        {
            get
            {
                return alternative;
            }
            set
            {
                alternative = value;
                OnPropertyChanged("Alternative");
            }
        }

        private string ShowAccName = "";

        private string riskScore5;

        private string accHolderName;
        public string AccHolderName
        {
            get
            {
                return accHolderName;
            }
            set
            {
                accHolderName = value;
                OnPropertyChanged("AccHolderName");
            }
        }

        private string riskExpire;

        private string riskType;
        public string RiskType
        {
            get
            {
                return riskType;
            }
            set
            {
                riskType = value;
                OnPropertyChanged("RiskType");
            }
        }

        private string fundDescription;
        public string FundDescription
        {
            get
            {
                return fundDescription;
            }
            set
            {
                fundDescription = value;
                OnPropertyChanged("FundDescription");
            }
        }

        private string riskGovernment;
        public string RiskGovernmentText
        {
            get
            {
                return riskGovernment;
            }
            set
            {
                riskGovernment = value;
                OnPropertyChanged("RiskGovernmentText");
            }
        }

        /// <summary>
        /// This is true until the first load has filled the form. See OnAppearing and Loading.
        /// </summary>
        private bool IsFirstLoad { get; set; } = true;
        /// <summary>
        /// The address is built once, when the page is created, from the connection settings
        /// current at that moment.
        /// </summary>
        private string fullPath = PrinoMex.Current.Connection.ServerUrl + PrinoMex.Current.Connection.ServicePath;

        public DTO.TransactionEntity transaction = new TransactionEntity();

        /// <summary>
        /// The profile must be non-null. MainLoadForm reads its members directly, and a null
        /// profile would end in the catch that shows the failure toast.
        /// </summary>
        public DebentureRiskAssessmentView (DTO.RiskProfileEntity RiskProfileInfo)
		{
            this.riskProfile = RiskProfileInfo;

            InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
            // The page is its own binding context, so the XAML binds to the properties below. Each
            // setter raises change notification under its own property name.
            BindingContext = this;
        }

        /// <summary>
        /// This is an async void override, so any exception here, including from the load, is
        /// swallowed by the empty catch and never reaches the caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (IsFirstLoad)
                {
                    // Only the first appearance loads data. Later appearances keep the values
                    // already bound.
                    await Task.Run(Loading);
                }
            }
            catch (Exception)
            {
            }

        }

        private async Task Loading()
        {
            try
            {
                Custom.FullWaitingSign.ShowWaitingSign(this);
                // Loading runs on a pool thread through Task.Run, so every property and control
                // update is posted to the main thread. RemoveWaitingSign below runs as soon as
                // this block is queued, without waiting for it to finish.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MainLoadForm();
                    // This is cleared only after the form has been filled. Returning from a pushed
                    // page then does not reload the data, as long as the first load completed.
                    IsFirstLoad = false;
                    BindingContext = this;
                });
                
                Custom.FullWaitingSign.RemoveWaitingSign(this);
            }
            catch (Exception ex)
            {
                await Services.ErrorUtils.ShowErrorDialog(this, ex);
            }
        }

        async void MainLoadForm()
        {
            try
            {
                    // The date shown is the moment the page loads, not a date read from the
                    // profile.
                    RiskDate = System.DateTime.Now.WriteDate();
                ShowAccName = riskProfile.AccName;
                // The displayed account is the formatted number joined to the account name with a
                // hyphen. The raw number is kept separately in accNo.
                AccNoDisplay = riskProfile.AccNo.CusDisplay()+"-"+ ShowAccName;
                accNo = riskProfile.AccNo;

                // Scores outside 1 to 5, including a null score (Convert.ToInt32 gives 0), show
                // "-" with the prompt text. A non-numeric score throws here, and the catch below
                // shows a request-fail toast instead of the remaining fields.
                if (Convert.ToInt32(riskProfile.RiskScore) < 1 || Convert.ToInt32(riskProfile.RiskScore) > 5)
                {
                    // "-" marks a score that has no assessment behind it, and the explanatory text
                    // asks the user to answer the questions.
                    RiskScore = "-";
                    RiskText.Text = "You haven't answered the risk assessment questions yet. Any recommendation provided to you may not meet your requirements. Please answer the following questions before submitting this form.";
                }
                else
                {
                    RiskScore = riskProfile.RiskScore;
                    // The prompt is cleared so that a valid score never shows alongside it.
                    RiskText.Text = "";
                }

                    // A missing percentage is shown as "0.00%". Double.Parse uses the current
                    // culture, and the format keeps two decimals, so "12.5" becomes "12.50%".
                    DepositsStortTerm = String.Format("{0:0.00}", Double.Parse(riskProfile.Percent1 ?? "0")) + "%";
                    Government = String.Format("{0:0.00}", Double.Parse(riskProfile.Percent2 ?? "0")) + "%";
                    PrivateSectorBonds = String.Format("{0:0.00}", Double.Parse(riskProfile.Percent3 ?? "0")) + "%";
                    Equity = String.Format("{0:0.00}", Double.Parse(riskProfile.Percent4 ?? "0")) + "%";
                    Alternative = String.Format("{0:0.00}", Double.Parse(riskProfile.Percent5 ?? "0")) + "%";

                // Only the first three percentages are added. Convert.ToInt32(decimal) rounds
                // halves to even, so 33.5 gives 34 and 32.5 gives 32. A null value gives 0.
                // RiskShort is hidden only when these three rounded values total exactly 100, for
                // example 20 + 30 + 50.
                int sum = Convert.ToInt32(Convert.ToDecimal(riskProfile.Percent1)) + Convert.ToInt32(Convert.ToDecimal(riskProfile.Percent2)) + Convert.ToInt32(Convert.ToDecimal(riskProfile.Percent3));

                if (sum == 100)
                {
                    RiskShort.IsVisible = false;
                }
                else
                {
                    RiskShort.IsVisible = true;
                }

                // The holder name and SidValue are trimmed and placed on separate lines. A missing
                // part becomes an empty line rather than throwing.
                AccHolderName = ((riskProfile != null && riskProfile.AccHolderName != null) ? riskProfile.AccHolderName.Trim() : "") + System.Environment.NewLine + ((riskProfile != null && riskProfile.SidValue != null) ? riskProfile.SidValue.Trim() : "");

                // A score of "0" gets the prompt text as its fund description. Any other
                // out-of-range score reaches the default case, which sets RiskType to "-" but
                // leaves FundDescription unchanged.
                if (riskProfile.RiskScore != "0")
                {

                    // Each score from 1 to 5 maps to one risk label and one fund description shown
                    // beneath it.
                    switch (Convert.ToInt32(riskProfile.RiskScore))
                    {
                        case 1:
                                RiskType = "Very low risk";
                                FundDescription = @"Very low risk funds are funds that mainly invest in investments with very low risk but low returns. The funds invest in stable and low risk investments such as cash, money market instruments, debts of the government/ agencies backed by the government’s guarantee, unsecured debts whose credit rating has been evaluated by a credit rating agency(investment grade). The price of these instruments is quite stable and they pay a return to the investors regularly. In addition, there are also certain low risk securities whose price is not so stable, such as investments in debentures, subordinated debentures, or other debts with longer duration such as 15 years, or are highly dependent on changes in interest rates, currencies, and/ or commodity prices, such as swap, futures, and/or option contracts covered by the fund’s criteria still considered low risk.
This type of fund typically concentrates its investments in a wide variety of bond instruments that are typically issued by the government according to the BOT’s criteria. The average duration of investments is about 3 - 12 months. These funds generally offer a medium annual return.";
                                break;
                        case 2:
                                RiskType = "Low risk funds";
                                FundDescription = @"Low risk funds or safety funds are funds that mainly invest in investments with overall risk at a low level. The investments range from those with high stability, such as cash, money market instruments, debts of government/ agencies backed by the government’s guarantee, unsecured debts whose credit evaluated by a credit rating agency (investment grade), to those with moderately stable price movement, including perpetual (hybrid) bonds, debentures, subordinated debentures, or other debts which highly depend on changes in interest rates, currencies and/ or commodity prices, such as swap, futures and/ or option contracts, as long as the fund’s criteria can still keep them at a low risk level.
This type of fund typically concentrates its investments in a wide variety of bond instruments that are typically issued by the government according to the BOT’s criteria. The average duration of investments in this type of fund is about 1 - 3 years. Such funds generally offer a moderate annual return.";
                                break;
                        case 3:
                                RiskType = "Moderate risk (All positive return) funds";
                                FundDescription = @"Moderate (All positive return) funds are funds that mainly invest in investments with average overall risk. The investments range from those with stable price movement, such as cash, money market instruments, debts of the government and agencies guaranteed by the government, credit evaluated by a credit rating agency (investment grade), to investments with moderately stable price movement, such as perpetual (hybrid) bonds, debentures, subordinated debentures, debts with longer duration than 3 years, or other debts highly dependent on changes in interest rates, currencies and/ or commodity prices, such as swap, futures and/ or option contracts, as long as the fund’s criteria can still keep them at an average risk level.
This type of fund typically concentrates its investments in a wide variety of bond instruments, mostly debts issued by the government, according to the BOT’s criteria. The average duration of investments in this type of fund is about 3 - 5 years. Such funds generally offer a medium to high annual return.";
                                break;
                        case 4:
                                RiskType = "Moderate risk funds";
                                FundDescription = @"Moderate risk funds are funds that mainly invest in investments with an average total risk level. The investments range from risky investments whose price movements are relatively volatile, such as stock, investments in instruments whose asset bases are stocks, such as mutual funds that invest in stocks, convertible bonds, debentures, debts with longer duration than 3 years, or other debts highly dependent on changes in interest rates, currencies and/ or commodity prices, such as swap, futures and/ or option contracts, as long as the fund’s criteria can still keep them at an average risk level, to low risk investments that provide relatively low returns, such as cash, money market instruments, debts of the government and agencies guaranteed by the government, credit evaluated by a credit rating agency (investment grade).
This type of fund typically concentrates its investments in a wide variety of bonds, stocks, except many funds that are strictly stock funds (may be partially or wholly invested in stocks). The average duration of investments in this type of fund is about 3 - 5 years. Such funds generally offer a medium to high annual return.";
                                break;
                        case 5:
                                RiskType = "High risk funds";
                                FundDescription = @"High risk funds are funds that mainly invest in stable and return-seeking investments. The portfolio may consist of risky investments whose price movements are relatively volatile, such as stock, investments in instruments whose asset bases are stocks, such as mutual funds that invest in stocks, convertible bonds, debentures, debts with longer duration than 3 years, or other debts highly dependent on changes in interest rates, currencies and/ or commodity prices, such as swap, futures and/ or option contracts, as long as the fund’s criteria can still keep them at an average risk level, to low risk investments that provide relatively low returns, such as cash, money market instruments, debts of the government and agencies guaranteed by the government, credit evaluated by a credit rating agency (investment grade).
This type of fund usually concentrates its investments in stock, including sectoral stock funds, index funds and funds investing in international bonds and stocks. The average turnover value of the portfolio is high (over 120%).";
                                break;
                        default:
                                RiskType = "-";
                                break;
                    }

                }
                else
                {
                    RiskType = "-";
                    FundDescription = "You haven't answered the risk assessment questions yet. Any recommendation provided to you may not meet your requirements. Please answer the following questions before submitting this form.";
                }

                // A positive month count makes the expiry relative to today rather than to a
                // stored assessment date. With 12 months, the text shows the date one year from
                // now.
                if (AppSettings.Current.RiskExpireMonth > 0)
                {
                    var riskDateTime = DateTime.Now.AddMonths(AppSettings.Current.RiskExpireMonth).WriteDate();
                    RiskGovernmentText = "Your contract has been achieved. The contract will be valid until " + riskDateTime;
                }
                else
                {
                    RiskGovernmentText = riskInq.RiskDate.DayMonthDateFormYear();
                }

                // When an expiry period is configured, the risk and button areas are hidden, so
                // the new-assessment path is not offered from this screen.
                if (AppSettings.Current.RiskExpireMonth > 0)
                {
                    RiskLayout.IsVisible = false;
                    ButtonLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure while filling the form produces only a generic request-fail toast.
                // Fields set before the failure keep their values.
                Services.PopupUtils.ShowToast(this, Models.MessageTextType.RequestFail);
            }
        }

        private void RiskNew_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Navigation is posted to the main thread. The waiting sign is removed only after
                // the push has completed, because both steps run in the same async delegate.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Custom.FullWaitingSign.ShowWaitingSign(this);
                    // The new assessment page receives the same profile instance this page
                    // displays.
                    await Services.NavigationUtils.PushPageWithoutTabBar(this, new DebentureRiskAssessment(this.riskProfile));
                    Custom.FullWaitingSign.RemoveWaitingSign(this);
                });
            }
            catch (Exception)
            {

            }
        }

        private async void BackButton_Clicked(object sender, EventArgs e)
        {
            // This returns to the page that pushed this one.
            await Services.NavigationUtils.PopPage(this);
        }


    }
}

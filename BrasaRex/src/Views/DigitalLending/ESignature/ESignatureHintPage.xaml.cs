/*
 * Shows a full-screen hint page whose title, detail text and optional bullet text are picked by
 * the HintType given to the constructor. The constructor only stores that type. The texts are
 * filled in on the first OnAppearing through SetInitial, whose property setters raise
 * OnPropertyChanged, and each case then sets the page Title and calls IFinHelper.TagPostPageView.
 * The hardware back button is swallowed, so the close button, which pops the page through
 * NavigationUtils, is the way out.
 */
using System;
using System.Runtime.CompilerServices;
using BrasaRex.Services;
using BrasaRex.Views.DigitalLending.IFin;
using BrasaRex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrasaRex.Views.DigitalLending.ESignature
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class ESignatureHintPage : ContentPage
	{
        /// <summary>
        /// Makes SetInitial run only on the first appearance; without it, the page appearing again
        /// would add more SetBullet views to the bullet rows and tag the page view again.
        /// </summary>
        private bool isLoaded = false;
        /// <summary>
        /// Each setter stores its value and then calls OnPropertyChanged with no argument, which
        /// reports the property's own name as the caller member name.
        /// </summary>
        public string HintBullets { 
            get { return hintBullets;} 
            set 
            { 
                hintBullets = value;
                OnPropertyChanged(); 
            } 
        }
        public string HintDetails { 
            get { return hintDetails;} 
            set 
            { 
                hintDetails = value;
                OnPropertyChanged(); 
            } 
        }
        public string HintTitle { 
            get { return hintTitle; } 
            set 
            { 
                hintTitle = value;
                OnPropertyChanged(); 
            } 
        }

        /// <summary>
        /// The members are numbered from 1, so a value of 0 matches no case in SetInitial and
        /// leaves every text unset.
        /// </summary>
        public enum HintType
        {
            PositionHint = 1,
            DivisionHint = 2,
            IncomeHint = 3,
            OtherIncomeHint = 4,
            PaymentByMySelf = 5,
            LoanRequestHint = 6,
            InstallmentHint = 7
        }

		public ESignatureHintPage (HintType _hintType)
		{
			InitializeComponent ();
            // With the navigation bar hidden and back presses swallowed, CloseButton_Clicked is
            // the only exit.
            NavigationPage.SetHasNavigationBar(this, false);
            // The type is only stored here, and SetInitial reads it on the first OnAppearing.
            hintType = _hintType;
        }

        private HintType hintType;
        private string hintTitle;
        private string hintDetails;
        private string hintBullets;

        /// <summary>
        /// These are set only in the PaymentByMySelf case, when they are added to the LabelBullet1
        /// and LabelBullet2 rows.
        /// </summary>
        private SetBullet setBullet1;
        private SetBullet setBullet2;

        /// <summary>
        /// Every case sets Title before calling TagPostPageView(this), so that call receives the
        /// case's Title.
        /// </summary>
        void SetInitial()
        {
            switch (hintType)
            {
                case HintType.PositionHint:
                    HintTitle = IFinResources.esig_hintposition_title;
                    HintDetails = IFinResources.esig_hintposition;
                    HintBullets = string.Empty;
                    Title = "HintPosition";
                    IFinHelper.TagPostPageView(this);
                    break;
                case HintType.DivisionHint:
                    HintTitle = IFinResources.esig_hintdivision_title;
                    HintDetails = IFinResources.esig_hintdivision;
                    HintBullets = string.Empty;
                    Title = "HintDivision";
                    IFinHelper.TagPostPageView(this);
                    break;
                case HintType.IncomeHint:
                    HintTitle = IFinResources.esig_income;
                    HintDetails = IFinResources.esig_hintincome;
                    HintBullets = string.Empty;
                    Title = "HintIncome";
                    IFinHelper.TagPostPageView(this);
                    break;
                case HintType.OtherIncomeHint:
                    HintTitle = IFinResources.esig_otherincome;
                    HintDetails = IFinResources.esig_hintotherincome1;
                    HintBullets = IFinResources.esig_hintotherincome2;
                    Title = "HintOtherIncome";
                    IFinHelper.TagPostPageView(this);
                    break;
                // This case leaves HintBullets unset. Instead it hides LabelBullet0 and fills two
                // bullet rows directly, each with a title label and a SetBullet child built with 5
                // and 3 respectively.
                case HintType.PaymentByMySelf:
                    HintTitle = IFinResources.esig_bankaccount_bymyself_radio;
                    HintDetails = IFinResources.esig_loanpayment_details1;
                    LabelBullet0.IsVisible = false;
                    LabelBulletTitle1.Text = IFinResources.esig_loanpayment_details2;
                    setBullet1 = new SetBullet(5);
                    LabelBullet1.Children.Add(setBullet1);
                    LabelBulletTitle2.Text = IFinResources.esig_loanpayment_details4;
                    setBullet2 = new SetBullet(3);
                    LabelBullet2.Children.Add(setBullet2);
                    Title = "HintPaymentByMyself";
                    IFinHelper.TagPostPageView(this);
                    break;
                // The texts in this case and in InstallmentHint are literals in the code, not
                // IFinResources entries.
                case HintType.LoanRequestHint:
                    HintTitle = "วงเงินอนุมัติสูงสุด";
                    HintDetails = "วงเงินอนุมัติสูงสุด คำนวณจาก 5 เท่าของรายได้ แต่ไม่เกิน 2 ล้านบาท";
                    HintBullets = string.Empty;
                    Title = "HintLoanRequest";
                    IFinHelper.TagPostPageView(this);
                    break;
                case HintType.InstallmentHint:
                    HintTitle = "ระยะเวลาผ่อน";
                    HintDetails = "คำนวณจากอายุผู้ขอสินเชื่อและระยะเวลาผ่อนชำระขั้นต่ำ 12 เดือน รวมกันต้องไม่เกิน 60 ปี";
                    HintBullets = string.Empty;
                    Title = "HintInstallmentPerMonth";
                    IFinHelper.TagPostPageView(this);
                    break;
            }
        }

        #region protected function
        protected override void OnAppearing()
        {
            if(!isLoaded)
            {
                SetInitial();
                isLoaded = true;
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the hardware back button leaves the
        /// page open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
        #endregion

        #region button clicked
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            NavigationUtils.PopPage(this);
        }
        #endregion
    }
}

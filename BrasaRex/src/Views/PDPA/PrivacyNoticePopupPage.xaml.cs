/*
 * Shows a privacy notice as a popup built from a ShowResultEntity. The constructor picks
 * one-button or two-button mode from whether the notice has a link, loads the XAML, binds the page
 * to itself and then adds header and body text into contentLayout. The hardware back button is
 * ignored, so the popup closes only through its close and OK buttons, which both remove it from
 * the popup stack. The more-detail button opens the notice link through Launcher.
 */
using BrasaRex.DTO.PDPA;
using BrasaRex.Services;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrasaRex.Views.PDPA
{
    public partial class PrivacyNoticePopupPage : PopupPage
    {
        /// <summary>
        /// Source data for the page; it may be null, so every read goes through null-conditional
        /// access.
        /// </summary>
        private readonly ShowResultEntity showResult;

        public bool IsShowOneButton { get; set; } // Read + Write

        public bool IsShowTwoButton   // Read only
        {
            // Always the inverse of IsShowOneButton, so exactly one of the two button layouts is
            // visible.
            get { return !IsShowOneButton; }
        }

        /// <summary>
        /// Read once when the page is constructed and later passed as the animate flag when the
        /// popup is removed.
        /// </summary>
        private readonly bool isAnimationEnabled = DependencyService.Get<IAnimationService>().IsAnimationEnabled();

        public PrivacyNoticePopupPage(ShowResultEntity showResult)
        {
            this.showResult = showResult;
            // Runs before the bindings exist, so the mode values are already set when
            // BindingContext is assigned.
            InitializeBindingData();
            InitializeComponent();
            BindingContext = this;
            // Must follow InitializeComponent, because contentLayout is created there.
            InitializeContentBody();
        }

        /// <summary>
        /// https://github.com/rotorgames/Rg.Plugins.Popup/wiki/Page-Renderer
        /// </summary>
        protected override bool OnBackButtonPressed()  // To disable this action, please override like this :
        {
            // Returning true marks the back press as handled, so it does not close the popup.
            return true;
        }

        /// <summary>
        /// กำหนดโหมดปุ่มของ UI ตามลิงก์รายละเอียดเพิ่มเติม
        /// </summary>
        private void InitializeBindingData()
        {
            // A missing, empty or whitespace link, including a null showResult, gives one-button
            // mode; for example, a Link of " " shows one button.
            if (string.IsNullOrWhiteSpace(showResult?.PrivacyNotice?.Link))
            {
                SetToOneButtonMode();
            }
            else
            {
                SetToTwoButtonMode();
            }
        }

        /// <summary>
        /// สร้าง TextView สำหรับ Header และ Content ขึ้นมา
        /// </summary>
        private void InitializeContentBody()
        {
            // การประกาศความเป็นส่วนตัว
            PDPAHelper.AddContentWithCustomTag(contentLayout, showResult?.PrivacyNotice?.HeaderSyrorel, PDPAHelper.SpanFontType.Dalviro, new Thickness(22, 0, 22, 6), "lblPrivacyNoticeHeader");

            // เรื่องที่ 1, 2, 3...
            PDPAHelper.AddContentWithCustomTag(contentLayout, showResult?.PrivacyNotice?.BodySyrorel, PDPAHelper.SpanFontType.ThongTerm, new Thickness(22, 0, 22, 30), "lblPrivacyNoticeBody");
        }

        // ปุ่มกดปิด
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            ClosePage();
        }

        // ปุ่มกดปิดของโหมด 2 ปุ่มด้านล่าง
        private void OkButton_Clicked(object sender, EventArgs e)
        {
            ClosePage();
        }

        /// <summary>
        /// ฟังก์ชันปิดหน้านี้
        /// </summary>
        private void ClosePage()
        {
            // Both close handlers call this method; the Contains check skips removal when this
            // page is not on the popup stack.
            if (PopupNavigation.Instance.PopupStack.Contains(this))
            {
                PopupNavigation.Instance.RemovePageAsync(this, isAnimationEnabled);  // ทำความสะอาดตัวเองด้วย
            }
        }

        // ปุ่มแสดงรายละเอียดเพิ่มเติม
        private void MoreDetailButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                string link = showResult?.PrivacyNotice?.Link;
                // Without a link the tap does nothing; any exception thrown while building or
                // opening the URI is caught and ignored.
                if (!string.IsNullOrWhiteSpace(link))
                {
                    Launcher.OpenAsync(PDPAHelper.GetValidUri(link));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// เซตเป็น UI แบบ 1 ปุ่ม และเปลี่ยน Binding สำหรับ Content 1 ปุ่ม
        /// </summary>
        private void SetToOneButtonMode()
        {
            IsShowOneButton = true;
            OnButtonModeChanged();
        }

        /// <summary>
        /// เซตเป็น UI แบบ 2 ปุ่ม และเปลี่ยน Binding สำหรับ Content 2 ปุ่ม
        /// </summary>
        private void SetToTwoButtonMode()
        {
            IsShowOneButton = false;
            OnButtonModeChanged();
        }

        private void OnButtonModeChanged()
        {
            // Both names are raised because IsShowTwoButton has no backing field and changes only
            // through IsShowOneButton.
            OnPropertyChanged(nameof(IsShowOneButton)); // https://stackoverflow.com/questions/284812/why-onpropertychanged-pass-property-name-as-parameters-in-wpf
            OnPropertyChanged(nameof(IsShowTwoButton));
        }
    }
}

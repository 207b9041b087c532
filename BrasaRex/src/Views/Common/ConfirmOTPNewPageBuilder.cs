/*
 * Collects settings for a ConfirmOTPNewPage through chained setters, each storing one value and
 * returning the same builder, then Build passes them to the page's constructor.
 */
using BrasaRex.Views.Custom;
using BrasaRex.Views.TermsPolicy;
using System;

namespace BrasaRex.Views.Common
{
    public class ConfirmOTPNewPageBuilder
    {
        private String titlePageHeader;
        private String otpReference;
        private ConfirmOTPCallbackNew callback;
        /// <summary>
        /// Defaults to Normal, so a page built without SetMode uses that flow. String fields left
        /// unset reach the page as null.
        /// </summary>
        SyrorelOTPBox.OTPFlow mode = SyrorelOTPBox.OTPFlow.Normal;
        private String firstpin;
        private String mobileNo;
        private Boolean thaiOnly = false;
        private String otpNote;

        /// <summary>
        /// Each call creates a new page from the current field values, so one builder can yield
        /// several pages, and later setter calls leave earlier pages unchanged.
        /// </summary>
        public ConfirmOTPNewPage Build()
        {
            // The first argument and the last two flags are fixed to null and false. OtpNote is
            // assigned only after the constructor has run.
            return new ConfirmOTPNewPage(null, titlePageHeader, otpReference, callback, mode, firstpin, mobileNo, thaiOnly, false, false) { OtpNote = otpNote };
        }

        public ConfirmOTPNewPageBuilder SetTitlePageHeader(String titlePageHeader)
        {
            this.titlePageHeader = titlePageHeader;
            return this;
        }

        public ConfirmOTPNewPageBuilder SetOtpReference(String otpReference)
        {
            this.otpReference = otpReference;
            return this;
        }

        public ConfirmOTPNewPageBuilder SetCallback(ConfirmOTPCallbackNew callback)
        {
            this.callback = callback;
            return this;
        }

        public ConfirmOTPNewPageBuilder SetMode(SyrorelOTPBox.OTPFlow mode)
        {
            this.mode = mode;
            return this;
        }

        public ConfirmOTPNewPageBuilder SetFirstPin(String firstpin)
        {
            this.firstpin = firstpin;
            return this;
        }

        public ConfirmOTPNewPageBuilder SetMobileNo(String mobileNo)
        {
            this.mobileNo = mobileNo;
            return this;
        }

        public ConfirmOTPNewPageBuilder SetThaiOnly(Boolean thaiOnly)
        {
            this.thaiOnly = thaiOnly;
            return this;
        }

        public ConfirmOTPNewPageBuilder SetOtpNote(String otpNote)
        {
            this.otpNote = otpNote;
            return this;
        }
    }
}

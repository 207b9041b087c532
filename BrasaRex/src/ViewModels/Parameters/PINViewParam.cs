/*
 * Parameters carrying an OTP flow mode, a reference number, a mobile number and a ClosePage
 * handler; no transaction is passed to the base.
 */
using System;
using BrasaRex.DTO;
using BrasaRex.ViewModels.Base;
using static BrasaRex.Views.Custom.SyrorelOTPBox;

namespace BrasaRex.ViewModels.Parameters
{
    public class PINViewParam : BaseViewParam
    {
        public OTPFlow PINFlow { get; set; }

        public String RefNo { get; set; }
        public String MobileNo { get; set; }

        /// <summary>
        /// A public field rather than an event, so any holder can assign or invoke it directly.
        /// </summary>
        public EventHandler ClosePage;

        public PINViewParam() : base(null)
        {
            
          
        }
    }
}

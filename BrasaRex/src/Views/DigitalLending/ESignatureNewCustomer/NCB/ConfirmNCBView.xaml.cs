/*
 * Fills an NCB consent confirmation panel from the e-signature data held by the shared
 * IFinSaveDraftModel instance. The constructor loads the XAML, writes the applicant's name,
 * citizen ID, birth date and phone into labels, then sets the consent reference, timestamp and
 * visibility flags as bindable properties. BindingContext is set to the view itself in a finally
 * block, so XAML bindings resolve even if reading the draft throws. The isScreenShot argument
 * toggles the logo and separator lines.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BrasaRex.Controls;
using BrasaRex.Views.DigitalLending.IFin;
using static Xamarin.Forms.Application;
using Newtonsoft.Json;
using BrasaRex.APIs;

namespace BrasaRex.Views.DigitalLending.ESignatureNewCustomer.NCB
{
	public partial class ConfirmNCBView : Grid
	{
        /// <summary>
        /// Backs the flag for the NCB reference and timestamp rows; it starts false and the
        /// constructor sets it true only when both consent values are present.
        /// </summary>
        private bool isVisibleNCBRefAndDate = false;
        public bool IsVisibleNCBRefAndDate
        {
            get => isVisibleNCBRefAndDate;
            set
            {
                isVisibleNCBRefAndDate = value;
                // Raising the change by name lets bound XAML elements refresh when the constructor
                // assigns this after InitializeComponent.
                OnPropertyChanged("IsVisibleNCBRefAndDate");
            }
        }
        private string ncbReferenceNo;
        public string NCBReferenceNo
        {
            get => ncbReferenceNo;
            set
            {
                ncbReferenceNo = value;
                OnPropertyChanged("NCBReferenceNo");
            }
        }
        /// <summary>
        /// Starts false; the constructor copies isScreenShot into it, so separator lines appear
        /// only in screenshot mode.
        /// </summary>
        private bool isShowSeparateLine = false;
        public bool IsShowSeparateLine
        {
            get => isShowSeparateLine;
            set
            {
                isShowSeparateLine = value;
                OnPropertyChanged("IsShowSeparateLine");
            }
        }
        private string ncbTimeStamp;
        public string NCBTimeStamp
        {
            get => ncbTimeStamp;
            set
            {
                ncbTimeStamp = value;
                OnPropertyChanged("NCBTimeStamp");
            }
        }
        /// <summary>
        /// Each of these getter-only properties returns a string equal to its own name; with
        /// BindingContext set to this view, XAML can bind to them.
        /// </summary>
        public string GridConfirmNCBView { get; } = "GridConfirmNCBView";
        public string ImgDalviroBackground { get; } = "ImgDalviroBackground";
        public string ImgDalviro { get; } = "ImgDalviro";
        public string LblHeader1 { get; } = "LblHeader1";
        public string LblHeader2 { get; } = "LblHeader2";
        public string LblSubTitle { get; } = "LblSubTitle";
        public string LblFullName1 { get; } = "LblFullName1";
        public string LblFullName2 { get; } = "LblFullName2";
        public string BoxViewFullNameSeparateLine { get; } = "BoxViewFullNameSeparateLine";
        public string LblDOB1 { get; } = "LblDOB1";
        public string LblDOB2 { get; } = "LblDOB2";
        public string BoxViewDOBSeparateLine { get; } = "BoxViewDOBSeparateLine";
        public string LblCitizenId1 { get; } = "LblCitizenId1";
        public string LblCitizenId2 { get; } = "LblCitizenId2";
        public string BoxViewCitizenIdSeparateLine { get; } = "BoxViewCitizenIdSeparateLine";
        public string LblMobile1 { get; } = "LblMobile1";
        public string LblMobile2 { get; } = "LblMobile2";
        public string BoxViewMobileSeparateLine { get; } = "BoxViewMobileSeparateLine";
        public string LblTimeStamp1 { get; } = "LblTimeStamp1";
        public string LblTimeStamp2 { get; } = "LblTimeStamp2";
        public string BoxViewTimeStampSeparateLine { get; } = "BoxViewTimeStampSeparateLine";
        public string LblRefNo1 { get; } = "LblRefNo1";
        public string LblRefNo2 { get; } = "LblRefNo2";
        public string BoxViewRefNoSeparateLine { get; } = "BoxViewRefNoSeparateLine";
        public string LblLoanName1 { get; } = "LblLoanName1";
        public string LblLoanName2 { get; } = "LblLoanName2";
        public string BoxViewLoanNameSeparateLine { get; } = "BoxViewLoanNameSeparateLine";
        public string LblNCBConditionHeader1 { get; } = "LblNCBConditionHeader1";
        public string LblNCBConditionDetails1 { get; } = "LblNCBConditionDetails1";
        public string LblNCBConditionHeader2 { get; } = "LblNCBConditionHeader2";
        public string LblNCBConditionDetails2 { get; } = "LblNCBConditionDetails2";
        public string LblNCBConditionHeader3 { get; } = "LblNCBConditionHeader3";
        public string LblNCBConditionDetails3 { get; } = "LblNCBConditionDetails3";
        public string LblNCBConditionHeader4 { get; } = "LblNCBConditionHeader4";
        public string LblNCBConditionDetails4 { get; } = "LblNCBConditionDetails4";
        public string LblNCBConditionHeader5 { get; } = "LblNCBConditionHeader5";
        public string LblNCBConditionDetails5 { get; } = "LblNCBConditionDetails5";
        public string LblNCBTimeStamp1 { get; } = "LblNCBTimeStamp1";
        public string LblNCBTimeStamp2 { get; } = "LblNCBTimeStamp2";
        public string LblNCBRefNo1 { get; } = "LblNCBRefNo1";
        public string LblNCBRefNo2 { get; } = "LblNCBRefNo2";
        public string LblNCBRemark1 { get; } = "LblNCBRemark1";
        public string LblNCBRemark2 { get; } = "LblNCBRemark2";

        public ConfirmNCBView(bool isScreenShot = false)
		{
			try
            {
                // Must run first, because named elements such as MainLogoInScreenShot and
                // LabelFullName are null until the XAML is loaded.
                InitializeComponent();

                this.MainLogoInScreenShot.IsVisible = isScreenShot;

                this.IsShowSeparateLine = isScreenShot;


                // The title "นางสาว" is replaced by the shorter "น.ส."; any other title value
                // passes through unchanged.
                var th_Title_Name = BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name == "นางสาว" ? "น.ส." : BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Title_Name;
                // Title, first name and last name are joined with single spaces and the result
                // goes through Helper.Trim.
                LabelFullName.Text = Helper.Trim($"{th_Title_Name} {BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_First_Name} {BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Th_Last_Name}");
                LabelCitizenID.Text = Helper.FormatCitizenID(BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Id_No);
                LabelDOB.Text = BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Birth_Date.ToDateStringFormatDisplayOnlyThaiBE();
                LabelPhoneNumber.Text = Helper.FormatMobile(BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Phone);

                // Held locally so the null check below and the formatting use the same value.
                var ncbTimestamp = BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Date;
                this.NCBReferenceNo = Helper.Trim(BrasaRex.Views.DigitalLending.IFin.IFinSaveDraftModel.Instance.ESignSaveAllDataModel.Ncb_Consent_Model);

                // Needs both a non-null consent date and a reference that Helper.IsNoValue does
                // not reject; otherwise IsVisibleNCBRefAndDate stays false and NCBTimeStamp stays
                // null.
                if(ncbTimestamp != null && !Helper.IsNoValue(this.NCBReferenceNo))
                {
                    this.IsVisibleNCBRefAndDate = true;
                    // The Thai BE date and the time string are joined with one space; the flag is
                    // set before the text, and both raise change notifications.
                    this.NCBTimeStamp = Helper.Trim($"{ncbTimestamp.ToDateStringFormatDisplayOnlyThaiBE()} {ncbTimestamp.ToTimeStringFormat(true, false)}");
                }
            }
            catch (Exception ex)
            {
                // An exception from reading the draft or formatting is logged and swallowed, so
                // the view still appears with whatever labels were set before the failure.
                Helper.DebugError(this, ex);
            }
            finally
            {
     
                // Runs on success and on failure, after all properties are assigned, so bindings
                // pick up the final values, including the fixed name strings.
                this.BindingContext = this;
            }
		}
    }
}

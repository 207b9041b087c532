/*
 * Describes one digital lending application as received in JSON, and adds read-only display
 * properties that a view can bind to. Those properties pick Thai or English text from
 * Helper.IsEngLanguage. They pick between IFinResources and DigitalLendingResources labels from
 * IsIFin, which JSON never fills, so calling code must set IsIFin after deserializing for the iFin
 * labels to appear. Two image properties derive a card image from ApplyType through
 * Helper.ConvertToDigitalLendingType, and both are kept out of JSON.
 */
using BrasaRex.Helpers;
using BrasaRex.Helpers.Exceptions;
using BrasaRex.Resources;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace BrasaRex.DTO.DigitalLending
{
    public class DGLApplicationEntity : BaseEntity
    {

        /// <summary>
        /// These are the values for Flag; a new instance starts with Flag_SubmitAppOnProcess.
        /// </summary>
        [JsonIgnore]
        public const string Flag_SubmitAppOnProcess = "SubmitAppOnProcess";
        [JsonIgnore]
        public const string Flag_SubmitApp = "SubmitApp";

        public string DGLAppId { get; set; }
        public int ApplyType { get; set; }
        public string AppStatus { get; set; }
        public string AppStatusDescTH { get; set; }
        public string AppStatusDescEN { get; set; }
        public string FenlarexRefNo { get; set; }
        public DateTime? ApplyDate { get; set; }
        public DateTime? DecisionDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public DateTime? FundedDate { get; set; }
        public string ProductNameEN { get; set; }
        public string ProductNameTH { get; set; }
        public string ProductImg { get; set; }
        public bool? IsRequireDoc { get; set; }
        public bool PickupAtBranch { get; set; }
        public string LinkBranchEN { get; set; }
        public string LinkBranchTH { get; set; }
        public string ZENVARORefID { get; set; }

        public string SMFAppRecordID { get; set; }
        public string SMFRefID { get; set; }
        public string SMFDocReqId { get; set; }

        public string BranchNo { get; set; }
        public bool IsSignedDocument { get; set; }
        public long? TransactionId { get; set; }

        /// <summary>
        /// Excluded from JSON, so it is false on every deserialized instance until code sets it.
        /// When it is true, the display properties below switch to IFinResources labels and Thai
        /// text, whatever the app language.
        /// </summary>
        [JsonIgnore]
        public bool IsIFin { get; set; }

        //Special
        public string LinkBranch
        {
            get
            {
                // The language is checked on each read, so the value follows a language switch
                // without reloading the entity.
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? LinkBranchEN : LinkBranchTH;
            }
        }

        public DateTime? ApplyDateFormat
        {
            get
            {
                return null;
            }
        }

        public DateTime? DecisionDateFormat
        {
            get
            {
                return null;
            }
        }

        public DateTime? ApprovedDateFormat
        {
            get
            {
                return null;
            }
        }

        public DateTime? FundedDateFormat
        {
            get
            {
                return null;
            }
        }

        public string AppStatusDescDisplay
        {
            get
            {
                // The iFin branch always uses the Thai description. For example, with IsIFin
                // false, English active and AppStatusDescEN set to S, the result is the
                // DigitalLendingResources label, then ": ", then S.
                if (IsIFin)
                {
                    return IFinResources.appstatuspage_current_status + ": " + AppStatusDescTH;
                }
                return BrasaRex.Views.DigitalLending.Helper.IsEngLanguage ? (DigitalLendingResources.digital_lending_current_status + ": " + AppStatusDescEN) : (DigitalLendingResources.digital_lending_current_status + ": " + AppStatusDescTH);
            }
        }

        public string ProductNameDisplay
        {
            get
            {
                // iFin products always show the Thai name; other products show the English name
                // only when the app language is English.
                if (IsIFin)
                {
                    return ProductNameTH;
                }
                if (!BrasaRex.Views.DigitalLending.Helper.IsEngLanguage)
                {
                    return ProductNameTH;
                }
                return ProductNameEN;
            }
        }

        public string ApplyDateDisplay
        {
            get
            {
                if (IsIFin)
                {
                    // ApplyDate is nullable and is passed straight to ToDateTimeStringFormat, so
                    // how a missing date renders depends on that helper.
                    return IFinResources.appstatuspage_submit + " " + ExtentionStaticClass.ToDateTimeStringFormat(ApplyDate, true, false);

                }
                return DigitalLendingResources.digital_lending_submit + " " + ExtentionStaticClass.ToDateTimeStringFormat(ApplyDate, true, false);
            }
        }

        public string FenlarexRefNoDisplay
        {
            get
            {
                // A null FenlarexRefNo concatenates as empty, which leaves just the label and a
                // trailing space.
                if (IsIFin)
                {
                    return IFinResources.appstatuspage_application_no + " " + FenlarexRefNo;
                }
                return DigitalLendingResources.digital_lending_application_no + " " + FenlarexRefNo;
            }
        }

        [JsonIgnore]
        public ImageSource ProductImageSource
        {
            get
            {
                // Recomputed from ApplyType on every read; JsonIgnore keeps the ImageSource out of
                // serialized output.
                return ImageSource.FromResource(BrasaRex.Views.DigitalLending.Helper.GetDefaultCardImage(BrasaRex.Views.DigitalLending.Helper.ConvertToDigitalLendingType(ApplyType)));
            }
        }

        [JsonIgnore]
        public WebViewSource WebViewSourceImage
        {
            get
            {
                // Passes ProductImg together with the native default card image for the same
                // ApplyType, so it follows the same ApplyType mapping as ProductImageSource.
                return BrasaRex.Views.DigitalLending.Helper.GetWebViewSourceImage(ProductImg, BrasaRex.Views.DigitalLending.Helper.GetDefaultCardImageNative(
                                BrasaRex.Views.DigitalLending.Helper.ConvertToDigitalLendingType(ApplyType)));
            }
        }

        public DocumentList DocumentList { get; set; }
        public DGLPLoanReasonList DGLPLoanReasonList { get; set; }

        /// <summary>
        /// A new instance starts with Flag_SubmitAppOnProcess; a Flag value in incoming JSON
        /// replaces it.
        /// </summary>
        public string Flag { get; set; } = Flag_SubmitAppOnProcess;

        /// <summary>
        /// ApplyType numbers of an application: P is the personal loan (iFin), 1, the same number
        /// as a loan in Helper.ConvertToDigitalLendingType.
        /// </summary>
        public enum Type
        {
            P = 1,
        }
    }
}

/*
 * Carries the fields of one push notification as a mutable data holder, with a static Current slot
 * for sharing one instance across the app.
 */
namespace BrasaRex.SAL
{
    public class PushNotificationInfo
    {
        /// <summary>
        /// A single static slot; assigning it replaces the previous notification for every reader.
        /// </summary>
        public static PushNotificationInfo Current { get; set; }

        /// <summary>
        /// String constants whose names match the DglAppFlow property; this class itself never
        /// assigns or compares them.
        /// </summary>
        public const string DGL_APP_FLOW_OF_ESIGN = "esign";
        public const string DGL_APP_FLOW_OF_ESIGN_ICONFIRM = "esign-iconfirm";
        public const string DGL_APP_FLOW_OF_ESIGN_APP_STATUS = "esign-app-status";

        public string Body { get; set; }
        public string Title { get; set; }
        public string Category { get; set; }
        public string NotificationType { get; set; }
        public int NotificationID { get; set; }
        /// <summary>
        /// Nullable, so an unset value reads as null, not zero.
        /// </summary>
        public int? PushGoto { get; set; }

        public string LeadRefNo { get; set; }
        public string ProductCode { get; set; }

        public string IDPRefNo { get; set; }
        public string PushToPayToken { get; set; }

        public string DVPToken { get; set; }
        public string EPayAuthenType { get; set; }
        public string EPayQrRefKey { get; set; }

        public int SwiftStatus { get; set; }
        public string TranCode { get; set; }

        public string BillAlertreferenceID { get; set; }
        public string DglAppFlow { get; set; }
        public string DglRefNo { get; set; }
        public DTO.RTPTransactionEntity RTPEntity { get; set; }
    }
}

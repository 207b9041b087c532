/*
 * Holds one announcement content record as a plain property bag. Each public property reads and
 * writes its own private field with no checks, conversion or side effects, so setting one never
 * changes another.
 */
namespace FENLAREX.SYROREL.DTO
{
    public class AnnounceContentEntity : BrasaRex.DTO.BaseEntity
    {
        private int _contentDetailID;
        private int _contentPageID;
        private int _contentTypeID;
        private string _contentDesc;
        /// <summary>
        /// Message text is kept in separate TH and EN fields, and nothing in this class picks one
        /// by language.
        /// </summary>
        private string _contentMsgTH;
        private string _contentMsgEN;
        /// <summary>
        /// ActionType is a raw int, and no enum or range is enforced here.
        /// </summary>
        private int _actionType;
        /// <summary>
        /// Seq is stored as given; this class neither sorts by it nor checks it for duplicates.
        /// </summary>
        private int _seq;
        private bool _isActive;
        private string _contentURL_TH;
        private string _contentURL_EN;
        /// <summary>
        /// The condition string is stored verbatim and is not parsed here.
        /// </summary>
        private string _addCondition;
        private bool _isAccept;       
        /// <summary>
        /// The version is a string, so it is not compared numerically here.
        /// </summary>
        private string _contentVersion;
        private int _custAction;

        public int ContentDetailID
        {
            get { return this._contentDetailID; }
            set { this._contentDetailID = value; }
        }
        public int ContentPageID
        {
            get { return this._contentPageID; }
            set { this._contentPageID = value; }
        }
        public int ContentTypeID
        {
            get { return this._contentTypeID; }
            set { this._contentTypeID = value; }
        }
        public string ContentDesc
        {
            get { return this._contentDesc; }
            set { this._contentDesc = value; }
        }
        public string ContentMsgTH
        {
            get { return this._contentMsgTH; }
            set { this._contentMsgTH = value; }
        }
        public string ContentMsgEN
        {
            get { return this._contentMsgEN; }
            set { this._contentMsgEN = value; }
        }
        public int ActionType
        {
            get { return this._actionType; }
            set { this._actionType = value; }
        }
        public int Seq
        {
            get { return this._seq; }
            set { this._seq = value; }
        }
        public bool IsActive
        {
            get { return this._isActive; }
            set { this._isActive = value; }
        }
        public string ContentURL_TH
        {
            get { return this._contentURL_TH; }
            set { this._contentURL_TH = value; }
        }
        public string ContentURL_EN
        {
            get { return this._contentURL_EN; }
            set { this._contentURL_EN = value; }
        }      
        public string AddCondition
        {
            get { return this._addCondition; }
            set { this._addCondition = value; }
        }
        public bool IsAccept
        {
            get { return this._isAccept; }
            set { this._isAccept = value; }
        }
        public string ContentVersion
        {
            get { return this._contentVersion; }
            set { this._contentVersion = value; }
        }
        public int CustAction
        {
            get { return this._custAction; }
            set { this._custAction = value; }
        }

        /// <summary>
        /// The empty constructor leaves ints at zero, bools false and strings null.
        /// </summary>
        public AnnounceContentEntity() { 

        }
    }
}

/*
 * Carries one piece of web content with Thai and English variants of its subject, title, detail,
 * PDF, HTML, image and KMAHTML paths, plus file names, temporary values, ordering, dates and
 * approval data. Every property is a plain get and set over a private field, with no validation,
 * notification or derived value, so whatever is assigned comes back unchanged. Most value-type
 * fields are nullable, so null means not set; ContentID and IsPublished are not nullable. Several
 * property names differ from their fields, such as Language over _lang, which matters to any code
 * that maps by name.
 */
using System;

namespace BrasaRex.DTO
{
    /// <summary>
    /// Derives from BaseEntity and adds only the fields and properties below.
    /// </summary>
    public class WebContentEntity : BaseEntity
    {
        /// <summary>
        /// A plain int, so an unassigned entity reports ContentID 0 rather than null.
        /// </summary>
        private int _contentID;
        private int? _contentType;
        private int? _subType;
        private bool? _showPrint;
        private int? _sendTo;
        private decimal? _faqOrder;
        private bool? _isActive;
        private bool? _isDeleted;
        /// <summary>
        /// Non-nullable, unlike _isActive and _isDeleted, so it reads false until set.
        /// </summary>
        private bool _isPublished;
        private int? _contentState;
        private int? _order;
        private string _subjectThai;
        private string _subjectEnglish;
        private string _titleThai;
        private string _TitleEnglish;
        private string _detailThai;
        private string _detailEnglish;
        private string _description;
        private string _pdfPathThai;
        private string _pdfPathEnglish;
        private string _htmlPathThai;
        private string _htmlPathEnglish;
        private string _imagePathThai;
        private string _imagePathEnglish;
        private string _version;
        private string _createBy;
        private string _updateBy;
        private string _approveName;
        private string _reason;
        private string _lovName;
        private string _subTypeName;
        private string _subTypeNameTH;
        private string _stateName;
        private string _tmpImage;
        private string _tmpPDF;
        private string _tmpHTML;
        private string _tmpHTML2;
        private string _lang;
        private string _fileNamePDF;
        private string _fileNameHTML;
        private string _fileNameKMAHTML;
        private string _fileNameHTML2;
        private string _fileNameImage;
        private string _oldFile1;
        private string _oldFile2;
        private DateTime? _effecDate;
        private DateTime? _expireDate;
        private DateTime? _createDate;
        private DateTime? _updateDate;
        /// <summary>
        /// Raw HTML bytes per language, held apart from the HTML path strings.
        /// </summary>
        private byte[] _htmlTH;
        private byte[] _htmlEN;
        private string _fundCode;
        private string _fundGroup;
        private string _kmahtmlPathThai;
        private string _kmahtmlPathEnglish;
        private string _kmatmpHTML;
        /// <summary>
        /// OldFile1 and OldFile2 are stored as given; nothing in the class relates them to the
        /// current file name or path properties.
        /// </summary>
        public string OldFile1
        {
            get { return _oldFile1; }
            set { _oldFile1 = value; }
        }
        public string OldFile2
        {
            get { return _oldFile2; }
            set { _oldFile2 = value; }
        }

        /// <summary>
        /// Exposes _lang; because the property and field names differ, a mapper working from
        /// property names sees Language.
        /// </summary>
        public string Language
        {
            get { return _lang; }
            set { _lang = value; }
        }
        public string FileNameImage
        {
            get { return _fileNameImage; }
            set { _fileNameImage = value; }
        }
        /// <summary>
        /// The file name, Temp and Path properties for the same format are independent, so
        /// assigning one does not update the others.
        /// </summary>
        public string FileNamePDF
        {
            get { return _fileNamePDF; }
            set { _fileNamePDF = value; }
        }

        public string FileNameHTML
        {
            get { return _fileNameHTML; }
            set { _fileNameHTML = value; }
        }

        public string FileNameHTML2
        {
            get { return _fileNameHTML2; }
            set { _fileNameHTML2 = value; }
        }
        public string TempImage
        {
            get { return _tmpImage; }
            set { _tmpImage = value; }
        }
        public string TempHTML
        {
            get { return _tmpHTML; }
            set { _tmpHTML = value; }
        }

        public string TempHTML2
        {
            get { return _tmpHTML2; }
            set { _tmpHTML2 = value; }
        }

        public string TempPDF
        {
            get { return _tmpPDF; }
            set { _tmpPDF = value; }
        }

        public int ContentID
        {
            get { return _contentID; }
            set { _contentID = value; }
        }
        public int? ContentType
        {
            get { return _contentType; }
            set { _contentType = value; }
        }

        public int? SubType
        {
            get { return _subType; }
            set { _subType = value; }
        }
        /// <summary>
        /// SubjectTH and SubjectEN read _subjectThai and _subjectEnglish; the TH and EN suffixes
        /// pair with the Thai and English fields throughout.
        /// </summary>
        public string SubjectTH
        {
            get { return _subjectThai; }
            set { _subjectThai = value; }
        }
        public string SubjectEN
        {
            get { return _subjectEnglish; }
            set { _subjectEnglish = value; }
        }
        public string TitleThai
        {
            get { return _titleThai; }
            set { _titleThai = value; }
        }
        public string TitleEnglish
        {
            get { return _TitleEnglish; }
            set { _TitleEnglish = value; }
        }
        public string DetailThai
        {
            get { return _detailThai; }
            set { _detailThai = value; }
        }
        public string DetailEnglish
        {
            get { return _detailEnglish; }
            set { _detailEnglish = value; }
        }
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        public string PDFPathTH
        {
            get { return _pdfPathThai; }
            set { _pdfPathThai = value; }
        }
        public string PDFPathEN
        {
            get { return _pdfPathEnglish; }
            set { _pdfPathEnglish = value; }
        }

        public string HTMLPathTH
        {
            get { return _htmlPathThai; }
            set { _htmlPathThai = value; }
        }

        public string HTMLPathEN
        {
            get { return _htmlPathEnglish; }
            set { _htmlPathEnglish = value; }
        }
        public string ImagePathTH
        {
            get { return _imagePathThai; }
            set { _imagePathThai = value; }
        }

        public string ImagePathEN
        {
            get { return _imagePathEnglish; }
            set { _imagePathEnglish = value; }
        }
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        /// <summary>
        /// Reads _showPrint; as a bool? it has three states, and null is distinct from false, so
        /// callers that need a yes or no must choose how to treat null.
        /// </summary>
        public bool? IsShowPrint
        {
            get { return _showPrint; }
            set { _showPrint = value; }
        }

        public int? SendTo
        {
            get { return _sendTo; }
            set { _sendTo = value; }
        }
        /// <summary>
        /// FAQOrder is a decimal and Order is an int; both are nullable and independent, and
        /// neither is set from the other.
        /// </summary>
        public decimal? FAQOrder
        {
            get { return _faqOrder; }
            set { _faqOrder = value; }
        }
        public int? Order
        {
            get { return _order; }
            set { _order = value; }
        }
        public bool? IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }
        /// <summary>
        /// Exposes _isDeleted under the name IsDelete; like IsActive, it can be null.
        /// </summary>
        public bool? IsDelete
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }
        public int? ContentState
        {
            get { return _contentState; }
            set { _contentState = value; }
        }

        /// <summary>
        /// No check ties EffectiveDate to ExpireDate, so an expiry earlier than the effective date
        /// is accepted as is.
        /// </summary>
        public DateTime? EffectiveDate
        {
            get { return _effecDate; }
            set { _effecDate = value; }
        }
        public DateTime? ExpireDate
        {
            get { return _expireDate; }
            set { _expireDate = value; }
        }
        public DateTime? CreateDate
        {
            get { return _createDate; }
            set { _createDate = value; }
        }
        /// <summary>
        /// Create and update values are plain strings and nullable dates, and none is filled
        /// automatically; CreateDate stays null until assigned.
        /// </summary>
        public string CreateBy
        {
            get { return _createBy; }
            set { _createBy = value; }
        }
        public DateTime? UpdateDate
        {
            get { return _updateDate; }
            set { _updateDate = value; }
        }
        /// <summary>
        /// Exposes _approveName as Approver.
        /// </summary>
        public string Approver
        {
            get { return _approveName; }
            set { _approveName = value; }
        }
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }
        public string UpdateBy
        {
            get { return _updateBy; }
            set { _updateBy = value; }
        }
        public string LovName
        {
            get { return _lovName; }
            set { _lovName = value; }
        }
        public string SubTypeName
        {
            get { return _subTypeName; }
            set { _subTypeName = value; }
        }
        public string SubTypeNameTH
        {
            get { return _subTypeNameTH; }
            set { _subTypeNameTH = value; }
        }
        public string StateName
        {
            get { return _stateName; }
            set { _stateName = value; }
        }
        public bool IsPublished
        {
            get { return _isPublished; }
            set { _isPublished = value; }
        }

        public string FundCode
        {
            get { return _fundCode; }
            set { _fundCode = value; }
        }
        /// <summary>
        /// The getter returns the stored array itself and the setter keeps the caller's array, with
        /// no copy either way, so changing the array changes the entity's data.
        /// </summary>
        public byte[] HTMLDataTH
        {
            get { return _htmlTH; }
            set { _htmlTH = value; }
        }
        public byte[] HTMLDataEN
        {
            get { return _htmlEN; }
            set { _htmlEN = value; }
        }
        public string FundGroup
        {
            get { return _fundGroup; }
            set { _fundGroup = value; }
        }

        /// <summary>
        /// KMAHTMLPathTH and KMAHTMLPathEN use their own fields, separate from HTMLPathTH and
        /// HTMLPathEN, so setting one pair leaves the other unchanged.
        /// </summary>
        public string KMAHTMLPathTH
        {
            get { return _kmahtmlPathThai; }
            set { _kmahtmlPathThai = value; }
        }
        public string KMAHTMLPathEN
        {
            get { return _kmahtmlPathEnglish; }
            set { _kmahtmlPathEnglish = value; }
        }
        /// <summary>
        /// Reads _kmatmpHTML, which is kept apart from TempHTML and TempHTML2.
        /// </summary>
        public string TempKMAHTML
        {
            get { return _kmatmpHTML; }
            set { _kmatmpHTML = value; }
        }

        public string FileNameKMAHTML
        {
            get { return _fileNameKMAHTML; }
            set { _fileNameKMAHTML = value; }
        }
    }
}

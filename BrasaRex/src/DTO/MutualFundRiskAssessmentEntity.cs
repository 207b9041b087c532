/*
 * Models risk-assessment questionnaires in two shapes, plus their containers.
 * MutualFundRiskAssessmentEntity is a flat question with number QNo, up to six choices and a
 * remark, each in Thai and English. QuestionRiskEntity adds subject and topic numbers, a
 * multi-choice flag and picture URLs, with four choices per language. QuestionRiskList carries the
 * questions with an answers object and a result object, all created in its constructor, while
 * MutualFundRiskAssessmentList leaves its list null until assigned.
 */
using System.Collections.Generic;


namespace BrasaRex.DTO
{
    public class MutualFundRiskAssessmentEntity : BaseEntity
    {
        /// <summary>
        /// The empty constructor sets nothing, so every string starts null, QNo at 0 and Status at
        /// null.
        /// </summary>
        public MutualFundRiskAssessmentEntity()
        {
        }
        public string Choice3EN { get; set; }
        public string RemarkEN { get; set; }
        public string Choice6TH { get; set; }
        public string Choice6EN { get; set; }
        public string Choice5TH { get; set; }
        public string Choice5EN { get; set; }
        public string Choice4TH { get; set; }
        public string Choice4EN { get; set; }
        public string Choice3TH { get; set; }
        /// <summary>
        /// Status is nullable, so absence reads as null rather than 0.
        /// </summary>
        public int? Status { get; set; }
        public string Choice2TH { get; set; }
        public string Choice2EN { get; set; }
        public string Choice1TH { get; set; }
        public string Choice1EN { get; set; }
        public string QuestionTH { get; set; }
        public string QuestionEN { get; set; }
        /// <summary>
        /// QNo is non-nullable, so an unset question number reads as 0.
        /// </summary>
        public int QNo { get; set; }
        public string RemarkTH { get; set; }

    }

    public class QuestionRiskEntity : BaseEntity
    {
        #region variable
        /// <summary>
        /// The three numbers are plain ints defaulting to 0; they are set independently, and
        /// nothing here checks that a question's subject and topic numbers agree.
        /// </summary>
        private int _questionNo;
        private int _subjectNo; 
        private int _topicNo;

        private string _questionTH;
        private string _subjectTH;
        private string _topicTH;
        private string _choice1TH;
        private string _choice2TH;
        private string _choice3TH;
        private string _choice4TH;

        /// <summary>
        /// The English fields mirror the Thai ones above field for field; there are only four
        /// choices per language, against six on MutualFundRiskAssessmentEntity.
        /// </summary>
        private string _questionEN;
        private string _subjectEN;
        private string _topicEN;
        private string _choice1EN;
        private string _choice2EN;
        private string _choice3EN;
        private string _choice4EN;

        /// <summary>
        /// Defaults to false when not assigned.
        /// </summary>
        private bool _multichoice;
        private string _urlPictureQuestionTH;
        private string _urlPictureQuestionEN;

		#endregion
		#region property

		public int QuestionNo
        {
            get { return _questionNo; }
            set { _questionNo = value; }
        }
        public int SubjectNo
        {
            get{ return _subjectNo;}
            set { _subjectNo = value; }
        }
        public int TopicNo
        {
            get { return _topicNo; }
            set { _topicNo = value; }
        }
        public string QuestionEN
        {
            get{ return _questionEN;}
            set { _questionEN = value; }
        }
        public string SubjectEN
        {
            get { return _subjectEN; }
            set { _subjectEN = value; }
        }
        public string TopicEN
        {
            get{ return _topicEN;}
            set { _topicEN = value; }
        }
        public string Choice1EN
        {
            get { return _choice1EN; }
            set { _choice1EN = value; }
        }
        public string Choice2EN
        {
            get { return _choice2EN; }
            set { _choice2EN = value; }
        }
        public string Choice3EN
        {
            get { return _choice3EN; }
            set { _choice3EN = value; }
        }
        public string Choice4EN
        {
            get { return _choice4EN; }
            set { _choice4EN = value; }
        }
        public string QuestionTH
        {
            get { return _questionTH; }
            set { _questionTH = value; }
        }
        public string SubjectTH
        {
            get { return _subjectTH; }
            set { _subjectTH = value; }
        }
        public string TopicTH
        {
            get { return _topicTH; }
            set { _topicTH = value; }
        }
        public string Choice1TH
        {
            get { return _choice1TH; }
            set { _choice1TH = value; }
        }
        public string Choice2TH
        {
            get { return _choice2TH; }
            set { _choice2TH = value; }
        }
        public string Choice3TH
        {
            get { return _choice3TH; }
            set { _choice3TH = value; }
        }
        public string Choice4TH
        {
            get { return _choice4TH; }
            set { _choice4TH = value; }
        }
        public bool MultiChoice
        {
            get { return _multichoice; }
            set { _multichoice = value; }
        }
        public string UrlPictureQuestionTH
        {
            get { return _urlPictureQuestionTH; }
            set { _urlPictureQuestionTH = value; }
        }
        public string UrlPictureQuestionEN
        {
            get { return _urlPictureQuestionEN; }
            set { _urlPictureQuestionEN = value; }
        }
		#endregion
    }

    public class QuestionRiskList : TotalRecords
    {
        #region variable
        private List<QuestionRiskEntity> _risk;
        private MFAOInfoEntity _ansrisk;
        private ResultEntity _contorl;
		#endregion
		#region Constructor

		/// <summary>
		/// All three members are created here, so Questions starts empty and Answers and Contorl
		/// start as fresh default objects rather than null.
		/// </summary>
		public QuestionRiskList()
		{
			_risk = new List<QuestionRiskEntity>();
			_ansrisk = new MFAOInfoEntity();
			_contorl = new ResultEntity();
		}
		#endregion
		#region property
		public List<QuestionRiskEntity> Questions
		{
			get { return _risk; }
			set { _risk = value; }
		}
		/// <summary>
		/// Answers and Contorl are replaced wholesale by their setters, which also accept null.
		/// </summary>
		public MFAOInfoEntity Answers
		{
			get { return _ansrisk; }
			set { _ansrisk = value; }
		}
		public ResultEntity Contorl
		{
			get { return _contorl; }
			set { _contorl = value; }
		}
		#endregion
	}

	public class MutualFundRiskAssessmentList : TotalRecords
    {
		#region Constructor
		/// <summary>
		/// Unlike QuestionRiskList, this constructor creates nothing, so Assessment stays null
		/// until assigned and must be checked before use.
		/// </summary>
		public MutualFundRiskAssessmentList()
        {
        }
		#endregion
		#region Property
		public List<MutualFundRiskAssessmentEntity> Assessment { get; set; }
		#endregion
	}
}

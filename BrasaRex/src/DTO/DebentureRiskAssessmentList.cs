/*
 * Defines DebentureQuestionRiskEntity, a second shape of the risk question with the same fields as
 * DebentureRiskAssessmentEntity but stored in private backing fields, and two list wrappers built
 * on TotalRecords. DebentureQuestionRiskList keeps questions in Questions, which starts empty, and
 * a separate Assessment list that starts null. DebentureRiskAssessmentList keeps
 * DebentureRiskAssessmentEntity items in an Assessment list that also starts null. Nothing here
 * converts between the two entity types.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class DebentureQuestionRiskEntity : BaseEntity
    {
        private int _questionNo;
        private string _questionTH;
        private string _questionEN;

        private int _subjectNo;
        private string _subjectTH;
        private string _subjectEN;

        private int _toppicNo;
        private string _toppicTH;
        private string _toppicEN;

        private string _remarkTH;
        private string _remarkEN;

        private string _choice1TH;
        private string _choice2TH;
        private string _choice3TH;
        private string _choice4TH;

        private string _choice1EN;
        private string _choice2EN;
        private string _choice3EN;
        private string _choice4EN;

        private int? _STATUS;


        /// <summary>
        /// Its backing field is shared with QNo.
        /// </summary>
        public int QuestionNo
        {
            get { return _questionNo; }
            set { _questionNo = value; }
        }

        /// <summary>
        /// Alias for QuestionNo: both read and write _questionNo, so setting QNo = 5 makes
        /// QuestionNo 5 as well, and the other way round; data using either name fills the same
        /// number, and QNo matches the name DebentureRiskAssessmentEntity uses.
        /// </summary>
        public int QNo
        {
            get { return QuestionNo; }
            set { QuestionNo = value; }
        }

        public int SubjectNo
        {
            get { return _subjectNo; }
            set { _subjectNo = value; }
        }

        public int ToppicNo
        {
            get { return _toppicNo; }
            set { _toppicNo = value; }
        }

        public string QuestionEN
        {
            get { return _questionEN; }
            set { _questionEN = value; }
        }

        public string SubjectEN
        {
            get { return _subjectEN; }
            set { _subjectEN = value; }
        }

        public string ToppicEN
        {
            get { return _toppicEN; }
            set { _toppicEN = value; }
        }

        public string RemarkEN
        {
            get { return _remarkEN; }
            set { _remarkEN = value; }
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

        public string ToppicTH
        {
            get { return _toppicTH; }
            set { _toppicTH = value; }
        }

        public string RemarkTH
        {
            get { return _remarkTH; }
            set { _remarkTH = value; }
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

        /// <summary>
        /// The nullable backing field _STATUS keeps an absent status as null instead of 0.
        /// </summary>
        public int? Status
        {
            get { return _STATUS; }
            set { _STATUS = value; }
        }
    }

    public class DebentureQuestionRiskList : TotalRecords
    {
        /// <summary>
        /// Backing list for Questions, created in the constructor; the Questions setter can replace
        /// it, including with null.
        /// </summary>
        private List<DebentureQuestionRiskEntity> _risk;
              
        public DebentureQuestionRiskList()
        {
            _risk = new List<DebentureQuestionRiskEntity>();
        }
        public List<DebentureQuestionRiskEntity> Questions
        {
            get { return _risk; }
            set { _risk = value; }
        }

        /// <summary>
        /// Unlike Questions, this list is not created in the constructor, so it is null until
        /// assigned.
        /// </summary>
        public List<DebentureQuestionRiskEntity> Assessment { get; set; }
    }

    public class DebentureRiskAssessmentList : TotalRecords
    {
        public DebentureRiskAssessmentList()
        {
        }

        /// <summary>
        /// Null after construction because the constructor creates no list; check it before
        /// iterating.
        /// </summary>
        public List<DebentureRiskAssessmentEntity> Assessment { get; set; }
    }
}

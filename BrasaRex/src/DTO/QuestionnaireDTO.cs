/*
 * Shapes for a questionnaire. Question and QuestionAnswerItem form a simple view model with
 * choices and a selected value. QuestionEntity, QuestionList, AnswerChoiceEntity and
 * AnswerChoiceList carry questionnaire rows with Thai and English text, answer values and
 * per-choice scores. Each QuestionEntity creates its own AnswerChoiceList, so its choices start
 * empty rather than null. AnswerChoiceEntity raises PropertyChanged for its two selection flags
 * and picks its display text by the current app language. The FATCA types are a separate list of
 * questions with Thai and English text and descriptions.
 */
using System;
using System.Collections.Generic;
using BrasaRex.SAL;
using BrasaRex.SAL.Enums;
using BrasaRex.SAL.LocalDB;

namespace BrasaRex.DTO
{
    public class Question
    {
        public string Title { get; set; }
        public int QuestionNo { get; set; }
        public QuestionAlignment Alignment { get; set; }
        public List<QuestionAnswerItem> Items { get; set; }
        /// <summary>
        /// Stored as a plain string; nothing in this class ties it to an entry in Items.
        /// </summary>
        public string SelectedValue { get; set; }
    }

    public class QuestionAnswerItem
    {
        public string Title { get; set; }
        public string Value { get; set; }
    }

    public class QuestionEntity : BaseEntity
    {
        public int QUESTIONNAIR_ID { get; set; }
        public int QUESTIONNAIR_VERSION_ID { get; set; }
        public string QUESTIONNAIR_CODE { get; set; }
        public string QUESTIONNAIR_CONTENT_TH { get; set; }
        public string QUESTIONNAIR_CONTENT_EN { get; set; }
        public string ANSWER_TYPE { get; set; }
        public int QUESTIONNAIR_ARRANGE { get; set; }
        public int PAGE_NO { get; set; }
        public int PV_WEALTH_PATH_FLAG { get; set; }
        public int PMT_WEALTH_PATH_FLAG { get; set; }
        public string CREATED_BY { get; set; }
        public string EDITED_BY { get; set; }
        public string APPROVED_BY { get; set; }
        public DateTime? CREATED_DATE { get; set; }
        public DateTime? EDITED_DATE { get; set; }
        public DateTime? APPROVED_DATE { get; set; }
        public int? ANSWER_ID { get; set; }
        public string ANSWER_VALUE { get; set; }
        public string SUB1_ANSWER_VALUE { get; set; }
        public string SUB1_TYPE { get; set; }
        public string SUB2_ANSWER_VALUE { get; set; }
        public string SUB2_TYPE { get; set; }
        public int goal { get; set; }
        public bool GOAL_FLAG { get; set; }

        /// <summary>
        /// Created with the entity so callers can add choices without a null check; a caller can
        /// still set it to null.
        /// </summary>
        public AnswerChoiceList answerChoiceList { get; set; } = new AnswerChoiceList();
    }

    public class QuestionList : TotalRecords
    {
        private List<QuestionEntity> _questions;
        private int _QUESTIONNAIR_VERSION_ID;
        private string _QUESTIONNAIR_VERSION_CONTENT_EN;
        private string _QUESTIONNAIR_VERSION_CONTENT_TH;

        public QuestionList()
        {
            // Questions starts empty; the version fields stay 0 or null until set.
            _questions = new List<QuestionEntity>();
        }

        public List<QuestionEntity> Questions { get { return _questions; } set { _questions = value; } }
        public int QUESTIONNAIR_VERSION_ID { get { return _QUESTIONNAIR_VERSION_ID; } set { _QUESTIONNAIR_VERSION_ID = value; } }
        public string QUESTIONNAIR_VERSION_CONTENT_EN { get { return _QUESTIONNAIR_VERSION_CONTENT_EN; } set { _QUESTIONNAIR_VERSION_CONTENT_EN = value; } }
        public string QUESTIONNAIR_VERSION_CONTENT_TH { get { return _QUESTIONNAIR_VERSION_CONTENT_TH; } set { _QUESTIONNAIR_VERSION_CONTENT_TH = value; } }
        public bool IsStart {get;set;}
    }

    /// <summary>
    /// Implements INotifyPropertyChanged by hand. Only IsChoose and IsNoneChoose raise the event,
    /// so changes to any other property are not announced.
    /// </summary>
    public class AnswerChoiceEntity : BaseEntity, System.ComponentModel.INotifyPropertyChanged
    {
        private bool _IsChoose;
        public bool IsChoose
        {
            get
            {
                return _IsChoose;
            }
            set
            {
                _IsChoose = value;
                // Fires on every set, even when the value is unchanged, so handlers must tolerate
                // repeated notices.
                NotifyPropertyChanged("IsChoose");
            }
        }
        private bool _IsNoneChoose;
        public bool IsNoneChoose
        {
            get
            {
                return _IsNoneChoose;
            }
            set
            {
                _IsNoneChoose = value;
                NotifyPropertyChanged("IsNoneChoose");
            }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            // Raises the event only when a handler is attached, which avoids invoking a null
            // delegate when no view is bound.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public int? ANSWER_ID { get; set; }
        public int? QUESTIONNAIR_VERSION_ID { get; set; }
        public int? QUESTIONNAIR_ID { get; set; }
        public string CHOICE_CONTENT_TH { get; set; }
        public string CHOICE_CONTENT_EN { get; set; }
        public decimal? CONDITION_START { get; set; }
        public decimal? CONDITION_UNTIL { get; set; }
        public int? CHOICE_ARRANGE { get; set; }
        /// <summary>
        /// SCORE01 through SCORE15 are fifteen separate nullable scores per choice, one property
        /// each.
        /// </summary>
        public int? SCORE01 { get; set; }
        public int? SCORE02 { get; set; }
        public int? SCORE03 { get; set; }
        public int? SCORE04 { get; set; }
        public int? SCORE05 { get; set; }
        public int? SCORE06 { get; set; }
        public int? SCORE07 { get; set; }
        public int? SCORE08 { get; set; }
        public int? SCORE09 { get; set; }
        public int? SCORE10 { get; set; }
        public int? SCORE11 { get; set; }
        public int? SCORE12 { get; set; }
        public int? SCORE13 { get; set; }
        public int? SCORE14 { get; set; }
        public int? SCORE15 { get; set; }
        public string CREATED_BY { get; set; }
        public string EDITED_BY { get; set; }
        public string APPROVED_BY { get; set; }
        public DateTime? CREATED_DATE { get; set; }
        public DateTime? EDITED_DATE { get; set; }
        public DateTime? APPROVED_DATE { get; set; }
        public string QUESTIONNAIR_CODE { get; set; }
        public string AnswerValue { get; set; }
        /// <summary>
        /// Returns Thai content when PrinoMex.Current.Language is exactly "th", and English for any
        /// other value, including a different casing. It is computed on each read and never
        /// announced through PropertyChanged, so a language switch appears only when a view reads
        /// it again.
        /// </summary>
        public string DisplayAnswerTextPropertyChanged => PrinoMex.Current.Language == "th" ? CHOICE_CONTENT_TH : CHOICE_CONTENT_EN;
        /// <summary>
        /// Maps a missing CHOICE_ARRANGE to 0. For example, arranges null, 2 and 1 give keys 0, 2
        /// and 1, so an unset choice ranks the same as one explicitly set to 0.
        /// </summary>
        public int OrderBy => CHOICE_ARRANGE.GetValueOrDefault(0);
        public string SUB1_CONTENT_TH { get; set; }
        public string SUB1_CONTENT_EN { get; set; }
        public string SUB1_TYPE { get; set; }
        public string SUB2_CONTENT_TH { get; set; }
        public string SUB2_CONTENT_EN { get; set; }
        public string SUB2_TYPE { get; set; }
        /// <summary>
        /// Sub1AnswerValue, Sub1Type, Sub2AnswerValue and Sub2Type sit beside SUB1_TYPE and
        /// SUB2_TYPE; nothing here keeps the pairs in step.
        /// </summary>
        public string Sub1AnswerValue { get; set; }
        public string Sub1Type { get; set; }
        public string Sub2AnswerValue { get; set; }
        public string Sub2Type { get; set; }

        public bool GOAL_FLAG { get; set; }
    }

    public class AnswerChoiceList : TotalRecords
    {
        private List<AnswerChoiceEntity> _answerChoices;
        public AnswerChoiceList()
        {
            _answerChoices = new List<AnswerChoiceEntity>();
            // Both lines leave a fresh empty list in the backing field; this one goes through the
            // setter and replaces the list from the line above.
            AnswerChoices = new List<AnswerChoiceEntity>();
        }

        public List<AnswerChoiceEntity> AnswerChoices { get { return _answerChoices; } set { _answerChoices = value; } }
    }

    public class QuestionFATCAEntity : BaseEntity
    {
        private int _QKey;
        private string _questionTH;
        private string _questionEN;
        private string _descrTH;
        private string _descrEN;

        /// <summary>
        /// Exposes _QKey under the name QustionKey, which is the name callers must use.
        /// </summary>
        public int QustionKey { get { return _QKey; } set { _QKey = value; } }
        public string QuestionTH { get { return _questionTH; } set { _questionTH = value; } }
        public string QuestionEN { get { return _questionEN; } set { _questionEN = value; } }
        public string DescrTH { get { return _descrTH; } set { _descrTH = value; } }
        public string DescrEN { get { return _descrEN; } set { _descrEN = value; } }

        public string DetailID { get; set; }
    }

    public class QuestionFATCAList : TotalRecords
    {
        private List<QuestionFATCAEntity> _FATCA;

        public QuestionFATCAList()
        {
            // QuestionsFATCA starts as an empty list.
            _FATCA = new List<QuestionFATCAEntity>();
        }

        public List<QuestionFATCAEntity> QuestionsFATCA { get { return _FATCA; } set { _FATCA = value; } }
    }
}

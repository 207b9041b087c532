/*
 * Request body for a suitability profile call. It carries profile and account ids, function and
 * question types, and the user, branch, channel, date and time as strings. The risk and knowledge
 * answers are string arrays, each with its answer date. Every property wraps a private field with
 * no checks or conversion.
 */
namespace BrasaRex.DTO
{
    public class RequestNewSuitEntity
    {
        string _profileId;
        string _accountNo;
        string _functionCode;
        string _questionType;
        string _accountType;
        string _userId;
        string _userBranch;
        string _date;
        string _time;
        string _channel;
        /// <summary>
        /// The answer arrays stay null until set, and the property hands out the same array, so
        /// editing its elements changes this request.
        /// </summary>
        string[] _riskAnswerNo;
        string _riskAnswerDate;
        string[] _knowledgeAnswerNo;
        string _knowledgeAnswerDate;

        public string profileId { get => _profileId; set => _profileId = value; }
        public string accountNo { get => _accountNo; set => _accountNo = value; }
        public string functionCode { get => _functionCode; set => _functionCode = value; }
        public string questionType { get => _questionType; set => _questionType = value; }
        public string accountType { get => _accountType; set => _accountType = value; }
        public string userId { get => _userId; set => _userId = value; }
        public string userBranch { get => _userBranch; set => _userBranch = value; }
        public string date { get => _date; set => _date = value; }
        public string time { get => _time; set => _time = value; }
        public string channel { get => _channel; set => _channel = value; }
        public string[] riskAnswerNo { get => _riskAnswerNo; set => _riskAnswerNo = value; }
        public string riskAnswerDate { get => _riskAnswerDate; set => _riskAnswerDate = value; }
        public string[] knowledgeAnswerNo { get => _knowledgeAnswerNo; set => _knowledgeAnswerNo = value; }
        public string knowledgeAnswerDate { get => _knowledgeAnswerDate; set => _knowledgeAnswerDate = value; }
    }
}

/*
 * Result of a suitability profile call, held as a flat set of string fields with no logic. For
 * both risk and knowledge it keeps the answer numbers as a string array, the user, branch, date,
 * time and channel for both the add and the change, and the answer and expiry dates. Risk also
 * carries a score, an investor type and low and high levels. It ends with the account name, a
 * return code, a message code and two description texts.
 */
namespace BrasaRex.DTO
{
    public class ResponseNewSuitEntity : BaseEntity
    {
        /// <summary>
        /// The profile id as returned in the response; nothing here compares it with the request's
        /// profileId.
        /// </summary>
        string _returnProfileId;
        /// <summary>
        /// Arrays are handed out as they are, so edits to their elements affect this object; they
        /// stay null until set.
        /// </summary>
        string[] _riskAnswerNo;
        string _addRiskUserId;
        string _addRiskUserBr;
        /// <summary>
        /// Dates and times are separate strings with no parsing, so ordering or comparing them
        /// depends on the format the caller receives.
        /// </summary>
        string _addRiskDate;
        string _addRiskTime;
        string _addRiskChannel;
        /// <summary>
        /// The Add and Change fields are separate sets, so an add and a later change each keep
        /// their own user, branch, date, time and channel.
        /// </summary>
        string _changeRiskUserId;
        string _changeRiskUserBr;
        string _changeRiskDate;
        string _changeRiskTime;
        string _changeRiskChannel;
        string _riskAnswerDate;
        string _riskExpireDate;
        /// <summary>
        /// RiskScore is text, so numeric checks need a parse first; compared as strings, "9" sorts
        /// after "10".
        /// </summary>
        string _riskScore;
        string _investorType;
        /// <summary>
        /// RiskLevelLo and RiskLevelHi are strings too, so a range check against them must parse
        /// both ends first.
        /// </summary>
        string _riskLevelLo;
        string _riskLevelHi;
        string[] _knowledgeAnswerNo;
        string _addKnowledgeUserId;
        string _addKnowledgeUserBr;
        string _addKnowledgeDate;
        string _addKnowledgeTime;
        string _addKnowledgeChannel;
        string _changeKnowledgeUserId;
        string _changeKnowledgeUserBr;
        string _changeKnowledgeDate;
        string _changeKnowledgeTime;
        string _changeKnowledgeChannel;
        string _knowledgeAnswerDate;
        string _knowledgeExpireDate;
        string _accountName;
        /// <summary>
        /// ReturnCode and ReturnMessageCode are separate strings; nothing here maps either to
        /// success or failure, so callers decide what each value means.
        /// </summary>
        string _returnCode;
        string _returnMessageCode;
        string _returnMessageDesc1;
        string _returnMessageDesc2;

        public string ReturnProfileId { get => _returnProfileId; set => _returnProfileId = value; }
        public string[] RiskAnswerNo { get => _riskAnswerNo; set => _riskAnswerNo = value; }
        public string AddRiskUserId { get => _addRiskUserId; set => _addRiskUserId = value; }
        public string AddRiskUserBr { get => _addRiskUserBr; set => _addRiskUserBr = value; }
        public string AddRiskDate { get => _addRiskDate; set => _addRiskDate = value; }
        public string AddRiskTime { get => _addRiskTime; set => _addRiskTime = value; }
        public string AddRiskChannel { get => _addRiskChannel; set => _addRiskChannel = value; }
        public string ChangeRiskUserId { get => _changeRiskUserId; set => _changeRiskUserId = value; }
        public string ChangeRiskUserBr { get => _changeRiskUserBr; set => _changeRiskUserBr = value; }
        public string ChangeRiskDate { get => _changeRiskDate; set => _changeRiskDate = value; }
        public string ChangeRiskTime { get => _changeRiskTime; set => _changeRiskTime = value; }
        public string ChangeRiskChannel { get => _changeRiskChannel; set => _changeRiskChannel = value; }
        public string RiskAnswerDate { get => _riskAnswerDate; set => _riskAnswerDate = value; }
        public string RiskExpireDate { get => _riskExpireDate; set => _riskExpireDate = value; }
        public string RiskScore { get => _riskScore; set => _riskScore = value; }
        public string InvestorType { get => _investorType; set => _investorType = value; }
        public string RiskLevelLo { get => _riskLevelLo; set => _riskLevelLo = value; }
        public string RiskLevelHi { get => _riskLevelHi; set => _riskLevelHi = value; }
        public string[] KnowledgeAnswerNo { get => _knowledgeAnswerNo; set => _knowledgeAnswerNo = value; }
        public string AddKnowledgeUserId { get => _addKnowledgeUserId; set => _addKnowledgeUserId = value; }
        public string AddKnowledgeUserBr { get => _addKnowledgeUserBr; set => _addKnowledgeUserBr = value; }
        public string AddKnowledgeDate { get => _addKnowledgeDate; set => _addKnowledgeDate = value; }
        public string AddKnowledgeTime { get => _addKnowledgeTime; set => _addKnowledgeTime = value; }
        public string AddKnowledgeChannel { get => _addKnowledgeChannel; set => _addKnowledgeChannel = value; }
        public string ChangeKnowledgeUserId { get => _changeKnowledgeUserId; set => _changeKnowledgeUserId = value; }
        public string ChangeKnowledgeUserBr { get => _changeKnowledgeUserBr; set => _changeKnowledgeUserBr = value; }
        public string ChangeKnowledgeDate { get => _changeKnowledgeDate; set => _changeKnowledgeDate = value; }
        public string ChangeKnowledgeTime { get => _changeKnowledgeTime; set => _changeKnowledgeTime = value; }
        public string ChangeKnowledgeChannel { get => _changeKnowledgeChannel; set => _changeKnowledgeChannel = value; }
        public string KnowledgeAnswerDate { get => _knowledgeAnswerDate; set => _knowledgeAnswerDate = value; }
        public string KnowledgeExpireDate { get => _knowledgeExpireDate; set => _knowledgeExpireDate = value; }
        public string AccountName { get => _accountName; set => _accountName = value; }
        public string ReturnCode { get => _returnCode; set => _returnCode = value; }
        public string ReturnMessageCode { get => _returnMessageCode; set => _returnMessageCode = value; }
        public string ReturnMessageDesc1 { get => _returnMessageDesc1; set => _returnMessageDesc1 = value; }
        public string ReturnMessageDesc2 { get => _returnMessageDesc2; set => _returnMessageDesc2 = value; }

    }
}

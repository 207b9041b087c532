namespace BrasaRex.DTO
{
    /// <summary>
    /// Robo-advisor page an activity is logged for (RequestAddLogActivity.pageCode). It goes out as
    /// its number, in the order the pages come in the flow.
    /// </summary>
    public enum PageCode
    {
        PHILOSOPHY = 1,
        QUESTIONNAIR,
        INVESTOR_TYPE,
        RECOMMEND,
        POSSIBILITY,
        RECOMMEND_SOLUTION,
        RECOMMEND_INVESTMENT,
        DASHBOARD,
        PASTPERFORMANCE,
        WEALTHPATH,
        FUNDDETAIL,
        OPEN_ACCOUNT,
        ADD_ACCOUNT,
        EXISTING,
    }
}

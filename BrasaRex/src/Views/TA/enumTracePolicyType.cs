namespace BrasaRex.Views.TA
{
    /// <summary>
    /// Travel insurance policy type, compared by name with the stored PolicyType: P is a single
    /// trip, A an annual multi-trip. (Written for this build from its uses in
    /// TravelInsuranceApplyConfirmation; the codes match HistoryDetailPage and TAResult.)
    /// </summary>
    public enum enumTracePolicyType
    {
        P,
        A
    }
}

namespace BrasaRex.DTO
{
    /// <summary>
    /// Outcomes of the existing-account check before a physical card request.
    /// </summary>
    public class ResultEntityPhysicalcard
    {
        /// <summary>
        /// Flow_1: the customer has a deposit account; Flow_2: the check answered "-1"; Flow_3: any
        /// other answer. The values are the ints the settings page keeps.
        /// </summary>
        public enum Account_Flow_authen_ob
        {
            Flow_1 = 1,
            Flow_2 = 2,
            Flow_3 = 3
        }
    }
}

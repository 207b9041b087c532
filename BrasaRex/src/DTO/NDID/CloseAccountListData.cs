/*
 * Pairs an AccountList with a PromptPayList; the mock type reuses the Item1 and Item2 names but
 * holds plain strings.
 */
namespace BrasaRex.DTO.NDID
{
    public class CloseAccountListDataEntity : BaseEntity
    {
        public AccountList Item1 { get; set; }

        public PromptPayList Item2 { get; set; }
    }

    public class CloseAccountListDataEntityMock : BaseEntity
    {
        public string Item1 { get; set; }

        public string Item2 { get; set; }
    }
}

/*
 * Carries car results as ID/name pairs with an untyped value; the list's CarResult stays null
 * until assigned.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO.Car4Cash
{
    public class C4CCarResultEntity
    {
        public string ResultID { get; set; }
        public string ResultName { get; set; }
        /// <summary>
        /// Typed as object, so readers must check or cast the runtime type.
        /// </summary>
        public object ResultValue { get; set; }
    }

    public class C4CCarResultList : BaseEntity
    {
        public List<C4CCarResultEntity> CarResult { get; set; }
    }
}

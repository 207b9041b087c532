/*
 * Holds SMS packages together with the inherited record counts.
 */
using System.Collections.Generic;

namespace BrasaRex.DTO
{
    public class SMSPackageList : TotalRecords
    {
        /// <summary>
        /// This is a public field with no initializer, so it is null until assigned.
        /// </summary>
        public List<SMSPackageEntity> Packages;
    }
}

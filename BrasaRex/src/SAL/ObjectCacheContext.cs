/*
 * Keeps two shared cached objects in static properties that any caller can read or replace.
 */
using BrasaRex.DAO;
using BrasaRex.DTO;
using System.Collections.Generic;

namespace BrasaRex.SAL
{
    public static class ObjectCacheContext
    {
        public static RoboEntity RoboEntity { get; set; }
        public static List<AccountRow> MFAccounts { get; set; }

        /// <summary>
        /// Both caches are nulled together.
        /// </summary>
        public static void ClearAll()
        {
            RoboEntity = null;
            MFAccounts = null;
        }
    }
}

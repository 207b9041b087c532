/*
 * Adds a bool Result and three strings to AccountEntity.
 */
using System;

namespace BrasaRex.DTO.NDID
{
    public class RegisterPinResultEntity : AccountEntity
    {
        public bool Result { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// Inside this class, Guid in an expression means this string property, so calls such as
        /// NewGuid need System.Guid written out.
        /// </summary>
        public string Guid { get; set; }

        public string CustMD5 { get; set; }
    }
}

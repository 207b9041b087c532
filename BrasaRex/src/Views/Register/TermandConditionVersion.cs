/*
 * SQLite row holding a terms version and when it was accepted; the database assigns ID on insert.
 */
using SQLite;
using System;

namespace BrasaRex.Views.Register
{
    public class TermandConditionVersion
    {
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }
        public string TCVersion { get; set; }
        public DateTime AcceptDate { get; set; }
    }
}

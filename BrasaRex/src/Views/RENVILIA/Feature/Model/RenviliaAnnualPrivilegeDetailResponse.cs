/*
 * Models an annual privilege detail read by Json.NET: a header, a detail, an image, redeem fields,
 * content sections and terms as a list of strings. The list and table section types share header,
 * detail and content_type keys but differ in their items. List sections hold plain strings, while
 * table sections hold TableItem cells that each carry a row, a column and spans.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using BrasaRex.DTO;
namespace BrasaRex.Views.RENVILIA.Feature.Model
{
	public class AnnualPrivilegeDetail:  BaseEntity
	{

        [JsonProperty("header")]
        public string Header;

        [JsonProperty("detail")]
        public string Detail;

        [JsonProperty("image")]
        public string Image;

        [JsonProperty("redeem_type")]
        public string RedeemType;

        [JsonProperty("redeem_description")]
        public string RedeemDescription;

        [JsonProperty("content_list")]
        public List<ContentListType> ContentsList;

        [JsonProperty("content_table")]
        public List<ContentTableType> ContentsTable;

        [JsonProperty("term_condition")]
        public List<string> TermCondition;
    }

    public class ContentListType
    {
        [JsonProperty("header")]
        public string Header;

        [JsonProperty("detail")]
        public string Detail;

        [JsonProperty("content_type")]
        public string ContentType;

        [JsonProperty("items")]
        public List<string> Item;
    }

    public class ContentTableType
    {
        [JsonProperty("header")]
        public string Header;

        [JsonProperty("detail")]
        public string Detail;

        [JsonProperty("content_type")]
        public string ContentType;

        [JsonProperty("items")]
        public List<TableItem> Item;
    }
    /// <summary>
    /// Each cell's text comes with row, column and span numbers as ints, and any of those keys
    /// missing from the JSON stays 0.
    /// </summary>
    public class TableItem
    {
        [JsonProperty("text")]
        public string Text;

        [JsonProperty("row")]
        public int Row;

        [JsonProperty("column")]
        public int Column;

        [JsonProperty("row_span")]
        public int RowSpan;

        [JsonProperty("column_span")]
        public int ColumnSpan;
    }
}

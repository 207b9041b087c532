/*
 * Plain request bodies with public get/set properties that Newtonsoft.Json can serialize.
 * RequestModel pairs a transaction type with a page index and page size. RequestCoopAccountModel
 * carries biller ids and names, three Ref groups each with Eng and Thai variants, an account
 * number and search text.
 */
using Newtonsoft.Json.Linq;

namespace BrasaRex.SAL
{
    public class RequestModel
    {
        public int TranType { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
    }

    public class RequestCoopAccountModel
    {
        public string BillerId { get; set; }
        public int TranType { get; set; }
        public string BillerCategoryId { get; set; }

        public string BillerNameEN { get; set; }
        public string BillerNameTH { get; set; }

        public string Ref1Eng { get; set; }
        public string Ref1Thai { get; set; }
        public string Ref1 { get; set; }

        public string Ref2Eng { get; set; }
        public string Ref2Thai { get; set; }
        public string Ref2 { get; set; }

        public string Ref3Eng { get; set; }
        public string Ref3Thai { get; set; }
        public string Ref3 { get; set; }

        public string AccountNo { get; set; }
        public string SearchText { get; set; }
    }

}

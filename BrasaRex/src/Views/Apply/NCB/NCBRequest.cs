/*
 * Groups a chosen item, the paying account and the applicant's name, address, address type, mobile
 * number and memo into one object.
 */
using Newtonsoft.Json;
using BrasaRex.DTO;

namespace BrasaRex.Views.Apply.NCB
{
    public class NCBRequest
    {
        public NCBEntity NCB { get; set; }
        public AccountEntity Account { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string AddressType { get; set; }
        public string MobileNo { get; set; }
        public string Memo { get; set; }
    }
}

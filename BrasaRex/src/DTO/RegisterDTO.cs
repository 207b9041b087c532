/*
 * Registration data. RegisterAnyIDResultEntity reports separate citizen-ID and mobile results,
 * each with codes and messages in two languages. RegisterInfoEntity holds what the user entered,
 * and RegisterResultEntity returns the outcome with a token and customer ids. RegisterInfoEntity
 * compares by value through JSON rather than by reference.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrasaRex.DTO
{
    public class RegisterAnyIDResultEntity : BaseEntity
    {
        public string ErrrorCodeCitizen { get; set; }
        public string ErrorMessageCitizen { get; set; }
        public string ErrorMessageCitizenEN { get; set; }
        public string ErrorMessageCitizenTH { get; set; }

        public string ErrrorCodeMobile { get; set; }
        public string ErrorMessageMobile { get; set; }
        public string ErrorMessageMobileEN { get; set; }
        public string ErrorMessageMobileTH { get; set; }

        public string TranCodeCitizen { get; set; }
        public string TranCodeMobile { get; set; }
        public string TranAccName { get; set; }
        public DateTime? Trandate { get; set; }

        public bool CitizenResult { get; set; }
        public bool MobileResult { get; set; }
        public string AccountRegister { get; set; }
        public string AnyidCitizen { get; set; }
        public string AnyidMobile { get; set; }
        public bool OTPResult { get; set; }
    }

    public class RegisterInfoEntity : IEquatable<RegisterInfoEntity>
    {
        public int RegisterType { get; set; }
        public string CitizenID { get; set; }
        public string DateOfBirth { get; set; }
        public string CardNo { get; set; }
        public string ATMPIN { get; set; }
        public string AccountNo { get; set; }
        public string ExpireDate { get; set; }
        public string Postcode { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// Serializes both objects with Json.NET, parses each into a JObject and compares the two
        /// trees with JToken.DeepEquals. So two instances with the same values are equal, for
        /// example matching CitizenID and MobileNo with every other field null.
        /// </summary>
        public bool Equals(RegisterInfoEntity other)
        {
            if (other == null) return false;
            // The class does not overload ==, so this is a reference check, and comparing an
            // instance with itself skips serialization.
            if (other == this) return true;
            JObject a = JObject.Parse(JsonConvert.SerializeObject(this));
            JObject b = JObject.Parse(JsonConvert.SerializeObject(other));
            return JToken.DeepEquals(a, b);
        }
    }

    public class RegisterResultEntity : BaseEntity
    {
        public bool Result { get; set; }
        public string Token { get; set; }
        public string Guid { get; set; }
        public string CustID { get; set; }
        public string CustMD5 { get; set; }
    }

}

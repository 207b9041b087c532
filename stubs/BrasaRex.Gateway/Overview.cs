// The stand-in for the bank's servers: what the overview asks for in the background: the card faces that the
// credit card rows show (ZENVAROService.aspx ListBinno; at registration RegisterService.aspx ListBinno for the
// accounts just found), from the store's "cardFaces", and the loan type update after sign-in.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Overview
    {
        // The faces by card number prefix (BinNo), with their images as bytes (isbyteimage): the app keeps them
        // in its card face table. At registration only the faces of the numbers asked for (cardfaceno "a|b").
        [Route("ZENVAROService.aspx", "ListBinno")]
        [Route("RegisterService.aspx", "ListBinno")]
        static object CardFaces(Call call)
        {
            var store = call.Bank.Data["cardFaces"] as JObject ?? new JObject();
            var numbers = call["cardfaceno"]?.Split('|');
            var faces = (store["Faces"] as JArray ?? new JArray()).OfType<JObject>()
                .Where(f => numbers == null || numbers.Any(n => n.StartsWith((string)f["BinNo"])))
                .Select(f => new JObject
                {
                    ["CardID"] = f["CardID"], ["BinNo"] = f["BinNo"], ["BusinessID"] = f["BusinessID"], ["CardImage"] = f["CardImage"],
                    ["ByteBigImagePath"] = f["Image"], ["ByteSmallImagePath"] = f["Image"], ["ByteCircleImagePath"] = f["Image"]
                }).ToList();
            return new JObject
            {
                ["CardFaceListResult"] = new JArray(faces),
                ["TotalRecord"] = faces.Count,
                ["ImageServerPath"] = Gateway.Address.TrimEnd('/'),
                ["UpdateDateCardFace"] = store["UpdateDate"]
            };
        }

        // The overview's update of the customer's loan types after sign-in: the app reads only the result.
        [Route("SessionThreadService.aspx", "updatenewloantype")]
        static object LoanTypes(Call call)
        {
            _ = call.Customer;
            return new { Result = true };
        }
    }
}

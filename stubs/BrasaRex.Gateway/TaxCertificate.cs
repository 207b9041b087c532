// The stand-in for the bank's servers: the tax certificate (MobileService.aspx gettaxcertificate): the interest that
// the customer's accounts were paid in the latest tax year the store holds ("interestPaid") and the tax withheld on
// it at the store's rate (settings' WithholdingTaxRate), as a PDF file that the bank serves at the address the
// reply gives (TaxCertificate.aspx?id=<certificate>; each certificate issued is kept in "taxCertificates").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class TaxCertificate
    {
        /// <summary>Issues the customer's certificate; the reply's UrlFile is where the app downloads it.</summary>
        [Route("MobileService.aspx", "gettaxcertificate")]
        static object Issue(Call call)
        {
            var customer = call.Customer;
            var paid = Payments(call, (string)customer["CustomerID"]).ToList();
            if (paid.Count == 0)
                throw new BankError("T0001", "No interest was paid to your accounts, so there is no tax certificate.");
            string id = Gateway.RandomText(16);
            call.Bank.List("taxCertificates").Add(new JObject
            {
                ["Id"] = id, ["CustomerID"] = customer["CustomerID"], ["Year"] = paid.Max(p => Year(p)), ["Date"] = DateTime.Now.ToString("s"),
            });
            call.Bank.Save();
            return new JObject { ["UrlFile"] = Gateway.Address + "TaxCertificate.aspx?id=" + id };
        }

        /// <summary>The certificate's PDF file.</summary>
        [Route("TaxCertificate.aspx")]
        static object File(Call call)
        {
            var issued = call.Bank.Find("taxCertificates", "Id", call["id"]) ?? throw new BankError("T0002", "Unknown tax certificate.");
            var customer = call.Bank.Customer((string)issued["CustomerID"]);
            int year = (int)issued["Year"];
            decimal rate = (decimal?)call.Bank.Data["settings"]?["WithholdingTaxRate"] ?? 0;
            var lines = new List<string>
            {
                $"Certificate of interest paid and tax withheld, tax year {year}",
                $"Issued {DateTime.Parse((string)issued["Date"], CultureInfo.InvariantCulture).ToString("d MMMM yyyy", CultureInfo.InvariantCulture)} by the bank {call.Bank.Data["settings"]?["BankCode"]}",
                $"Customer: {customer["TitleEN"]} {customer["FirstNameEN"]} {customer["LastNameEN"]}, citizen ID {customer["CitizenID"]}",
                "",
            };
            decimal interest = 0, tax = 0;
            foreach (var p in Payments(call, (string)customer["CustomerID"]).Where(p => Year(p) == year))
            {
                decimal amount = (decimal)p["Interest"], withheld = Math.Round(amount * rate / 100, 2);
                interest += amount;
                tax += withheld;
                lines.Add($"{(string)p["Date"]}  account {p["AccountNo"]}: interest {amount:N2} THB, tax withheld {withheld:N2} THB");
            }
            lines.Add("");
            lines.Add($"Total interest {interest:N2} THB, total tax withheld ({rate:0.##}%) {tax:N2} THB");
            return Pdf(lines);
        }

        static IEnumerable<JObject> Payments(Call call, string customerId)
        {
            var accounts = new HashSet<string>(call.Bank.AccountsOf(customerId).Select(a => (string)a["AccountNo"]));
            var paid = call.Bank.List("interestPaid").OfType<JObject>().Where(p => accounts.Contains((string)p["AccountNo"])).ToList();
            int latest = paid.Count == 0 ? 0 : paid.Max(Year);
            return paid.Where(p => Year(p) == latest);
        }

        static int Year(JObject payment) => DateTime.Parse((string)payment["Date"], CultureInfo.InvariantCulture).Year;

        /// <summary>A one-page PDF that shows the lines in Helvetica.</summary>
        internal static string Pdf(IEnumerable<string> lines)
        {
            var text = new StringBuilder("BT /F1 10 Tf 14 TL 50 800 Td\n");
            foreach (string line in lines)
                text.Append('(').Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
            text.Append("ET");
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",
                $"<< /Length {text.Length} >>\nstream\n{text}\nendstream",
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Length + 1}\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return pdf.ToString();
        }
    }
}

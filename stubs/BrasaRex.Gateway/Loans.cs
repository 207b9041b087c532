// The stand-in for the bank's servers: loans. A loan account ("accounts" items of a loan type, the amount owed
// as a negative Balance) is paid at a counter or another bank with the bill-payment barcode made here
// (SessionThreadService.aspx generatebarcodepaymentifin), from the store's "loanRules" (the bank's tax id and
// service code); and the lending products, applications and their status (DigitalLending).
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace BrasaRex.Gateway
{
    static class Loans
    {
        static JObject Loan(Call call, string number)
        {
            var loan = ManageAccounts.Own(call, number);
            if (!ManageAccounts.IsOwed(loan) || (string)loan["AccountType"] == "CreditCard")
                throw new BankError("M0030", "The account " + number + " is not a loan.");
            return loan;
        }

        /// <summary>
        /// A payment into a loan (its Balance has taken it) lowers what is due and the minimum payment, down to 0; the
        /// payment's reply tells the principal paid and what is still owed, as the result page shows them.
        /// </summary>
        internal static void Paid(JObject loan, decimal amount, JObject reply)
        {
            if (!ManageAccounts.IsOwed(loan) || (string)loan["AccountType"] == "CreditCard")
                return;
            foreach (string due in new[] { "TotalBalanceDue", "MinimumPayment" })
                if (loan[due] != null)
                    loan[due] = Math.Max(0m, (decimal)loan[due] - amount);
            reply["PrinciplePaid"] = amount;
            reply["OutPrinciple"] = -(decimal)loan["Balance"];
        }

        /// <summary>
        /// An iFin loan's last statement on its AccountEntity, as the statement page reads it (StatementList.Statement[0]):
        /// its date, due date, total and the previous total balance due (the store's StatementDate, PrevTotalBalanceDue).
        /// </summary>
        internal static void Bill(JObject entity, JObject account)
        {
            if ((string)account["AccountType"] == "iFinLoan" && account["StatementDate"] != null)
                entity["StatementList"] = new JObject { ["Statement"] = new JArray(new JObject
                {
                    ["BillDate"] = account["StatementDate"], ["DueDate"] = account["DueDate"],
                    ["TotalBalDue"] = account["TotalBalanceDue"], ["PrevTotalBalDue"] = account["PrevTotalBalanceDue"],
                }) };
        }

        // The barcode a counter scans to take the loan's payment: the bank's service code, the loan number and the
        // amount in satang (the amount asked, else the installment due), as digits in Interleaved 2 of 5.
        [Route("SessionThreadService.aspx", "generatebarcodepaymentifin")]
        static object PaymentBarcode(Call call)
        {
            var loan = Loan(call, call["accno"]);
            decimal owed = -(decimal)loan["Balance"];
            if (owed <= 0)
                throw new BankError("M0031", "The loan is paid off; there is nothing to pay.");
            decimal amount = decimal.TryParse(call["amount"], NumberStyles.Number, CultureInfo.InvariantCulture, out decimal asked) && asked > 0
                ? asked : Math.Min(owed, (decimal?)loan["TotalBalanceDue"] ?? owed);
            string service = (string)call.Bank.Data["loanRules"]?["ServiceCode"] ?? "0000";
            string digits = service + (string)loan["AccountNo"] + ((long)Math.Round(amount * 100)).ToString("D10");
            return new JObject
            {
                ["Result"] = true,
                ["ResultID"] = digits,
                ["ResultValue"] = Convert.ToBase64String(Png(Interleaved2Of5(digits), 3, 80)),
            };
        }

        // Interleaved 2 of 5: bars and spaces, narrow 1 and wide 3 modules; true is a bar.
        static bool[] Interleaved2Of5(string digits)
        {
            if (digits.Length % 2 == 1)
                digits = "0" + digits;
            string[] widths = { "nnwwn", "wnnnw", "nwnnw", "wwnnn", "nnwnw", "wnwnn", "nwwnn", "nnnww", "wnnwn", "nwnwn" };
            var modules = new System.Collections.Generic.List<bool>();
            void Add(char width, bool bar) => modules.AddRange(Enumerable.Repeat(bar, width == 'w' ? 3 : 1));
            Add('n', true); Add('n', false); Add('n', true); Add('n', false);          // start
            for (int i = 0; i < digits.Length; i += 2)
            {
                string bars = widths[digits[i] - '0'], spaces = widths[digits[i + 1] - '0'];
                for (int k = 0; k < 5; k++)
                {
                    Add(bars[k], true);
                    Add(spaces[k], false);
                }
            }
            Add('w', true); Add('n', false); Add('n', true);                           // stop
            return modules.ToArray();
        }

        // A grey-scale PNG of the modules, each <paramref name="scale"/> pixels wide, with a quiet zone of ten modules.
        static byte[] Png(bool[] modules, int scale, int height)
        {
            int width = (modules.Length + 20) * scale;
            var row = new byte[width + 1];
            for (int x = 0; x < width; x++)
            {
                int m = x / scale - 10;
                row[x + 1] = (byte)(m >= 0 && m < modules.Length && modules[m] ? 0 : 255);
            }
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++)
                    z.Write(row, 0, row.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;   // bit depth; colour type 0 (grey), no interlace
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var b = new byte[4];
            BigEndian(b, 0, (uint)data.Length);
            png.Write(b);
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, 0, ~crc);
            png.Write(b);
        }

        // ---- Lending products and applications (DigitallendingService.aspx) ----

        [Route("DigitallendingService.aspx", "listsystemconfigbymodulecodedgl")]
        static object LendingSettings(Call call) =>
            new JObject { ["Configs"] = new JArray((call.Bank.Data["lendingSettings"] as JArray ?? new JArray()).Select(c => c.DeepClone())) };

        // The lending products offered (loans apply type 1, credit cards 2), each opening its menu.
        [Route("DigitallendingService.aspx", "dgl_listproductgroup")]
        static object ProductGroups(Call call)
        {
            _ = call.Customer;
            return new JObject { ["ProductGroup"] = new JArray(call.Bank.List("lendingProducts").OfType<JObject>().Select(p => new JObject
            {
                ["dglCompanyCode"] = p["CompanyCode"], ["displayNameEN"] = p["NameEN"], ["displayNameTH"] = p["NameTH"],
                ["companyImage"] = p["Image"], ["applyType"] = p["ApplyType"], ["menuID"] = p["MenuID"],
            })) };
        }

        static JObject ApplicationEntity(JObject a) => new JObject
        {
            ["DGLAppId"] = a["AppID"], ["ApplyType"] = a["ApplyType"], ["AppStatus"] = a["Status"], ["AppStatusDescEN"] = a["StatusEN"], ["AppStatusDescTH"] = a["StatusTH"],
            ["FenlarexRefNo"] = a["RefNo"], ["ApplyDate"] = a["ApplyDate"], ["CreatedDate"] = a["ApplyDate"], ["UpdatedDate"] = a["UpdatedDate"] ?? a["ApplyDate"],
            ["ProductNameEN"] = a["ProductNameEN"], ["ProductNameTH"] = a["ProductNameTH"], ["IsRequireDoc"] = false,
        };

        // The customer's lending applications and their status (one of them when its id is given).
        [Route("DigitallendingService.aspx", "listuserapplication")]
        static object Applications(Call call)
        {
            string id = (string)call.Customer["CustomerID"];
            var apps = call.Bank.List("loanApplications").OfType<JObject>().Where(a => (string)a["CustomerID"] == id
                && (string.IsNullOrEmpty(call["dglappid"]) || (string)a["AppID"] == call["dglappid"]));
            return new JObject { ["Application"] = new JArray(apps.Select(ApplicationEntity)) };
        }

        // The app is ready for the credit-card application (no update needed) and the bank sends no partner link.
        [Route("DigitallendingService.aspx", "checkappreadypdpacreditcard")]
        static object CardAppReady(Call call) => new { Result = true };

        [Route("DigitallendingService.aspx", "checkflagdeeplinkuchoose")]
        static object PartnerLink(Call call) => new { Result = false };
    }
}

/*
 * Implements SyrorelConnection's marketplace calls: payment confirmation, banner listing, token
 * issue and renewal, a blacklist check and a top-up biller list. Every method that reaches the
 * server follows the same path. It builds a string dictionary whose "servicename" entry picks the
 * operation and sends it with SendRequestAsync to URL_MKP_PAYMENT or URL_MKP as a JSON request. It
 * then deserializes the reply into a DTO from the namespace aliased as energy and turns any
 * exception into a result of that type through CreateResultFromException. Most methods return
 * canned objects before any request when PrinoMex.Current.Mode is "sim" or an isMockMode flag is
 * true. ConfirmMarketPlacePayment's sim path returns the shared _savedTransactionEntity field, and
 * ListTopUpBiller always returns a fixed list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using energy = BrasaRex.DTO;

namespace BrasaRex.SAL
{
    public partial class SyrorelConnection
    {

        /// <summary>
        /// Transaction held on the connection instance and returned by ConfirmMarketPlacePayment in
        /// sim mode. That path changes its ErrorCode and ErrorMessage in place, so every holder of
        /// the reference sees the change. Starts as null.
        /// </summary>
        private energy.TransactionEntity _savedTransactionEntity = null;

        /// <summary>
        /// Confirms a marketplace payment paid by credit card, sending the OTP and an optional note
        /// under servicename "confirmmarketplacepaymentwithcrcard". Unlike
        /// ConfirmMarketPlacePayment it never reads PrinoMex.Current.Mode, so only isMockMode skips
        /// the server call.
        /// </summary>
        public async Task<energy.TransactionEntity> ConfirmMarketPlacePaymentWithCRCard(string otpPassword, string note = null, bool isMockMode = false)
        {
            // Used only as the mock slip's Amount; when isMockMode is false this value plays no
            // part in the result.
            decimal transectionFee = 3000;
            // The mock is a successful slip: ErrorCode "0000", TransactionType MKP, Amount 3000
            // from transectionFee and TransferFee 0. Account numbers, names, reference, timestamp,
            // image data and memo are fixed values, so every mock call returns identical content.
            if (isMockMode)
            {
                return new energy.TransactionEntity
                {
                    ErrorCode = "0000",
                    TransactionType = energy.TransactionType.MKP,
                    FrAccNo = "1111111111",
                    FrAccNameEN = "Somchai Sample",
                    FrAccNameTH = "สมชาย ตัวอย่าง",
                    ToAccNo = "1234567890",
                    ToAccNameEN = "Sample General Insurance",
                    ToAccNameTH = "ประกันภัยตัวอย่าง",
                    SYROREL_LOGO_PATH = "https://www.freeiconspng.com/thumbs/shield-png/shield-png-26.png",
                    Amount = transectionFee,
                    TransferFee = 0,
                    TranDateTime = new DateTime(2021, 07, 09, 19, 23, 12),
                    RefNo = "BAYM927519284",
                    QRCimagevalue = "iVBORw0KGgoAAAANSUhEUgAAAMgAAADICAYAAACtWK6eAAAAAXNSR0IArs4c6QAADEtJREFUeF7t3UuOJEkOA9DI+x86B7Of9AcEwTGLCvZWoERRoskr69M/v7+/v6/9NwWmwP9U4GcG2WZMgb8VmEG2HVPgQYEZZOsxBWaQ7cAUeE+BXZD3dBvqSxSYQb5k0GvzPQVmkPd0G+pLFJhBvmTQa/M9BWaQ93Qb6ksUmEG+ZNBr8z0FZpD3dBvqSxSYQb5k0GvzPQVmkPd0G+pLFJhBvmTQa/M9BWaQ93Qb6ksUiA3y8/PzT0ulvy6T9q/8Elf1lV941b89rv7FfwaBQhI4XTDl5wDxQCl/yl/8TsfVv/jNIDOIduSj4zNIeXwSOH2BlV/tqb7yC6/6t8fVv/jvguyCaEc+Oj6DlMcngdMXWPnVnuorv/Cqf3tc/Yv/LsguiHbko+MzSHl8Ejh9gZVf7am+8guv+rfH1b/41y9ISlANpHEtSMr/9vxtful8hG/zn0HC30c4PsCQf3vBpE8ab/OfQcIF04DrAwz5t/lJnzTe5j+DhAumAdcHGPJv85M+abzNfwYJF0wDrg8w5N/mJ33SeJv/DBIumAZcH2DIv81P+qTxNv8ZJFwwDbg+wJB/m5/0SeNt/jNIuGAacH2AIf82P+mTxtv8jxtEDaYC6vcxVH/45/99jPS7fX7iN4McfoG1YJ9uUC2g4u3+VX8GmUEedyRdUC2g4ml94VV/BplBZpAHBWaQGWQGmUH+VuBf/zWAPjHa/esTRvE2f9XfBdkF2QXZBdkF+UuBXZDnG7ILcviC8MSH/Nr5ZTDVV3yfWOV/eK4tsBZE9bUgt+cXP/WnuPRTfeFVfxckfKHrAwr5cQHC/Opf9RXXgqu+8Ko/g5QXJB5QyI8LEObXgqq+4tJP9YVX/RmkvCDxgEJ+XIAwvxZU9RWXfqovvOrPIOUFiQcU8uMChPm1oKqvuPRTfeFVfwYpL0g8oJAfFyDMrwVVfcWln+oLr/ozSHlB4gGF/LgAYX4tqOorLv1UX3jVn0E+fEE0YMXTBRNe9RXXgqu+8Ko/g8wgjzuiBdOCagEVT+sLr/ozyAwygzwoMIPMIDPIDPK3AvpE0IkWXidccdUXXnHxV33hVV/xtL7wqr8LsguyC7ILsgvylwK6AHqBhdcLrXhaX3jV3wXZBdkFufmCyMHtuF7A9AVq80/zf3r/bf7HL0g64BTfFjjl18Z/ev9t/jNI+InVXuB2/vaCfTr/GWQGiX4N0jaA8rcNPoPMIDPIfpHe+zGvXrjb4+0XuN1/m/8uyC7ILsguyC5I6zcK2xdC+T/+gqjB2+P6fZB0QLfjb5+P+Gl+wtc/sUTg9rgEvn3BU/63z0f81L/wMwgUksAziFbsbFzzE7sZZAbRjnx0fAYpj08C74KUBxCm1/yUfhdkF0Q78tHxGaQ8Pgm8C1IeQJhe81P6XZBdEO3IR8ePG+Sj1fs/kNeFEYV0wMq/+LMC8QWZwBA4/P+fzCBnN2wGKeu/C1IWuJx+BmkLvAtSVribfgbp6vvaBSkLXE4/g7QF3gUpK9xNP4N09d0FKevbTj+DlBXeJ1ZZ4HL62CDpAqT9pT8GFX/lP42Xfim/NL/wirf1V/0ZJPwrt+kCpngOOOwvzS+84jOIFEJcAip9uqCn8e3+0vzCK675pvqr/i5I+MSyroRel0rxHHDYX5pfeMVnECm0CxIpdNqAEfnX6zWDhApKQKVPF+g0vt1fml94xTXfVH/V3ydW+AmSDijFc8Bhf2l+4RWfQaTQPrEihU4bMCL/DZ9YegEkoAYsfLt+ml/8FU/1UX7F1b/4tfHir3j9E0sCkODhP8uUDlj9pXHxS/MLr/mKXxsv/orPIFAoHbAGkMbFL80vfHvB1Z/qi7/iM8gMoh15jGtB0wVP8VFzr9drBplBoh2aQQ4vkF4QTVcDFF710/yqr7j4CZ/G1b/4tfFpf7sghx+AeIDhDzHS+u0FTw2W9jeDzCDRDs0g5QXSC6HpaUDCq77yC6/6iqf123jxlz7ip/zt+PELIgElQCqw6iu/8OKveFq/jRd/6SN+yt+OzyDhn1XSAqQD1AKpfhuv/lJ+yt+OzyAzyOOOyWBa0Bnk8IKdHqAWQAukuPpT/TZe/FN+yt+O74IcNrgG3F7w9gK380u/ND6DzCD7xHpQYAaZQWaQkwbRidMnhPCnT7jqi/+n96/+2nHpH+v7G2YQQQkUluc/7ZnmF/9v71/6tOPSP51//RNLAsUNhJ9I4qe4BiT8p/ev/tpx6R/ruwuSjVADUvZ4gIcfCPXXjkv/WN8ZJBuhBqTs8QBnkO4PGWYQrfBzfAbJ9EvR0j9+gGaQbEQakLLHA9wF2QV5UkALmi6gFlz1hU/5qX6aX/xPx9v913+K1R5QKpDwWoDb+xP/2+On5zODhH9ldQbpWmwGCfWVgFpg4UVP+YVXXPza9cWvHVf/qp/qswuyC6IdOxqfQUL5JaBeEOFFT/mFV1z82vXFrx1X/6qf6rMLsguiHTsan0FC+SWgXhDhRU/5hVdc/Nr1xa8dV/+qn+qzC7ILoh07Gv94gxxV74LipweYSpDyT+vrhU/5Kb/4xxdEBf71+OkBpvqm/NP6WuCUn/KL/wwihRA/PcCQPv/CWZpfeC3waX1nEE1wBgkVeobPIFV5zyc//cKlCqT80/ozSKrg5fh0wbQg7fZT/ik/9Z/yU37x3yeWFNonVqjQPrGqAt6e/PQLl+qT8k/r64VP+Sm/+McXJG1ABE/HU4HFX/ql9ZVf/FRf+YVXfeUXPq5/+q/cqsHT8VRg8dcCpPWVX/xUX/mFV33lFz6uP4Nk38gakOJagHjA5T9K8+n8OZ8ZZAZ5UkAGnUHKP8WRg0/HtSApv09fsE/nr/ntF+lQaAb5fVRoBtkF0SMTxT99wT6dv4a3C7IL8qiALugMEl4QCSwHt+PtAYu/6guveKq/+Cm/8Cl/5Rc/1a9fkJSgGkjjbYHFT/WFVzzVX/yUX/iUv/KLn+rPIIf/bVsNWANUPF6QUJ+0P/FXfuGl3wwSLoAEVlwDFl7xeEFCfdL+xF/5hZd+M0i4ABJYcQ1YeMXjBQn1SfsTf+UXXvrNIOECSGDFNWDhFY8XJNQn7U/8lV946TeDhAsggRXXgIVXPF6QUJ+0P/FXfuGl3wwSLoAEVlwDFl7xeEFCfdL+xF/5hZd+xw2iBtWA4hJI9YVX/TTe5nc6f6qP8On8ZpDwhdSA0vjpBY4XLPzj9ql+Mf/2H3cXQS1AWyDVF/+Un/Btfqfzq/80ns5vF2QX5HEH4wXbBfmJBNYL1n5BVD9dkJR/m9/p/Kk+wqfz2wXZBYkeOC2oDCh8Gp9BoKAE0gCFTwcofJvf6fzqP42n89sF2QXZBXlQYAYJDdJ+gdMXtM1P+cVfL7zyC6/6is8gM4h25DGuBVZyLbjyC6/6is8gM4h2ZAZJFEodLnzC7b9YvTCq38an/Qmf9pfmF/52fXdBdkG0w7sgiULpCyV8wm0X5MX/xZpecOmfzk/1lV948Vd8F2QXRDuyC5IolDpc+ITbLsguSLo/uyDlC5IOSPj6J8Zhfdr9Sd8Z5PACaECKtxdIF171hT/dn+rPIDNI9GuMGQQW0wvRFlAvQFo/xYtfGhe/NP/p+bb7kz67ILsguyAPCswgM8gMMoP8rcDpTwideMXbnyCn9Wn3J313QXZBdkFuviBycDvefiHTF1D8pI/qK//tePWfxo9fkLSBFH96QcRf/IS/fcHVn/ir/zQ+g5Q/sdIBa4G0AKqv/Lfj1X8an0FmkMcdmkGkQPk3ClOHp/jTL6j4i5/wGq/y345X/2l8F2QXZBdkP8U69/sgeoH1wumFF171lf92vPpP47sguyC7ICcvSOrg0/j0BRX/dv60vvDteHrhUn71C5ISPI1vL3A7v/RTfeHb8RmkrXCYXwukAap8O39aX/h2XPpKv5TfLggU1AA0QA2onT+tL3w7Ln2lX8pvBplB0h2q4meQqrx5cr1QGqAYtPOn9YVvx6Wv9Ev57YLsgqQ7VMXPIFV58+R6oTRAMWjnT+sL345LX+mX8osvSEpg+ClwswIzyM3TGbfjCswgx0cwAjcrMIPcPJ1xO67ADHJ8BCNwswIzyM3TGbfjCswgx0cwAjcrMIPcPJ1xO67ADHJ8BCNwswIzyM3TGbfjCswgx0cwAjcrMIPcPJ1xO67ADHJ8BCNwswIzyM3TGbfjCswgx0cwAjcrMIPcPJ1xO67AfwAtYy57pwWJtQAAAABJRU5ErkJggg==",
                    Memo = "นี่คือตัวอย่างการใส่โน้ตในสลิป จำนวน 50  ตัวอักษร"
                };
            }
            // Building the request, sending it and deserializing the reply all sit inside this
            // try. A failure at any of these steps goes to CreateResultFromException instead of
            // propagating from this block.
            try
            {
                // Dictionary.Add throws on a repeated key, but every key here is a distinct
                // literal. A null note is stored as a null value, not skipped.
                IDictionary<string, string> data = new Dictionary<string, string>();
                // Both confirm methods post to URL_MKP_PAYMENT, so this servicename value is the
                // only thing in the request that tells the two operations apart.
                data.Add("servicename", "confirmmarketplacepaymentwithcrcard");
                data.Add("otppassword", otpPassword);
                // The note is sent as given; no length or content check happens before the
                // request.
                data.Add("note", note);

                // isJsonReq: true asks SendRequestAsync to send the dictionary as a JSON request.
                // The raw response text is awaited in full before deserialization starts.
                string response = await SendRequestAsync(URL_MKP_PAYMENT,
                                                        data,
                                                        isJsonReq: true);
                // The reply text maps directly onto TransactionEntity. Server-side errors come
                // back through fields such as ErrorCode and ErrorMessage on the returned object,
                // and no status check happens here before it is returned.
                var newData = DeserializeObject<energy.TransactionEntity>(response);

                return newData;
            }
            catch (Exception ex)
            {
                // An exception becomes a TransactionEntity built by CreateResultFromException, so
                // callers check the result's fields rather than catching exceptions.
                return await CreateResultFromException<energy.TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// Confirms a marketplace payment with an OTP under servicename
        /// "confirmmarketplacepayment". The checks run in order: isMockMode first, then sim mode,
        /// then the real request. A caller passing isMockMode true therefore gets the mock even in
        /// sim mode.
        /// </summary>
        public async Task<energy.TransactionEntity> ConfirmMarketPlacePayment(string otpPassword, string note = null, bool isMockMode = false)
        {
            // Feeds only the mock slip's Amount, the same 3000 as the credit-card variant.
            decimal transectionFee = 3000;
            // This mock is a failure: ErrorCode "74", an ErrorMessage, IsUnsuccessPage true and
            // TransactionType PAPlusInsurance. It carries the same account, amount, reference,
            // image and memo values as the credit-card mock, so it exercises the
            // unsuccessful-result page.
            if (isMockMode)
            {
                return new energy.TransactionEntity
                {
                    ErrorCode = "74",
                    ErrorMessage = "ACCOUNT IS HELD, CONTACT BANK",
                    IsUnsuccessPage = true,
                    TransactionType = energy.TransactionType.PAPlusInsurance,
                    FrAccNo = "1111111111",
                    FrAccNameEN = "Somchai Sample",
                    FrAccNameTH = "สมชาย ตัวอย่าง",
                    ToAccNo = "1234567890",
                    ToAccNameEN = "Sample General Insurance",
                    ToAccNameTH = "ประกันภัยตัวอย่าง",
                    SYROREL_LOGO_PATH = "https://www.freeiconspng.com/thumbs/shield-png/shield-png-26.png",
                    Amount = transectionFee,
                    TransferFee = 0,
                    TranDateTime = new DateTime(2021, 07, 09, 19, 23, 12),
                    RefNo = "BAYM927519284",
                    QRCimagevalue = "iVBORw0KGgoAAAANSUhEUgAAAMgAAADICAYAAACtWK6eAAAAAXNSR0IArs4c6QAADEtJREFUeF7t3UuOJEkOA9DI+x86B7Of9AcEwTGLCvZWoERRoskr69M/v7+/v6/9NwWmwP9U4GcG2WZMgb8VmEG2HVPgQYEZZOsxBWaQ7cAUeE+BXZD3dBvqSxSYQb5k0GvzPQVmkPd0G+pLFJhBvmTQa/M9BWaQ93Qb6ksUmEG+ZNBr8z0FZpD3dBvqSxSYQb5k0GvzPQVmkPd0G+pLFJhBvmTQa/M9BWaQ93Qb6ksUiA3y8/PzT0ulvy6T9q/8Elf1lV941b89rv7FfwaBQhI4XTDl5wDxQCl/yl/8TsfVv/jNIDOIduSj4zNIeXwSOH2BlV/tqb7yC6/6t8fVv/jvguyCaEc+Oj6DlMcngdMXWPnVnuorv/Cqf3tc/Yv/LsguiHbko+MzSHl8Ejh9gZVf7am+8guv+rfH1b/41y9ISlANpHEtSMr/9vxtful8hG/zn0HC30c4PsCQf3vBpE8ab/OfQcIF04DrAwz5t/lJnzTe5j+DhAumAdcHGPJv85M+abzNfwYJF0wDrg8w5N/mJ33SeJv/DBIumAZcH2DIv81P+qTxNv8ZJFwwDbg+wJB/m5/0SeNt/jNIuGAacH2AIf82P+mTxtv8jxtEDaYC6vcxVH/45/99jPS7fX7iN4McfoG1YJ9uUC2g4u3+VX8GmUEedyRdUC2g4ml94VV/BplBZpAHBWaQGWQGmUH+VuBf/zWAPjHa/esTRvE2f9XfBdkF2QXZBdkF+UuBXZDnG7ILcviC8MSH/Nr5ZTDVV3yfWOV/eK4tsBZE9bUgt+cXP/WnuPRTfeFVfxckfKHrAwr5cQHC/Opf9RXXgqu+8Ko/g5QXJB5QyI8LEObXgqq+4tJP9YVX/RmkvCDxgEJ+XIAwvxZU9RWXfqovvOrPIOUFiQcU8uMChPm1oKqvuPRTfeFVfwYpL0g8oJAfFyDMrwVVfcWln+oLr/ozSHlB4gGF/LgAYX4tqOorLv1UX3jVn0E+fEE0YMXTBRNe9RXXgqu+8Ko/g8wgjzuiBdOCagEVT+sLr/ozyAwygzwoMIPMIDPIDPK3AvpE0IkWXidccdUXXnHxV33hVV/xtL7wqr8LsguyC7ILsgvylwK6AHqBhdcLrXhaX3jV3wXZBdkFufmCyMHtuF7A9AVq80/zf3r/bf7HL0g64BTfFjjl18Z/ev9t/jNI+InVXuB2/vaCfTr/GWQGiX4N0jaA8rcNPoPMIDPIfpHe+zGvXrjb4+0XuN1/m/8uyC7ILsguyC5I6zcK2xdC+T/+gqjB2+P6fZB0QLfjb5+P+Gl+wtc/sUTg9rgEvn3BU/63z0f81L/wMwgUksAziFbsbFzzE7sZZAbRjnx0fAYpj08C74KUBxCm1/yUfhdkF0Q78tHxGaQ8Pgm8C1IeQJhe81P6XZBdEO3IR8ePG+Sj1fs/kNeFEYV0wMq/+LMC8QWZwBA4/P+fzCBnN2wGKeu/C1IWuJx+BmkLvAtSVribfgbp6vvaBSkLXE4/g7QF3gUpK9xNP4N09d0FKevbTj+DlBXeJ1ZZ4HL62CDpAqT9pT8GFX/lP42Xfim/NL/wirf1V/0ZJPwrt+kCpngOOOwvzS+84jOIFEJcAip9uqCn8e3+0vzCK675pvqr/i5I+MSyroRel0rxHHDYX5pfeMVnECm0CxIpdNqAEfnX6zWDhApKQKVPF+g0vt1fml94xTXfVH/V3ydW+AmSDijFc8Bhf2l+4RWfQaTQPrEihU4bMCL/DZ9YegEkoAYsfLt+ml/8FU/1UX7F1b/4tfHir3j9E0sCkODhP8uUDlj9pXHxS/MLr/mKXxsv/orPIFAoHbAGkMbFL80vfHvB1Z/qi7/iM8gMoh15jGtB0wVP8VFzr9drBplBoh2aQQ4vkF4QTVcDFF710/yqr7j4CZ/G1b/4tfFpf7sghx+AeIDhDzHS+u0FTw2W9jeDzCDRDs0g5QXSC6HpaUDCq77yC6/6iqf123jxlz7ip/zt+PELIgElQCqw6iu/8OKveFq/jRd/6SN+yt+OzyDhn1XSAqQD1AKpfhuv/lJ+yt+OzyAzyOOOyWBa0Bnk8IKdHqAWQAukuPpT/TZe/FN+yt+O74IcNrgG3F7w9gK380u/ND6DzCD7xHpQYAaZQWaQkwbRidMnhPCnT7jqi/+n96/+2nHpH+v7G2YQQQkUluc/7ZnmF/9v71/6tOPSP51//RNLAsUNhJ9I4qe4BiT8p/ev/tpx6R/ruwuSjVADUvZ4gIcfCPXXjkv/WN8ZJBuhBqTs8QBnkO4PGWYQrfBzfAbJ9EvR0j9+gGaQbEQakLLHA9wF2QV5UkALmi6gFlz1hU/5qX6aX/xPx9v913+K1R5QKpDwWoDb+xP/2+On5zODhH9ldQbpWmwGCfWVgFpg4UVP+YVXXPza9cWvHVf/qp/qswuyC6IdOxqfQUL5JaBeEOFFT/mFV1z82vXFrx1X/6qf6rMLsguiHTsan0FC+SWgXhDhRU/5hVdc/Nr1xa8dV/+qn+qzC7ILoh07Gv94gxxV74LipweYSpDyT+vrhU/5Kb/4xxdEBf71+OkBpvqm/NP6WuCUn/KL/wwihRA/PcCQPv/CWZpfeC3waX1nEE1wBgkVeobPIFV5zyc//cKlCqT80/ozSKrg5fh0wbQg7fZT/ik/9Z/yU37x3yeWFNonVqjQPrGqAt6e/PQLl+qT8k/r64VP+Sm/+McXJG1ABE/HU4HFX/ql9ZVf/FRf+YVXfeUXPq5/+q/cqsHT8VRg8dcCpPWVX/xUX/mFV33lFz6uP4Nk38gakOJagHjA5T9K8+n8OZ8ZZAZ5UkAGnUHKP8WRg0/HtSApv09fsE/nr/ntF+lQaAb5fVRoBtkF0SMTxT99wT6dv4a3C7IL8qiALugMEl4QCSwHt+PtAYu/6guveKq/+Cm/8Cl/5Rc/1a9fkJSgGkjjbYHFT/WFVzzVX/yUX/iUv/KLn+rPIIf/bVsNWANUPF6QUJ+0P/FXfuGl3wwSLoAEVlwDFl7xeEFCfdL+xF/5hZd+M0i4ABJYcQ1YeMXjBQn1SfsTf+UXXvrNIOECSGDFNWDhFY8XJNQn7U/8lV946TeDhAsggRXXgIVXPF6QUJ+0P/FXfuGl3wwSLoAEVlwDFl7xeEFCfdL+xF/5hZd+xw2iBtWA4hJI9YVX/TTe5nc6f6qP8On8ZpDwhdSA0vjpBY4XLPzj9ql+Mf/2H3cXQS1AWyDVF/+Un/Btfqfzq/80ns5vF2QX5HEH4wXbBfmJBNYL1n5BVD9dkJR/m9/p/Kk+wqfz2wXZBYkeOC2oDCh8Gp9BoKAE0gCFTwcofJvf6fzqP42n89sF2QXZBXlQYAYJDdJ+gdMXtM1P+cVfL7zyC6/6is8gM4h25DGuBVZyLbjyC6/6is8gM4h2ZAZJFEodLnzC7b9YvTCq38an/Qmf9pfmF/52fXdBdkG0w7sgiULpCyV8wm0X5MX/xZpecOmfzk/1lV948Vd8F2QXRDuyC5IolDpc+ITbLsguSLo/uyDlC5IOSPj6J8Zhfdr9Sd8Z5PACaECKtxdIF171hT/dn+rPIDNI9GuMGQQW0wvRFlAvQFo/xYtfGhe/NP/p+bb7kz67ILsguyAPCswgM8gMMoP8rcDpTwideMXbnyCn9Wn3J313QXZBdkFuviBycDvefiHTF1D8pI/qK//tePWfxo9fkLSBFH96QcRf/IS/fcHVn/ir/zQ+g5Q/sdIBa4G0AKqv/Lfj1X8an0FmkMcdmkGkQPk3ClOHp/jTL6j4i5/wGq/y345X/2l8F2QXZBdkP8U69/sgeoH1wumFF171lf92vPpP47sguyC7ICcvSOrg0/j0BRX/dv60vvDteHrhUn71C5ISPI1vL3A7v/RTfeHb8RmkrXCYXwukAap8O39aX/h2XPpKv5TfLggU1AA0QA2onT+tL3w7Ln2lX8pvBplB0h2q4meQqrx5cr1QGqAYtPOn9YVvx6Wv9Ev57YLsgqQ7VMXPIFV58+R6oTRAMWjnT+sL345LX+mX8osvSEpg+ClwswIzyM3TGbfjCswgx0cwAjcrMIPcPJ1xO67ADHJ8BCNwswIzyM3TGbfjCswgx0cwAjcrMIPcPJ1xO67ADHJ8BCNwswIzyM3TGbfjCswgx0cwAjcrMIPcPJ1xO67ADHJ8BCNwswIzyM3TGbfjCswgx0cwAjcrMIPcPJ1xO67AfwAtYy57pwWJtQAAAABJRU5ErkJggg==",
                    Memo = "นี่คือตัวอย่างการใส่โน้ตในสลิป จำนวน 50  ตัวอักษร"
                };
            }
            // The == comparison with "sim" is ordinal and case-sensitive. Any other spelling of
            // the mode falls through to the real request.
            if (PrinoMex.Current.Mode == "sim")
            {
                // A half-second pause before answering in sim mode.
                await Task.Delay(500);
                // The stored entity is set to a success state, with the six-digit code "000000"
                // and a cleared ErrorMessage. The same instance, not a copy, is then returned, so
                // earlier holders of it see these values too.
                _savedTransactionEntity.ErrorCode = "000000";
                _savedTransactionEntity.ErrorMessage = null;
                return _savedTransactionEntity;
            }
            try
            {
                // Same request shape as the credit-card confirm: servicename, OTP and a possibly
                // null note.
                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "confirmmarketplacepayment");
                data.Add("otppassword", otpPassword);
                data.Add("note", note);

                // Same endpoint and JSON mode as ConfirmMarketPlacePaymentWithCRCard; only the
                // servicename value differs between the two requests.
                string response = await SendRequestAsync(URL_MKP_PAYMENT,
                                                        data,
                                                        isJsonReq: true);
                var newData = DeserializeObject<energy.TransactionEntity>(response);

                return newData;
            }
            catch (Exception ex)
            {
                // As in the other methods, a failure anywhere in the try becomes a
                // TransactionEntity from CreateResultFromException.
                return await CreateResultFromException<energy.TransactionEntity>(ex);
            }
        }

        /// <summary>
        /// Lists published marketplace banners. All six filter and paging arguments arrive as
        /// strings and are forwarded without parsing or range checks. The request goes to URL_MKP
        /// rather than the payment URL.
        /// </summary>
        public async Task<energy.MKPBannerList> ListBanner(string contentType, string displayType, string maxLimit, string pageIndex, string pageSize, string mode)
        {
            // In sim mode the method waits one second, then returns one active banner with Result
            // true. Banner screens can then run with no server.
            if (PrinoMex.Current.Mode == "sim")
            {
                await Task.Delay(1000);
                return new energy.MKPBannerList
                {
                    Banners = new List<energy.MKPBannerEntity>()
                {
                    new energy.MKPBannerEntity
                    {
                        // ContentId, ContentType, PartnerId, DisplayType and SortOrder are numbers
                        // here, while the request sends its filters as strings.
                        ContentId = 3,
                        ContentType = 1,
                        ContentName = "AIS Play",
                        PartnerId= 3,
                        CategoryCode="1",
                        CategoryName= "Order",
                        DisplayType= 1,
                        BannerPathTH = "http://192.168.35.86/MKP.Web/static/media/Banner/Banner_3.png",
                        BannerPathEN = "http://192.168.35.86/MKP.Web/static/media/Banner/Banner_3.png",
                        LinkToPageTH= null,
                        LinkToPageEN= null,
                        DisplayBegin= DateTime.Now,
                        DisplayEnd= DateTime.Now,
                        PublishDate= DateTime.Now,
                        PublishBy ="nan",
                        SortOrder= 1,
                        IsActive= true,
                    }
                },
                    Result = true,
                };
            }
            try
            {
                // The six paging and filter values are added even when null, so the request always
                // carries all seven keys.
                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "ListPublishBanner");
                // Keys in this request are upper case, unlike the lower-case keys the other
                // requests in this class use.
                data.Add("CONTENT_TYPE", contentType);
                data.Add("DISPLAY_TYPE", displayType);
                data.Add("MAX_LIMIT", maxLimit);
                data.Add("PAGE_INDEX", pageIndex);
                data.Add("PAGE_SIZE", pageSize);
                data.Add("MODE", mode);

                // Posted to URL_MKP with the same JSON mode as the payment calls.
                string response = await SendRequestAsync(URL_MKP,
                                                        data,
                                                        isJsonReq: true);
                // A reply that cannot be deserialized into MKPBannerList raises an exception here,
                // which the catch below converts.
                var newData = DeserializeObject<energy.MKPBannerList>(response);

                return newData;
            }
            catch (Exception ex)
            {
                // Exceptions become an MKPBannerList from CreateResultFromException, so the return
                // type stays the same on failure.
                return await CreateResultFromException<energy.MKPBannerList>(ex);
            }
        }

        /// <summary>
        /// Requests a token under servicename "generatetokenbycustid". Apart from servicename, the
        /// request dictionary carries no customer data.
        /// </summary>
        public async Task<energy.ResultEntity> GenerateTokenByCustId()
        {
            // In sim mode the method returns at once, with no delay, a ResultEntity whose
            // ResultValue is the fixed token "11223344".
            if (PrinoMex.Current.Mode == "sim")
            {
                return new energy.ResultEntity
                {
                    ResultValue = "11223344",
                };
            }
            try
            {
                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "generatetokenbycustid");

                // The request holds only one entry, so whatever identifies the customer is not
                // supplied by this method's arguments.
                string response = await SendRequestAsync(URL_MKP,
                                                        data,
                                                        isJsonReq: true);
                // The token comes back inside a ResultEntity, read by the caller from its fields.
                var newData = DeserializeObject<energy.ResultEntity>(response);

                return newData;
            }
            catch (Exception ex)
            {
                return await CreateResultFromException<energy.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Renews the given token under servicename "renewtoken". This method has no sim branch, so
        /// it sends a request in every mode.
        /// </summary>
        public async Task<energy.ResultEntity> RenewToken(string tokenId)
        {
            try
            {
                IDictionary<string, string> data = new Dictionary<string, string>();
                data.Add("servicename", "renewtoken");
                // tokenId is forwarded unchanged; a null tokenId becomes a null value in the
                // dictionary.
                data.Add("tokenid", tokenId);
                
                string response = await SendRequestAsync(URL_MKP,
                                                        data,
                                                        isJsonReq: true);
                // The reply deserializes into the same ResultEntity type that
                // GenerateTokenByCustId returns.
                var newData = DeserializeObject<energy.ResultEntity>(response);

                return newData;
            }
            catch (Exception ex)
            {
                // Failures map to a ResultEntity through CreateResultFromException, as in the
                // other calls.
                return await CreateResultFromException<energy.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Checks a person against a blacklist using first name, last name and citizen id, sent
        /// under servicename "checkblacklist".
        /// </summary>
        public async Task<energy.ResultEntity> TipCheckBlackList(string firstname, string lastname, string citizenId)
        {
            // In sim mode the method returns at once a ResultEntity with Result true and ErrorCode
            // "0000", without any request.
            if (PrinoMex.Current.Mode == "sim")
            {
                return new energy.ResultEntity
                {
                    Result = true,
                    ErrorCode = "0000",
                };
            }
            try
            {
                IDictionary<string, string> data = new Dictionary<string, string>();
                // The three identity values are forwarded as given; nothing here trims, validates
                // or checks them for null.
                data.Add("servicename", "checkblacklist");
                data.Add("firstname", firstname);
                data.Add("lastname", lastname);
                data.Add("citizenid", citizenId);

                string response = await SendRequestAsync(URL_MKP,
                                                        data,
                                                        isJsonReq: true);
                // How Result and ErrorCode should be read is left to the caller; this method
                // returns the deserialized entity as is.
                var newData = DeserializeObject<energy.ResultEntity>(response);

                return newData;
            }
            catch (Exception ex)
            {

                // Any exception in building, sending or parsing becomes a ResultEntity from
                // CreateResultFromException.
                return await CreateResultFromException<energy.ResultEntity>(ex);
            }
        }

        /// <summary>
        /// Returns a fixed catalogue of eight billers, IDs "1" to "8", in four groups of two:
        /// Mobile Top up, Mobile Package, Top up e-Wallet and Other. No request is made in any
        /// mode. Nothing is awaited on the success path, so the returned task is already complete.
        /// </summary>
        public async Task<energy.BillerList> ListTopUpBiller()
        {
            try
            {
                // The list is built fresh on each call, so callers may change the returned objects
                // without affecting later calls.
                return new energy.BillerList
                {
                    Biller = new List<energy.BillerEntity>()
                {
                    new energy.BillerEntity
                        {
                            // IsPopular is true on billers 1 to 5 and left at its default on 6 to
                            // 8; only biller 3 sets IsNewTopupBiller. Billers 3, 4, 5, 6 and 8
                            // have an empty ImgPath, so the UI gets an empty path for them.
                            BillerID = "1",
                            NameEN = "Mobile Top up 1",
                            NameTH = "เติมเงิน 1",
                            GroupNameEN = "Mobile Top up",
                            GroupNameTH = "เติมเงินมือถือ",
                            IsPopular = true,
                            ImgPath = "https://www.mobilebank.example/FENLAREX.BRABEDEX.WebSite/resource/cmsimage/biller/syrorel/20171106_112403163.jpg"
                        },
                        new energy.BillerEntity
                        {
                            BillerID = "2",
                            NameEN = "Mobile Top up 2",
                            NameTH = "เติมเงิน 2",
                            GroupNameEN = "Mobile Top up",
                            GroupNameTH = "เติมเงินมือถือ",
                            IsPopular = true,
                            ImgPath = "https://www.mobilebank.example/FENLAREX.BRABEDEX.WebSite/resource/cmsimage/biller/syrorel/20200505_11544482.png"
                        },
                        new energy.BillerEntity
                        {
                            BillerID = "3",
                            NameEN = "Mobile Package 1",
                            NameTH = "แพ็คเกจเสริม 1",
                            GroupNameEN = "Mobile Package",
                            GroupNameTH = "แพ็คเกจเสริม",
                            IsPopular = true,
                            IsNewTopupBiller = true,
                            ImgPath = ""
                        },
                        new energy.BillerEntity
                        {
                            BillerID = "4",
                            NameEN = "Mobile Package 2",
                            NameTH = "แพ็คเกจเสริม 2",
                            GroupNameEN = "Mobile Package",
                            GroupNameTH = "แพ็คเกจเสริม",
                            IsPopular = true,
                            ImgPath = ""
                        },
                        new energy.BillerEntity
                        {
                            BillerID = "5",
                            NameEN = "Top up e-Wallet 1",
                            NameTH = "เติมเงิน e-Wallet 1",
                            GroupNameEN = "Top up e-Wallet",
                            GroupNameTH = "เติมเงิน e-Wallet",
                            IsPopular = true,
                            ImgPath = ""
                        },
                        new energy.BillerEntity
                        {
                            BillerID = "6",
                            NameEN = "Top up e-Wallet 2",
                            NameTH = "เติมเงิน e-Wallet 2",
                            GroupNameEN = "Top up e-Wallet",
                            GroupNameTH = "เติมเงิน e-Wallet",
                            ImgPath = ""
                        },
                        new energy.BillerEntity
                        {
                            BillerID = "7",
                            NameEN = "Other 1",
                            NameTH = "อื่นๆ 1",
                            GroupNameEN = "Other",
                            GroupNameTH = "อื่นๆ",
                            ImgPath = "https://www.mobilebank.example/FENLAREX.BRABEDEX.WebSite/resource/cmsimage/biller/syrorel/20171106_112755307.jpg"
                        },
                        new energy.BillerEntity
                        {
                            BillerID = "8",
                            NameEN = "Other 2",
                            NameTH = "อื่นๆ 2",
                            GroupNameEN = "Other",
                            GroupNameTH = "อื่นๆ",
                            ImgPath = ""
                        },
                }
                };
            }
            catch (Exception ex)
            {
                // Same exception mapping as the other methods, returning a BillerList from
                // CreateResultFromException.
                return await CreateResultFromException<energy.BillerList>(ex);
            }
        }
    }
}

/*
 * Holds the result of a travel-card sell inquiry: currency, rate, card number, reference code and
 * note. It also carries the transaction fee in the currency and in THB, total and net-total
 * amounts in both, the transaction time and the source account name.
 */
using System;
using Newtonsoft.Json;

namespace BrasaRex.DTO.TravelCard
{
	public class SellInquiryResponse : BaseEntity
	{		
		[JsonProperty("ccy")]
		public string Ccy { get; set; }

		[JsonProperty("RateDPS")]
		public Int32 RateDPS { get; set; }

		[JsonProperty("cardNumber")]
		public string CardNumber { get; set; }

		/// <summary>
		/// AmountDPS, ToAccNo and QRCimagevalue have no JSON key attribute, so Json.NET reads and
		/// writes them under these C# names.
		/// </summary>
		public Int32 AmountDPS { get; set; }

		public string ToAccNo { get; set; }

		[JsonProperty("syrorelRefCode")]
		public string SyrorelRefCode { get; set; }

		[JsonProperty("note")]
		public string Note { get; set; }

		public string QRCimagevalue { get; set; }

		[JsonProperty( "transactionFeeCcy" )]
		public Decimal TransactionFeeCcy { get; set; }

		[JsonProperty( "transactionFeeTHB" )]
		public Decimal TransactionFeeTHB { get; set; }

		/// <summary>
		/// Not nullable, so a missing key leaves DateTime.MinValue.
		/// </summary>
		[JsonProperty( "transactionDateTime" )]
		public DateTime TransactionDateTime { get; set; }


		[JsonProperty( "totalTHBAmount" )]
		public Decimal TotalTHBAmount { get; set; }

		[JsonProperty( "totalCcyAmount" )]
		public Decimal TotalCcyAmount { get; set; }

		[JsonProperty( "totalNetTHBAmount" )]
		public Decimal TotalNetTHBAmount { get; set; }

		[JsonProperty( "totalNetCcyAmount" )]
		public Decimal TotalNetCcyAmount { get; set; }

		[JsonProperty( "frAccName" )]
		public String FrAccName { get; set; }
	}
}

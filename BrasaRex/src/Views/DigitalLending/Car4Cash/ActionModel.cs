/*
 * Plain data holders for one action entry, with its text, color, optional time and status, where
 * CurrentStatus pairs a PersonalLoan step with an apply status.
 */
namespace BrasaRex.Views.DigitalLending.Car4Cash
{
	using System;
	using Newtonsoft.Json;
	using Xamarin.Forms;

	public class ActionModel
	{
		public BrasaRex.Views.DigitalLending.PersonalLoan.APPLY_STATUS ActionImageStatus { get; set; }

		public CurrentStatus Status { get; set; }

		public string Action { get; set; }
		public Color ActionColor { get; set; }

		/// <summary>
		/// Nullable, so an entry can carry no time at all.
		/// </summary>
		public DateTime? ActionTime { get; set; }

		public string ActionCurrentStatus { get; set; }
	}

	public class CurrentStatus
	{
		/// <summary>
		/// Public fields rather than properties; Newtonsoft.Json still serializes public fields by
		/// default.
		/// </summary>
		public BrasaRex.Views.DigitalLending.PersonalLoan.APPLY_STEP CurrentStep;
		public BrasaRex.Views.DigitalLending.PersonalLoan.APPLY_STATUS CurrentApplyStatus;
	}
}

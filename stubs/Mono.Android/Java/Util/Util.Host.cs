// Stand-in for the Android host (Mono.Android): java.util's Locale, TimeZone and ArrayList, answering
// from this machine's culture, clock and time zone.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Java.Util
{
	public sealed partial class Locale
	{
		Locale (CultureInfo culture)
		{
			Language = culture.TwoLetterISOLanguageName == "iv" ? "" : culture.TwoLetterISOLanguageName;
			Country = culture.Name.Contains ("-") ? culture.Name.Substring (culture.Name.LastIndexOf ('-') + 1) : "";
		}

		// The phone's own locale: that of this machine, whatever culture the app sets for its .NET threads.
		public static Locale Default => new Locale (CultureInfo.InstalledUICulture);

		public string Language { get; }

		public string Country { get; }
	}

	public enum TimeZoneStyle
	{
		Short = 0,
		Long = 1,
	}

	public class TimeZone : Java.Lang.Object
	{
		readonly TimeZoneInfo zone;

		TimeZone (TimeZoneInfo zone)
		{
			this.zone = zone;
		}

		public static TimeZone Default => new TimeZone (TimeZoneInfo.Local);

		public string ID => zone.Id;

		public bool InDaylightTime (Date date) => zone.IsDaylightSavingTime (date.Instant);

		/// <summary>The long name, or for the short style the offset from GMT (as java.util does for a zone without an abbreviation).</summary>
		public string GetDisplayName (bool daylight, TimeZoneStyle style)
		{
			if (style == TimeZoneStyle.Long)
				return daylight ? zone.DaylightName : zone.StandardName;
			var offset = zone.BaseUtcOffset + (daylight ? TimeSpan.FromHours (1) : TimeSpan.Zero);
			return "GMT" + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString ("hh\\:mm");
		}
	}

	public partial class Date
	{
		internal DateTime Instant { get; } = DateTime.UtcNow;
	}

	public class ArrayList : Java.Lang.Object
	{
		readonly List<Java.Lang.Object> items = new List<Java.Lang.Object> ();

		public int Size () => items.Count;

		public bool Add (Java.Lang.Object item)
		{
			items.Add (item);
			return true;
		}
	}
}

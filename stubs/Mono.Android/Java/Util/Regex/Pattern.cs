// Stand-in for the Android host (Mono.Android): java.util.regex.Pattern, matching with .NET regular
// expressions.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Java.Util.Regex
{
	public sealed class Pattern : Java.Lang.Object
	{
		Pattern () { }

		/// <summary>Whether the whole of <paramref name="input"/> matches <paramref name="regex"/>.</summary>
		public static bool Matches (string regex, string input) => System.Text.RegularExpressions.Regex.IsMatch (input, "^(?:" + regex + ")$");
	}
}

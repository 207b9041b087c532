/*
 * Wraps a Java exception in an EventArgs so a .NET event handler can read it through P0.
 */
using System;

namespace Com.Evdemex.Sdk.Rest
{
	public class ExceptionEventArgs : global::System.EventArgs
	{

		public ExceptionEventArgs (global::Java.Lang.Exception p0)
		{
			this.p0 = p0;
		}

		global::Java.Lang.Exception p0;
		public global::Java.Lang.Exception P0 {
			get { return p0; }
		}
	}
}

/*
 * Wraps a RESTResponse in an EventArgs so a .NET event handler receives the response object
 * through P0.
 */
using System;

namespace Com.Evdemex.Sdk.Rest
{
	public class ResponseEventArgs : global::System.EventArgs
	{

		public ResponseEventArgs (global::Com.Evdemex.Sdk.Rest.RESTResponse p0)
		{
			this.p0 = p0;
		}

		global::Com.Evdemex.Sdk.Rest.RESTResponse p0;
		public global::Com.Evdemex.Sdk.Rest.RESTResponse P0 {
			get { return p0; }
		}
	}
}

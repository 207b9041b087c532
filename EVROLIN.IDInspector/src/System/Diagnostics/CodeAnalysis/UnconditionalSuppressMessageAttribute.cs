namespace System.Diagnostics.CodeAnalysis {
	/// <summary>
	/// Trimming/AOT warning suppression for netstandard2.0, which lacks the framework's own copy.
	/// The analyzers match it by name.
	/// </summary>
	[global::System.AttributeUsage (global::System.AttributeTargets.All, Inherited = false, AllowMultiple = true)]
	internal sealed class UnconditionalSuppressMessageAttribute : global::System.Attribute {
		public UnconditionalSuppressMessageAttribute (string category, string checkId)
		{
			Category = category;
			CheckId = checkId;
		}

		public string Category { get; }
		public string CheckId { get; }
		public string Justification { get; set; }
	}
}

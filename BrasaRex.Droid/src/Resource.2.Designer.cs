#pragma warning disable 1591

namespace BrasaRex.Droid {
	
	
	/// <summary>
	///  Fake resource ids for Resource.*.designer.cs
	/// </summary>
	public partial class Resource {
		
		public partial class Styleable {
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7F120000
			public const int filepaths = 2131886080;
			
			// aapt resource value: 0x7F120001
			public const int image_share_filepaths = 2131886081;
			
			// aapt resource value: 0x7F120002
			public const int network_security_config = 2131886082;
			
			// aapt resource value: 0x7F120003
			public const int nfc_tech_filter = 2131886083;
			
			// aapt resource value: 0x7F120004
			public const int permission_file_paths = 2131886084;
			
			// aapt resource value: 0x7F120005
			public const int xamarin_essentials_fileprovider_file_paths = 2131886085;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591

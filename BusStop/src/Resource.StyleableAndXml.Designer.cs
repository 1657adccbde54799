#pragma warning disable 1591

namespace BusStop {
	public partial class Resource {
		
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			// aapt resource value: 0x7f0f0000
			public const int image_share_filepaths = 2131886080;
			
			// aapt resource value: 0x7f0f0001
			public const int microsoft_maui_essentials_fileprovider_file_paths = 2131886081;
			
			// aapt resource value: 0x7f0f0002
			public const int network_security_config = 2131886082;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591

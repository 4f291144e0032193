#pragma warning disable 1591

namespace Ponto_Digital_GPS.Droid {
	
	
	public partial class Resource {
		
		/// <summary>
		/// Uso de estilo para atributos personalizados.
		/// </summary>
		public partial class Styleable {
			
			private Styleable() {
			}
		}
		
		public partial class Xml {
			
			/// <summary>Uso de xml para a propriedade Android Resource.</summary>
			public const int com_android_billingclient_phenotype = 2131951616;
			
			/// <summary>Uso de xml para a propriedade Android Resource.</summary>
			public const int image_share_filepaths = 2131951617;
			
			/// <summary>Uso de xml para a propriedade Android Resource.</summary>
			public const int standalone_badge = 2131951618;
			
			/// <summary>Uso de xml para a propriedade Android Resource.</summary>
			public const int standalone_badge_gravity_bottom_end = 2131951619;
			
			/// <summary>Uso de xml para a propriedade Android Resource.</summary>
			public const int standalone_badge_gravity_bottom_start = 2131951620;
			
			/// <summary>Uso de xml para a propriedade Android Resource.</summary>
			public const int standalone_badge_gravity_top_start = 2131951621;
			
			/// <summary>Uso de xml para a propriedade Android Resource.</summary>
			public const int standalone_badge_offset = 2131951622;
			
			/// <summary>Uso de xml para a propriedade Android Resource.</summary>
			public const int xamarin_essentials_fileprovider_file_paths = 2131951623;
			
			static Xml() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml() {
			}
		}
	}
}
#pragma warning restore 1591

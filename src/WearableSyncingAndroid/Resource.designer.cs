#pragma warning disable 1591

namespace WearableSyncingAndroid {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource {
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
		public Resource() {
		}
		
		public class Attribute {
			
			// aapt resource value: 0x7f010000
			public static int dividerWidth = 2130771968;
			
			// aapt resource value: 0x7f010002
			public static int martines_font = 2130771970;
			
			// aapt resource value: 0x7f010001
			public static int proxima_font = 2130771969;
			
			static Attribute() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute() {
			}
		}
		
		public class Id {
			
			// aapt resource value: 0x7f030000
			public static int black = 2130903040;
			
			// aapt resource value: 0x7f030001
			public static int black_italic = 2130903041;
			
			// aapt resource value: 0x7f030002
			public static int bold = 2130903042;
			
			// aapt resource value: 0x7f030003
			public static int bold_italic = 2130903043;
			
			// aapt resource value: 0x7f030004
			public static int extrabold = 2130903044;
			
			// aapt resource value: 0x7f030005
			public static int extrabold_italic = 2130903045;
			
			// aapt resource value: 0x7f030006
			public static int light = 2130903046;
			
			// aapt resource value: 0x7f030007
			public static int light_italic = 2130903047;
			
			// aapt resource value: 0x7f030008
			public static int regular = 2130903048;
			
			// aapt resource value: 0x7f030009
			public static int regular_italic = 2130903049;
			
			// aapt resource value: 0x7f03000a
			public static int semibold = 2130903050;
			
			// aapt resource value: 0x7f03000b
			public static int semibold_italic = 2130903051;
			
			// aapt resource value: 0x7f03000c
			public static int thin = 2130903052;
			
			// aapt resource value: 0x7f03000d
			public static int thin_italic = 2130903053;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public class String {
			
			// aapt resource value: 0x7f020000
			public static int library_name = 2130837504;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public class Styleable {
			
			public static int[] HorizontalListView = new int[] {
					16842976,
					16843049,
					16843685,
					2130771968};
			
			// aapt resource value: 1
			public static int HorizontalListView_android_divider = 1;
			
			// aapt resource value: 0
			public static int HorizontalListView_android_fadingEdgeLength = 0;
			
			// aapt resource value: 2
			public static int HorizontalListView_android_requiresFadingEdge = 2;
			
			// aapt resource value: 3
			public static int HorizontalListView_dividerWidth = 3;
			
			public static int[] MartinesView = new int[] {
					2130771970};
			
			// aapt resource value: 0
			public static int MartinesView_martines_font = 0;
			
			public static int[] ProximaView = new int[] {
					2130771969};
			
			// aapt resource value: 0
			public static int ProximaView_proxima_font = 0;
			
			static Styleable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Styleable() {
			}
		}
	}
}
#pragma warning restore 1591

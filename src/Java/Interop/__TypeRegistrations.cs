/*
 * Registers one Java package with the Android type manager and supplies a converter that maps Java
 * class names in it to managed types. The mapping table is built on the first lookup and kept in a
 * static field. Each entry is a Java name and a managed type name separated by a colon.
 */
using System;
using Android.Runtime;

namespace Java.Interop {

	internal class __TypeRegistrations {

		/// <summary>
		/// The two arrays are parallel: the package at index 0 is served by the converter at index
		/// 0.
		/// </summary>
		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
					new string[]{
						"net/hockeyapp/android"
					},
					new Converter<string, Type>[]{
						lookup_net_hockeyapp_android_package,
					}
			);
		}

		/// <summary>
		/// Returns null if the Java name has no entry. Otherwise the managed name goes to
		/// Type.GetType, which also returns null if that type can't be loaded.
		/// </summary>
		static Type Lookup (string[] mappings, string javaType)
		{
			string acw_type = TypeManager.LookupTypeMapping (mappings, javaType);
			if (acw_type == null)
				return null;
#pragma warning disable 0618
			return Type.GetType (acw_type);
#pragma warning restore 0618
		}

		static string[] package_net_hockeyapp_android_mappings;
		static Type lookup_net_hockeyapp_android_package (string klass)
		{
			// Built on the first call and reused by every later lookup.
			if (package_net_hockeyapp_android_mappings == null) {
				package_net_hockeyapp_android_mappings = new string[] {
					"net/hockeyapp/android/Constants:HockeyApp.Constants",
					"net/hockeyapp/android/CrashManager:HockeyApp.CrashManager",
					"net/hockeyapp/android/CrashManagerListener:HockeyApp.CrashManagerListener",
					"net/hockeyapp/android/ExceptionHandler:HockeyApp.ExceptionHandler",
					"net/hockeyapp/android/ExpiryInfoActivity:HockeyApp.ExpiryInfoActivity",
					"net/hockeyapp/android/FeedbackActivity:HockeyApp.FeedbackActivity",
					"net/hockeyapp/android/FeedbackManager:HockeyApp.FeedbackManager",
					"net/hockeyapp/android/FeedbackManagerListener:HockeyApp.FeedbackManagerListener",
					"net/hockeyapp/android/StringListener:HockeyApp.StringListener",
					"net/hockeyapp/android/Strings:HockeyApp.Strings",
					"net/hockeyapp/android/Tracking:HockeyApp.Tracking",
					"net/hockeyapp/android/UpdateActivity:HockeyApp.UpdateActivity",
					"net/hockeyapp/android/UpdateFragment:HockeyApp.UpdateFragment",
					"net/hockeyapp/android/UpdateManager:HockeyApp.UpdateManager",
					"net/hockeyapp/android/UpdateManagerListener:HockeyApp.UpdateManagerListener",
				};
			}
			return Lookup (package_net_hockeyapp_android_mappings, klass);
		}
	}
}

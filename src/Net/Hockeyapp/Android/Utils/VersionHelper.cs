/*
 * Managed wrapper of the Java class net.hockeyapp.android.utils.VersionHelper. It has no members
 * of its own beyond the JNI class lookup.
 */
using System;
using Android.Runtime;

namespace Net.Hockeyapp.Android.Utils
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android.utils']/class[@name='VersionHelper']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/utils/VersionHelper", DoNotGenerateAcw=true)]
	public class VersionHelper : global::Java.Lang.Object
	{
		/// <summary>
		/// Cached class handle that FindClass fills on the first read of class_ref.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/utils/VersionHelper", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (VersionHelper); }
		}

		/// <summary>
		/// Called by the runtime to wrap a Java object that already exists; transfer decides who
		/// owns the handle.
		/// </summary>
		protected VersionHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

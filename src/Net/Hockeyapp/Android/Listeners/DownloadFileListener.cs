/*
 * Managed wrapper of the Java class net.hockeyapp.android.listeners.DownloadFileListener. It adds
 * no members, only the plumbing that ties C# instances to the Java class.
 */
using System;
using Android.Runtime;

namespace Net.Hockeyapp.Android.Listeners
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android.listeners']/class[@name='DownloadFileListener']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/listeners/DownloadFileListener", DoNotGenerateAcw=true)]
	public class DownloadFileListener : global::Java.Lang.Object
	{
		/// <summary>
		/// Caches the JNI class reference: FindClass fills it on first use and reuses it
		/// afterwards.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/listeners/DownloadFileListener", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (DownloadFileListener); }
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer says who owns the JNI
		/// reference.
		/// </summary>
		protected DownloadFileListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}

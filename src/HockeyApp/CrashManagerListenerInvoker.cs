/*
 * Concrete type for wrapping an existing Java CrashManagerListener, since the abstract base cannot
 * be created. Its ThresholdType equals its own type, so calls dispatch virtually into Java.
 */
using System;
using Android.Runtime;

namespace HockeyApp
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']"
	[Register ("net/hockeyapp/android/CrashManagerListener", DoNotGenerateAcw=true)]
	internal class CrashManagerListenerInvoker : CrashManagerListener {

		public CrashManagerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (CrashManagerListenerInvoker); }
		}
	}
}

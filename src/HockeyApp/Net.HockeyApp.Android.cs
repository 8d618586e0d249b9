#pragma warning disable 1591

using System;
using System.Collections.Generic;
using Android.Runtime;

#region "_UpdateActivityInterfaceInvoker.cs"
namespace HockeyApp {
	/// <summary>
	/// <para>Invoker for the interface that supplies the layout view of the update activity.</para>
	/// </summary>
	/// <java-name>
	/// net/hockeyapp/android/UpdateActivityInterface
	/// </java-name>
	[global::Android.Runtime.RegisterAttribute ("net/hockeyapp/android/UpdateActivityInterface", DoNotGenerateAcw=true)]
	internal class IUpdateActivityInterfaceInvoker : global::Java.Lang.Object, global::HockeyApp.IUpdateActivityInterface {

		static IntPtr java_class_ref = JNIEnv.FindClass ("net/hockeyapp/android/UpdateActivityInterface");
		IntPtr class_ref;

		public IUpdateActivityInterfaceInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IUpdateActivityInterfaceInvoker); }
		}

		static Delegate cb_getLayoutView;
		IntPtr id_getLayoutView;
		public unsafe global::Android.Views.View LayoutView {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/interface[@name='UpdateActivityInterface']/method[@name='getLayoutView' and count(parameter)=0]"
			[Register ("getLayoutView", "()Landroid/view/View;", "GetGetLayoutViewHandler")]
			get {
				if (id_getLayoutView == IntPtr.Zero)
					id_getLayoutView = JNIEnv.GetMethodID (class_ref, "getLayoutView", "()Landroid/view/View;");
					return global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallObjectMethod  (Handle, id_getLayoutView), JniHandleOwnership.TransferLocalRef);
			}
		}
		// End Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/interface[@name='UpdateActivityInterface']/method[@name='getLayoutView' and count(parameter)=0]"

		public new static global::HockeyApp.IUpdateActivityInterface GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::HockeyApp.IUpdateActivityInterface> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "net.hockeyapp.android.UpdateActivityInterface"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate GetGetLayoutViewHandler ()
		{
			if (cb_getLayoutView == null)
				cb_getLayoutView = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLayoutView);
			return cb_getLayoutView;
		}

		static IntPtr n_GetLayoutView (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.IUpdateActivityInterface __this = global::Java.Lang.Object.GetObject<global::HockeyApp.IUpdateActivityInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.LayoutView);
		}

	}
}
#endregion

#region "_UpdateInfoListenerInvoker.cs"
namespace HockeyApp {
	/// <summary>
	/// <para>A listener to query the current version code.</para>
	/// </summary>
	/// <java-name>
	/// net/hockeyapp/android/UpdateInfoListener
	/// </java-name>
	[global::Android.Runtime.RegisterAttribute ("net/hockeyapp/android/UpdateInfoListener", DoNotGenerateAcw=true)]
	internal class IUpdateInfoListenerInvoker : global::Java.Lang.Object, global::HockeyApp.IUpdateInfoListener {

		static IntPtr java_class_ref = JNIEnv.FindClass ("net/hockeyapp/android/UpdateInfoListener");
		IntPtr class_ref;

		public IUpdateInfoListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IUpdateInfoListenerInvoker); }
		}

		static Delegate cb_getCurrentVersionCode;
		IntPtr id_getCurrentVersionCode;
		public unsafe int CurrentVersionCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/interface[@name='UpdateInfoListener']/method[@name='getCurrentVersionCode' and count(parameter)=0]"
			[Register ("getCurrentVersionCode", "()I", "GetGetCurrentVersionCodeHandler")]
			get {
				if (id_getCurrentVersionCode == IntPtr.Zero)
					id_getCurrentVersionCode = JNIEnv.GetMethodID (class_ref, "getCurrentVersionCode", "()I");
					return JNIEnv.CallIntMethod  (Handle, id_getCurrentVersionCode);
			}
		}
		// End Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/interface[@name='UpdateInfoListener']/method[@name='getCurrentVersionCode' and count(parameter)=0]"

		public new static global::HockeyApp.IUpdateInfoListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::HockeyApp.IUpdateInfoListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "net.hockeyapp.android.UpdateInfoListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		static Delegate GetGetCurrentVersionCodeHandler ()
		{
			if (cb_getCurrentVersionCode == null)
				cb_getCurrentVersionCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCurrentVersionCode);
			return cb_getCurrentVersionCode;
		}

		static int n_GetCurrentVersionCode (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.IUpdateInfoListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.IUpdateInfoListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentVersionCode;
		}

	}
}
#endregion

#region "StringListener.cs"
namespace HockeyApp {
	/// <summary>
	/// <para>Listener for getting strings from the application.</para>
	/// </summary>
	/// <java-name>
	/// net/hockeyapp/android/StringListener
	/// </java-name>
	[global::Android.Runtime.Register ("net/hockeyapp/android/StringListener", DoNotGenerateAcw=true)]
	public abstract class StringListener : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/StringListener", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (StringListener); }
		}

		protected StringListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='StringListener']/constructor[@name='StringListener' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public StringListener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;


			if (GetType () != typeof (StringListener)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		static Delegate cb_getStringForResource_I;
		static IntPtr id_getStringForResource_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='StringListener']/method[@name='getStringForResource' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("getStringForResource", "(I)Ljava/lang/String;", "GetGetStringForResource_IHandler")]
		public virtual unsafe string GetStringForResource (int resourceID)
		{
			if (id_getStringForResource_I == IntPtr.Zero)
				id_getStringForResource_I = JNIEnv.GetMethodID (class_ref, "getStringForResource", "(I)Ljava/lang/String;");
			if (GetType () == ThresholdType)
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getStringForResource_I, new JValue (resourceID)), JniHandleOwnership.TransferLocalRef);
			else
				return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getStringForResource_I, new JValue (resourceID)), JniHandleOwnership.TransferLocalRef);
		}


#pragma warning disable 0169
		static Delegate GetGetStringForResource_IHandler ()
		{
			if (cb_getStringForResource_I == null)
				cb_getStringForResource_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_GetStringForResource_I);
			return cb_getStringForResource_I;
		}

		static IntPtr n_GetStringForResource_I (IntPtr jnienv, IntPtr native__this, int resourceID)
		{
			global::HockeyApp.StringListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.StringListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.GetStringForResource (resourceID));
		}
#pragma warning restore 0169
	}
}
#endregion

#region "StringListenerInvoker.cs"
namespace HockeyApp {
	/// <summary>
	/// <para>Listener for getting strings from the application.</para>
	/// </summary>
	/// <java-name>
	/// net/hockeyapp/android/StringListener
	/// </java-name>
	[global::Android.Runtime.RegisterAttribute ("net/hockeyapp/android/StringListener", DoNotGenerateAcw=true)]
	internal class StringListenerInvoker : global::HockeyApp.StringListener {
		public StringListenerInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (StringListenerInvoker); }
		}

	}
}
#endregion

#region "Strings.cs"
namespace HockeyApp {
	/// <summary>
	/// <para>A class to get localized strings from the SDK.</para>
	/// </summary>
	/// <java-name>
	/// net/hockeyapp/android/Strings
	/// </java-name>
	[global::Android.Runtime.Register ("net/hockeyapp/android/Strings", DoNotGenerateAcw=true)]
	public class Strings : global::Java.Lang.Object {

		/// <summary>
		/// <para>The English strings of the SDK. </para>
		/// </summary>
		/// <java-name>
		/// ENGLISH
		/// </java-name>
		[global::Android.Runtime.Register ("ENGLISH")]
		public static global::System.Collections.Generic.IList<string> English {
			get {
				if (ENGLISH_jfieldId == IntPtr.Zero)
					ENGLISH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ENGLISH", "[Ljava/lang/String;");
				IntPtr __ret = JNIEnv.GetStaticObjectField (class_ref, ENGLISH_jfieldId);
				return global::Android.Runtime.JavaArray<string>.FromJniHandle (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (ENGLISH_jfieldId == IntPtr.Zero)
					ENGLISH_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ENGLISH", "[Ljava/lang/String;");
				IntPtr native_value = global::Android.Runtime.JavaArray<string>.ToLocalJniHandle (value);
				JNIEnv.SetStaticField (class_ref, ENGLISH_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		static IntPtr ENGLISH_jfieldId;

		/// <summary>
		/// <para>ID of the title of the crash dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("CRASH_DIALOG_TITLE_ID")]
		public const int CrashDialogTitleId = 0;

		/// <summary>
		/// <para>ID of the message of the crash dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("CRASH_DIALOG_MESSAGE_ID")]
		public const int CrashDialogMessageId = 1;

		/// <summary>
		/// <para>ID of the negative button of the crash dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("CRASH_DIALOG_NEGATIVE_BUTTON_ID")]
		public const int CrashDialogNegativeButtonId = 2;

		/// <summary>
		/// <para>ID of the positive button of the crash dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("CRASH_DIALOG_POSITIVE_BUTTON_ID")]
		public const int CrashDialogPositiveButtonId = 3;

		/// <summary>
		/// <para>ID of the title of the download failed dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("DOWNLOAD_FAILED_DIALOG_TITLE_ID")]
		public const int DownloadFailedDialogTitleId = 4;

		/// <summary>
		/// <para>ID of the message of the download failed dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("DOWNLOAD_FAILED_DIALOG_MESSAGE_ID")]
		public const int DownloadFailedDialogMessageId = 5;

		/// <summary>
		/// <para>ID of the negative button of the download failed dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("DOWNLOAD_FAILED_DIALOG_NEGATIVE_BUTTON_ID")]
		public const int DownloadFailedDialogNegativeButtonId = 6;

		/// <summary>
		/// <para>ID of the positive button of the download failed dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("DOWNLOAD_FAILED_DIALOG_POSITIVE_BUTTON_ID")]
		public const int DownloadFailedDialogPositiveButtonId = 7;

		/// <summary>
		/// <para>ID of the text of the toast for a mandatory update</para>
		/// </summary>
		[global::Android.Runtime.Register ("UPDATE_MANDATORY_TOAST_ID")]
		public const int UpdateMandatoryToastId = 8;

		/// <summary>
		/// <para>ID of the title of the update dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("UPDATE_DIALOG_TITLE_ID")]
		public const int UpdateDialogTitleId = 9;

		/// <summary>
		/// <para>ID of the message of the update dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("UPDATE_DIALOG_MESSAGE_ID")]
		public const int UpdateDialogMessageId = 10;

		/// <summary>
		/// <para>ID of the negative button of the update dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("UPDATE_DIALOG_NEGATIVE_BUTTON_ID")]
		public const int UpdateDialogNegativeButtonId = 11;

		/// <summary>
		/// <para>ID of the positive button of the update dialog</para>
		/// </summary>
		[global::Android.Runtime.Register ("UPDATE_DIALOG_POSITIVE_BUTTON_ID")]
		public const int UpdateDialogPositiveButtonId = 12;

		/// <summary>
		/// <para>ID of the title of the view which informs that the update expired</para>
		/// </summary>
		[global::Android.Runtime.Register ("EXPIRY_INFO_TITLE_ID")]
		public const int ExpiryInfoTitleId = 13;

		/// <summary>
		/// <para>ID of the text of the view which informs that the update expired</para>
		/// </summary>
		[global::Android.Runtime.Register ("EXPIRY_INFO_TEXT_ID")]
		public const int ExpiryInfoTextId = 14;

		/// <summary>
		/// <para>ID of the title shown when sending the feedback failed</para>
		/// </summary>
		[global::Android.Runtime.Register ("FEEDBACK_FAILED_TITLE_ID")]
		public const int FeedbackFailedTitleId = 15;

		/// <summary>
		/// <para>ID of the text shown when sending the feedback failed</para>
		/// </summary>
		[global::Android.Runtime.Register ("FEEDBACK_FAILED_TEXT_ID")]
		public const int FeedbackFailedTextId = 16;

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/Strings", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Strings); }
		}

		protected Strings (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='Strings']/constructor[@name='Strings' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public Strings () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;


			if (GetType () != typeof (Strings)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		static IntPtr id_get_I;
		/// <summary>
		/// <para>Gets the string for a resource.</para>
		/// </summary>
		/// <java-name>
		/// get
		/// </java-name>
		[global::Android.Runtime.Register ("get", "(I)Ljava/lang/String;", "")]
		public static unsafe string Get (int resourceID)
		{
			if (id_get_I == IntPtr.Zero)
				id_get_I = JNIEnv.GetStaticMethodID (class_ref, "get", "(I)Ljava/lang/String;");
			return JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_get_I, new JValue (resourceID)), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_get_Lnet_hockeyapp_android_StringListener_I;
		/// <summary>
		/// <para>Gets the string for a resource, using the given StringListener.</para>
		/// </summary>
		/// <java-name>
		/// get
		/// </java-name>
		[global::Android.Runtime.Register ("get", "(Lnet/hockeyapp/android/StringListener;I)Ljava/lang/String;", "")]
		public static unsafe string Get (global::HockeyApp.StringListener listener, int resourceID)
		{
			if (id_get_Lnet_hockeyapp_android_StringListener_I == IntPtr.Zero)
				id_get_Lnet_hockeyapp_android_StringListener_I = JNIEnv.GetStaticMethodID (class_ref, "get", "(Lnet/hockeyapp/android/StringListener;I)Ljava/lang/String;");
			string __ret = JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_get_Lnet_hockeyapp_android_StringListener_I, new JValue (listener), new JValue (resourceID)), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

	}
}
#endregion

#region "Tracking.cs"
namespace HockeyApp {
	/// <summary>
	/// <para>Tracking usage time of an application. </para>
	/// </summary>
	/// <java-name>
	/// net/hockeyapp/android/Tracking
	/// </java-name>
	[global::Android.Runtime.Register ("net/hockeyapp/android/Tracking", DoNotGenerateAcw=true)]
	public class Tracking : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/Tracking", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Tracking); }
		}

		protected Tracking (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='Tracking']/constructor[@name='Tracking' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public Tracking () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;


			if (GetType () != typeof (Tracking)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue [0]),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue [0]);
				return;
			}

			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue [0]),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue [0]);
		}

		static IntPtr id_getUsageTime_Landroid_content_Context_;
		/// <summary>
		/// <para>Retrieve the app's tracked usage time</para>
		/// </summary>
		/// <java-name>
		/// getUsageTime
		/// </java-name>
		[global::Android.Runtime.Register ("getUsageTime", "(Landroid/content/Context;)J", "")]
		public static unsafe long GetUsageTime (global::Android.Content.Context p0)
		{
			if (id_getUsageTime_Landroid_content_Context_ == IntPtr.Zero)
				id_getUsageTime_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "getUsageTime", "(Landroid/content/Context;)J");
			long __ret = JNIEnv.CallStaticLongMethod  (class_ref, id_getUsageTime_Landroid_content_Context_, new JValue (p0));
			return __ret;
		}

		static IntPtr id_startUsage_Landroid_app_Activity_;
		/// <summary>
		/// <para>Starts tracking the usage time for the given activity.</para>
		/// </summary>
		/// <java-name>
		/// startUsage
		/// </java-name>
		[global::Android.Runtime.Register ("startUsage", "(Landroid/app/Activity;)V", "")]
		public static unsafe void StartUsage (global::Android.App.Activity p0)
		{
			if (id_startUsage_Landroid_app_Activity_ == IntPtr.Zero)
				id_startUsage_Landroid_app_Activity_ = JNIEnv.GetStaticMethodID (class_ref, "startUsage", "(Landroid/app/Activity;)V");
			JNIEnv.CallStaticVoidMethod  (class_ref, id_startUsage_Landroid_app_Activity_, new JValue (p0));
		}

		static IntPtr id_stopUsage_Landroid_app_Activity_;
		/// <summary>
		/// <para>Stops tracking the usage time for the given activity.</para>
		/// </summary>
		/// <java-name>
		/// stopUsage
		/// </java-name>
		[global::Android.Runtime.Register ("stopUsage", "(Landroid/app/Activity;)V", "")]
		public static unsafe void StopUsage (global::Android.App.Activity p0)
		{
			if (id_stopUsage_Landroid_app_Activity_ == IntPtr.Zero)
				id_stopUsage_Landroid_app_Activity_ = JNIEnv.GetStaticMethodID (class_ref, "stopUsage", "(Landroid/app/Activity;)V");
			JNIEnv.CallStaticVoidMethod  (class_ref, id_stopUsage_Landroid_app_Activity_, new JValue (p0));
		}

	}
}
#endregion

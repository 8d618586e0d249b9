/*
 * Exposes the Java net/hockeyapp/android/UpdateActivity class to C# as an Activity subclass that
 * managed code can use and subclass. Every Java field and method it reaches goes through a JNI ID
 * that is looked up on first use and kept in a static field. Each overridable method also has a
 * static handler that gives the runtime a cached delegate to an n_ callback, so calls from Java
 * land on any managed override. Calls from C# to Java choose virtual or nonvirtual dispatch by
 * comparing the runtime type with ThresholdType. class_ref supplies the Java class that every ID
 * lookup and nonvirtual call needs.
 */
using System;
using System.Runtime.CompilerServices;

using Android.Runtime;

namespace HockeyApp {
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']"
	[Register ("net/hockeyapp/android/UpdateActivity", DoNotGenerateAcw=true)]
	public class UpdateActivity : global::Android.App.Activity, global::Android.Views.View.IOnClickListener, global::HockeyApp.IUpdateActivityInterface, global::HockeyApp.IUpdateInfoListener {

		/// <summary>
		/// JNI field ID of the Java versionHelper field. It stays IntPtr.Zero until the first get
		/// or set of VersionHelper looks it up, and both accessors reuse it after that.
		/// </summary>
		static IntPtr versionHelper_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/field[@name='versionHelper']"
		[Register ("versionHelper")]
		protected global::Net.Hockeyapp.Android.Utils.VersionHelper VersionHelper {
			get {
				// The type signature must match the Java field's declared type exactly, or
				// GetFieldID finds no field.
				if (versionHelper_jfieldId == IntPtr.Zero)
					versionHelper_jfieldId = JNIEnv.GetFieldID (class_ref, "versionHelper", "Lnet/hockeyapp/android/utils/VersionHelper;");
				IntPtr __ret = JNIEnv.GetObjectField (Handle, versionHelper_jfieldId);
				// GetObjectField returns a local reference, and TransferLocalRef hands its
				// ownership to the wrapper lookup, so this accessor needs no separate
				// DeleteLocalRef.
				return global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Utils.VersionHelper> (__ret, JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (versionHelper_jfieldId == IntPtr.Zero)
					versionHelper_jfieldId = JNIEnv.GetFieldID (class_ref, "versionHelper", "Lnet/hockeyapp/android/utils/VersionHelper;");

				// The value becomes a local JNI handle only for the SetField call. The Java field
				// keeps its own reference to the object, so the local one can be released right
				// after.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				JNIEnv.SetField (Handle, versionHelper_jfieldId, native_value);
				JNIEnv.DeleteLocalRef (native_value);
			}
		}
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Hides the base class_ref so that lookups in this class resolve against the Java
		/// UpdateActivity class. FindClass fills java_class_handle on first use and returns that
		/// stored handle afterwards.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/UpdateActivity", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark where this binding ends and managed subclasses
		/// begin. Member calls compare GetType() with ThresholdType, and for a subclass they call
		/// the Java implementation on ThresholdClass nonvirtually.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (UpdateActivity); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java instance that already exists. transfer
		/// says whether the wrapper takes over the JNI reference it is given.
		/// </summary>
		protected UpdateActivity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI method ID of the Java no-argument constructor, looked up only when the exact
		/// UpdateActivity type is constructed.
		/// </summary>
		static IntPtr id_ctor;


		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/constructor[@name='UpdateActivity']"
		[Register (".ctor", "()V", "")]
		public UpdateActivity () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a Java object already backs this wrapper, as when Java
			// created the instance and the runtime is building its managed peer, so no second
			// object is created.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java object is created from the subclass's own Java type
			// found through GetType(), so calls made on the Java side reach the subclass
			// overrides. The ()V signature selects a no-argument constructor on that type.
			if (GetType () != typeof (UpdateActivity)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "()V", new JValue[0]),
						JniHandleOwnership.TransferLocalRef);
				// Creation happens in two steps: SetHandle binds the new object to this wrapper
				// before FinishCreateInstance runs the Java constructor.
				JNIEnv.FinishCreateInstance (Handle, "()V", new JValue[0]);
				return;
			}

			// On the exact-type path, the constructor ID is looked up on the bound Java class the
			// first time and reused after that.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor, new JValue[0]), 
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor, new JValue[0]);
		}


		/// <summary>
		/// cb_getAppName holds the delegate the runtime uses when Java calls getAppName, and
		/// id_getAppName holds the method ID used to call from C# into Java. Every member below has
		/// the same pair of statics.
		/// </summary>
		static Delegate cb_getAppName;
		static IntPtr id_getAppName;

		public virtual string AppName {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='getAppName' and count(parameter)=0]"
			[Register ("getAppName", "()Ljava/lang/String;", "GetGetAppNameHandler")]
			get {
				if (id_getAppName == IntPtr.Zero)
					id_getAppName = JNIEnv.GetMethodID (class_ref, "getAppName", "()Ljava/lang/String;");
				// A virtual call is used when the object is exactly UpdateActivity. For a
				// subclass, a virtual call would reach the subclass's Java override, which calls
				// back into the managed override, so base.AppName would recurse without end. The
				// nonvirtual call on ThresholdClass runs the Java UpdateActivity implementation
				// instead.
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getAppName), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getAppName), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// The Register attribute on AppName names this method. The runtime calls it when it binds
		/// the Java native method, and every call after the first returns the same stored delegate.
		/// </summary>
		static Delegate GetGetAppNameHandler ()
		{
			if (cb_getAppName == null)
				cb_getAppName = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetAppName);
			return cb_getAppName;
		}

		static IntPtr n_GetAppName (IntPtr jnienv, IntPtr native__this)
		{
			// native__this is a reference owned by the Java caller, so DoNotTransfer leaves it
			// untouched while the managed peer is found or created.
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Reading the virtual property here lets a managed override supply the value, which
			// goes back to Java as a new local string reference.
			return JNIEnv.NewString (__this.AppName);
		}


		static Delegate cb_getCurrentVersionCode;
		static IntPtr id_getCurrentVersionCode;

		public virtual int CurrentVersionCode {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='getCurrentVersionCode' and count(parameter)=0]"
			[Register ("getCurrentVersionCode", "()I", "GetGetCurrentVersionCodeHandler")]
			get {
				if (id_getCurrentVersionCode == IntPtr.Zero)
					id_getCurrentVersionCode = JNIEnv.GetMethodID (class_ref, "getCurrentVersionCode", "()I");
				// Uses the same dispatch rule as AppName. An int result needs no reference
				// handling.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getCurrentVersionCode);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, id_getCurrentVersionCode);
			}
		}

		static Delegate GetGetCurrentVersionCodeHandler ()
		{
			if (cb_getCurrentVersionCode == null)
				cb_getCurrentVersionCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetCurrentVersionCode);
			return cb_getCurrentVersionCode;
		}

		/// <summary>
		/// Java calls into CurrentVersionCode land here, and any managed override supplies the
		/// number returned.
		/// </summary>
		static int n_GetCurrentVersionCode (IntPtr jnienv, IntPtr native__this)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CurrentVersionCode;
		}


		static Delegate cb_getLayoutView;
		static IntPtr id_getLayoutView;

		/// <summary>
		/// Java declares getLayoutView as returning ViewGroup, as the Register signature shows, but
		/// this property exposes the result as View, so callers that need ViewGroup members must
		/// cast.
		/// </summary>
		public virtual global::Android.Views.View LayoutView {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='getLayoutView' and count(parameter)=0]"
			[Register ("getLayoutView", "()Landroid/view/ViewGroup;", "GetGetLayoutViewHandler")]
			get {
				if (id_getLayoutView == IntPtr.Zero)
					id_getLayoutView = JNIEnv.GetMethodID (class_ref, "getLayoutView", "()Landroid/view/ViewGroup;");
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallObjectMethod  (Handle, id_getLayoutView), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getLayoutView), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetLayoutViewHandler ()
		{
			if (cb_getLayoutView == null)
				cb_getLayoutView = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLayoutView);
			return cb_getLayoutView;
		}

		static IntPtr n_GetLayoutView (IntPtr jnienv, IntPtr native__this)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// ToLocalJniHandle turns the managed view into a local reference that Java receives as
			// the return value.
			return JNIEnv.ToLocalJniHandle (__this.LayoutView);
		}


		static Delegate cb_getReleaseNotes;
		static IntPtr id_getReleaseNotes;

		/// <summary>
		/// Because this property is protected, only subclasses, and Java through n_GetReleaseNotes,
		/// can reach it.
		/// </summary>
		protected virtual string ReleaseNotes {
			// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='getReleaseNotes' and count(parameter)=0]"
			[Register ("getReleaseNotes", "()Ljava/lang/String;", "GetGetReleaseNotesHandler")]
			get {
				if (id_getReleaseNotes == IntPtr.Zero)
					id_getReleaseNotes = JNIEnv.GetMethodID (class_ref, "getReleaseNotes", "()Ljava/lang/String;");
				if (GetType () == ThresholdType)
					return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getReleaseNotes), JniHandleOwnership.TransferLocalRef);
				else
					return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getReleaseNotes), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetGetReleaseNotesHandler ()
		{
			if (cb_getReleaseNotes == null)
				cb_getReleaseNotes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetReleaseNotes);
			return cb_getReleaseNotes;
		}

		static IntPtr n_GetReleaseNotes (IntPtr jnienv, IntPtr native__this)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// As in n_GetAppName, a ReleaseNotes override supplies the string returned to the Java
			// caller.
			return JNIEnv.NewString (__this.ReleaseNotes);
		}


		static Delegate cb_configureView;
		static IntPtr id_configureView;


		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='configureView' and count(parameter)=0]"
		[Register ("configureView", "()V", "GetConfigureViewHandler")]
		protected virtual void ConfigureView ()
		{
			if (id_configureView == IntPtr.Zero)
				id_configureView = JNIEnv.GetMethodID (class_ref, "configureView", "()V");
			// The exact-type check picks virtual or nonvirtual dispatch, so a subclass's
			// base.ConfigureView runs the Java code rather than the override again.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_configureView);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_configureView);
		}

		static Delegate GetConfigureViewHandler ()
		{
			if (cb_configureView == null)
				cb_configureView = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ConfigureView);
			return cb_configureView;
		}

		/// <summary>
		/// Entry point for Java calls to configureView. It goes through the virtual ConfigureView,
		/// so a managed override replaces the Java behavior and can still reach it through base.
		/// </summary>
		static void n_ConfigureView (IntPtr jnienv, IntPtr native__this)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ConfigureView ();
		}


		/// <summary>
		/// Statics for the two-argument createDownloadTask. The suffix spells out the JNI parameter
		/// types so each overload keeps its own cache.
		/// </summary>
		static Delegate cb_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_;
		static IntPtr id_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_;


		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='createDownloadTask' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='net.hockeyapp.android.listeners.DownloadFileListener']]"
		[Register ("createDownloadTask", "(Ljava/lang/String;Lnet/hockeyapp/android/listeners/DownloadFileListener;)V", "GetCreateDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_Handler")]
		protected virtual void CreateDownloadTask (string url, global::Net.Hockeyapp.Android.Listeners.DownloadFileListener listener)
		{
			if (id_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_ == IntPtr.Zero)
				id_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_ = JNIEnv.GetMethodID (class_ref, "createDownloadTask", "(Ljava/lang/String;Lnet/hockeyapp/android/listeners/DownloadFileListener;)V");
			// url becomes a new Java string held as a local reference for this call only. listener
			// is passed to JValue as it is.
			IntPtr native_url = JNIEnv.NewString (url);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_, new JValue (native_url), new JValue (listener));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_, new JValue (native_url), new JValue (listener));
			// The local string reference is deleted after either dispatch path, so repeated calls
			// do not fill the JNI local reference table.
			JNIEnv.DeleteLocalRef (native_url);
		}

		static Delegate GetCreateDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_Handler ()
		{
			if (cb_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_ == null)
				cb_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_CreateDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_);
			return cb_createDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_;
		}

		static void n_CreateDownloadTask_Ljava_lang_String_Lnet_hockeyapp_android_listeners_DownloadFileListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_url, IntPtr native_listener)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Both arguments are borrowed from the Java caller, so DoNotTransfer is used and this
			// method deletes neither.
			string url = JNIEnv.GetString (native_url, JniHandleOwnership.DoNotTransfer);
			global::Net.Hockeyapp.Android.Listeners.DownloadFileListener listener = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Listeners.DownloadFileListener> (native_listener, JniHandleOwnership.DoNotTransfer);
			__this.CreateDownloadTask (url, listener);
		}


		static Delegate cb_enableUpdateButton;
		static IntPtr id_enableUpdateButton;


		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='enableUpdateButton' and count(parameter)=0]"
		[Register ("enableUpdateButton", "()V", "GetEnableUpdateButtonHandler")]
		public virtual void EnableUpdateButton ()
		{
			// This method is public, unlike ConfigureView and the download methods, so any caller
			// can ask the Java side to run enableUpdateButton.
			if (id_enableUpdateButton == IntPtr.Zero)
				id_enableUpdateButton = JNIEnv.GetMethodID (class_ref, "enableUpdateButton", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_enableUpdateButton);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_enableUpdateButton);
		}

		static Delegate GetEnableUpdateButtonHandler ()
		{
			if (cb_enableUpdateButton == null)
				cb_enableUpdateButton = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_EnableUpdateButton);
			return cb_enableUpdateButton;
		}

		/// <summary>
		/// Java calls to enableUpdateButton are sent to the virtual method so that a managed
		/// override takes effect.
		/// </summary>
		static void n_EnableUpdateButton (IntPtr jnienv, IntPtr native__this)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.EnableUpdateButton ();
		}


		/// <summary>
		/// Statics for onClick, the member that meets View.IOnClickListener on this class.
		/// </summary>
		static Delegate cb_onClick_Landroid_view_View_;
		static IntPtr id_onClick_Landroid_view_View_;


		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='onClick' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[Register ("onClick", "(Landroid/view/View;)V", "GetOnClick_Landroid_view_View_Handler")]
		public virtual void OnClick (global::Android.Views.View p0)
		{
			if (id_onClick_Landroid_view_View_ == IntPtr.Zero)
				id_onClick_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "onClick", "(Landroid/view/View;)V");
			// p0 is passed through JValue as its existing Java object, so this method creates and
			// deletes no reference.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onClick_Landroid_view_View_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onClick_Landroid_view_View_, new JValue (p0));
		}

		static Delegate GetOnClick_Landroid_view_View_Handler ()
		{
			if (cb_onClick_Landroid_view_View_ == null)
				cb_onClick_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnClick_Landroid_view_View_);
			return cb_onClick_Landroid_view_View_;
		}

		static void n_OnClick_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The clicked view is wrapped without taking over Java's reference to it.
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnClick (p0);
		}


		/// <summary>
		/// Statics for onCreate, which Android calls when it creates the activity.
		/// </summary>
		static Delegate cb_onCreate_Landroid_os_Bundle_;
		static IntPtr id_onCreate_Landroid_os_Bundle_;


		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='onCreate' and count(parameter)=1 and parameter[1][@type='android.os.Bundle']]"
		[Register ("onCreate", "(Landroid/os/Bundle;)V", "GetOnCreate_Landroid_os_Bundle_Handler")]
		public virtual void OnCreate (global::Android.OS.Bundle p0)
		{
			if (id_onCreate_Landroid_os_Bundle_ == IntPtr.Zero)
				id_onCreate_Landroid_os_Bundle_ = JNIEnv.GetMethodID (class_ref, "onCreate", "(Landroid/os/Bundle;)V");
			// If a subclass overrides OnCreate and calls base.OnCreate, the nonvirtual branch runs
			// the Java UpdateActivity onCreate instead of going back through the override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_onCreate_Landroid_os_Bundle_, new JValue (p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onCreate_Landroid_os_Bundle_, new JValue (p0));
		}

		static Delegate GetOnCreate_Landroid_os_Bundle_Handler ()
		{
			if (cb_onCreate_Landroid_os_Bundle_ == null)
				cb_onCreate_Landroid_os_Bundle_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_OnCreate_Landroid_os_Bundle_);
			return cb_onCreate_Landroid_os_Bundle_;
		}

		static void n_OnCreate_Landroid_os_Bundle_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Bundle from Java is wrapped without ownership, like the other arguments that
			// come from Java.
			global::Android.OS.Bundle p0 = global::Java.Lang.Object.GetObject<global::Android.OS.Bundle> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.OnCreate (p0);
		}


		/// <summary>
		/// Statics for the no-argument startDownloadTask. The one-string overload below keeps its
		/// own ID and delegate under the _Ljava_lang_String_ suffix, because a JNI method ID
		/// belongs to one signature.
		/// </summary>
		static Delegate cb_startDownloadTask;
		static IntPtr id_startDownloadTask;


		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='startDownloadTask' and count(parameter)=0]"
		[Register ("startDownloadTask", "()V", "GetStartDownloadTaskHandler")]
		protected virtual void StartDownloadTask ()
		{
			// The ()V signature picks the no-argument Java overload. Using the ID of the string
			// overload here would call the wrong method.
			if (id_startDownloadTask == IntPtr.Zero)
				id_startDownloadTask = JNIEnv.GetMethodID (class_ref, "startDownloadTask", "()V");
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_startDownloadTask);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_startDownloadTask);
		}

		static Delegate GetStartDownloadTaskHandler ()
		{
			if (cb_startDownloadTask == null)
				cb_startDownloadTask = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_StartDownloadTask);
			return cb_startDownloadTask;
		}

		static void n_StartDownloadTask (IntPtr jnienv, IntPtr native__this)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Java calls to the no-argument startDownloadTask reach the matching managed overload,
			// which a subclass can override.
			__this.StartDownloadTask ();
		}


		static Delegate cb_startDownloadTask_Ljava_lang_String_;
		static IntPtr id_startDownloadTask_Ljava_lang_String_;


		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='UpdateActivity']/method[@name='startDownloadTask' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("startDownloadTask", "(Ljava/lang/String;)V", "GetStartDownloadTask_Ljava_lang_String_Handler")]
		protected virtual void StartDownloadTask (string p0)
		{
			// This overload looks up its own method ID with the (Ljava/lang/String;)V signature,
			// separate from the no-argument one.
			if (id_startDownloadTask_Ljava_lang_String_ == IntPtr.Zero)
				id_startDownloadTask_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "startDownloadTask", "(Ljava/lang/String;)V");
			// p0 becomes a local Java string for this call and is released at the end, as in
			// CreateDownloadTask.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_startDownloadTask_Ljava_lang_String_, new JValue (native_p0));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_startDownloadTask_Ljava_lang_String_, new JValue (native_p0));
			// Releasing the reference here, after either dispatch branch, keeps the JNI local
			// reference table from growing with each call.
			JNIEnv.DeleteLocalRef (native_p0);
		}

		static Delegate GetStartDownloadTask_Ljava_lang_String_Handler ()
		{
			if (cb_startDownloadTask_Ljava_lang_String_ == null)
				cb_startDownloadTask_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_StartDownloadTask_Ljava_lang_String_);
			return cb_startDownloadTask_Ljava_lang_String_;
		}

		static void n_StartDownloadTask_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			HockeyApp.UpdateActivity __this = global::Java.Lang.Object.GetObject<HockeyApp.UpdateActivity> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java string argument is read into a managed string without taking over its
			// reference, then passed to the virtual overload so that an override taking a string
			// receives it.
			string p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.StartDownloadTask (p0);
		}

	}
}

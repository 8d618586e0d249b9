/*
 * Binds the Java class net.hockeyapp.android.CrashManagerListener to an abstract managed class, so
 * that C# code can call its Java methods and can also override them. Each Java method has four
 * parts: a cached method ID, a public virtual member that calls into Java through JNI, a static
 * native callback, and a lazily created delegate for that callback, which Java reaches when a
 * managed subclass overrides the method. In every member, a ThresholdType test picks between a
 * virtual and a nonvirtual Java call. All members resolve the Java class through class_ref.
 */
using System;
using Android.Runtime;

namespace HockeyApp
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/CrashManagerListener", DoNotGenerateAcw=true)]
	public abstract partial class CrashManagerListener : StringListener {
		/// <summary>
		/// JNI method ID for getContact. It is looked up on the first read of Contact and reused
		/// afterwards; IntPtr.Zero means it has not been resolved yet.
		/// </summary>
		static IntPtr id_getContact;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='getContact' and count(parameter)=0]"
		public virtual unsafe string Contact {
			// The connector name tells the runtime which static method supplies the delegate to
			// register as the Java native for getContact when a managed subclass overrides
			// Contact.
			[global::Android.Runtime.Register ("getContact", "()Ljava/lang/String;", "GetGetContactHandler")]
			get {
				// A method ID stays valid while the class is loaded, so the lookup cost is paid
				// only on the first read.
				if (id_getContact == IntPtr.Zero)
					id_getContact = JNIEnv.GetMethodID (class_ref, "getContact", "()Ljava/lang/String;");
				try {
					// If the runtime type is exactly the threshold type, a virtual call lets Java
					// dispatch to the object's own implementation. A managed subclass's Java
					// object is its generated wrapper, which forwards getContact back to this
					// property, so base.Contact calling virtually would recurse. The nonvirtual
					// call through ThresholdClass instead runs the CrashManagerListener body in
					// Java. TransferLocalRef lets GetString release the returned local reference
					// once the text is copied.
					if (((object) this).GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getContact), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getContact), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached so that every registration of the getContact native reuses one delegate instead
		/// of building a new one.
		/// </summary>
		static Delegate cb_getContact;
#pragma warning disable 0169
		/// <summary>
		/// This method is reached only by name through the Register attribute, which is why the
		/// unused-member warning is disabled around it. It wraps n_GetContact once for use as a JNI
		/// native method.
		/// </summary>
		static Delegate GetGetContactHandler ()
		{
			if (cb_getContact == null)
				cb_getContact = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetContact);
			return cb_getContact;
		}

		/// <summary>
		/// Entry point that Java calls when getContact runs on a managed subclass. jnienv is the
		/// JNI environment and native__this is the reference to the Java object.
		/// </summary>
		static IntPtr n_GetContact (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the reference belongs to the JNI call frame and must
			// not be released by the peer lookup.
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The managed string is copied into a new Java string, and its local reference is
			// returned to Java as the method's result.
			return JNIEnv.NewString (__this.Contact);
		}
#pragma warning restore 0169

		/// <summary>
		/// Description uses the same cached-ID, dispatch and callback scheme as Contact, applied to
		/// getDescription.
		/// </summary>
		static IntPtr id_getDescription;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='getDescription' and count(parameter)=0]"
		public virtual unsafe string Description {
			[global::Android.Runtime.Register ("getDescription", "()Ljava/lang/String;", "GetGetDescriptionHandler")]
			get {
				if (id_getDescription == IntPtr.Zero)
					id_getDescription = JNIEnv.GetMethodID (class_ref, "getDescription", "()Ljava/lang/String;");
				try {
					if (((object) this).GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getDescription), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getDescription), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getDescription;
#pragma warning disable 0169
		static Delegate GetGetDescriptionHandler ()
		{
			if (cb_getDescription == null)
				cb_getDescription = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetDescription);
			return cb_getDescription;
		}

		static IntPtr n_GetDescription (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.Description);
		}
#pragma warning restore 0169

		/// <summary>
		/// UserID repeats the Contact scheme for getUserID, including the string copy in both
		/// directions.
		/// </summary>
		static IntPtr id_getUserID;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='getUserID' and count(parameter)=0]"
		public virtual unsafe string UserID {
			[global::Android.Runtime.Register ("getUserID", "()Ljava/lang/String;", "GetGetUserIDHandler")]
			get {
				if (id_getUserID == IntPtr.Zero)
					id_getUserID = JNIEnv.GetMethodID (class_ref, "getUserID", "()Ljava/lang/String;");
				try {
					if (((object) this).GetType () == ThresholdType)
						return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getUserID), JniHandleOwnership.TransferLocalRef);
					else
						return JNIEnv.GetString (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getUserID), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getUserID;
#pragma warning disable 0169
		static Delegate GetGetUserIDHandler ()
		{
			if (cb_getUserID == null)
				cb_getUserID = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUserID);
			return cb_getUserID;
		}

		static IntPtr n_GetUserID (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewString (__this.UserID);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID of the Java no-argument constructor, used only on the branch that creates the
		/// exact class.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/constructor[@name='CrashManagerListener' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe CrashManagerListener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a Java peer is already attached to this object, no second Java instance is
			// created.
			if (Handle != IntPtr.Zero)
				return;
			try {
				// For a managed subclass, StartCreateInstance allocates an instance of the Java
				// class registered for that subclass, so that Java calls on it reach the subclass
				// overrides. FinishCreateInstance then runs its no-argument constructor, and
				// SetHandle takes ownership of the local reference.
				if (GetType () != typeof (CrashManagerListener)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// On this branch the Java listener class is instantiated with its own constructor,
				// whose ID is cached like the method IDs.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Boolean methods follow the same pattern. CallBooleanMethod returns the Java result
		/// directly, so there is no reference to release.
		/// </summary>
		static IntPtr id_ignoreDefaultHandler;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='ignoreDefaultHandler' and count(parameter)=0]"
		[global::Android.Runtime.Register ("ignoreDefaultHandler", "()Z", "GetIgnoreDefaultHandlerHandler")]
		public virtual unsafe bool IgnoreDefaultHandler ()
		{
			if (id_ignoreDefaultHandler == IntPtr.Zero)
				id_ignoreDefaultHandler = JNIEnv.GetMethodID (class_ref, "ignoreDefaultHandler", "()Z");
			try {
				// The same threshold test applies here: a managed subclass that calls
				// base.IgnoreDefaultHandler gets the Java base body rather than its own override.
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_ignoreDefaultHandler);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_ignoreDefaultHandler);
			} finally {
			}
		}

		static Delegate cb_ignoreDefaultHandler;
#pragma warning disable 0169
		static Delegate GetIgnoreDefaultHandlerHandler ()
		{
			if (cb_ignoreDefaultHandler == null)
				cb_ignoreDefaultHandler = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IgnoreDefaultHandler);
			return cb_ignoreDefaultHandler;
		}

		/// <summary>
		/// The managed override's bool is returned unchanged to the Java caller.
		/// </summary>
		static bool n_IgnoreDefaultHandler (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IgnoreDefaultHandler ();
		}
#pragma warning restore 0169

		static IntPtr id_includeDeviceData;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='includeDeviceData' and count(parameter)=0]"
		[global::Android.Runtime.Register ("includeDeviceData", "()Z", "GetIncludeDeviceDataHandler")]
		public virtual unsafe bool IncludeDeviceData ()
		{
			if (id_includeDeviceData == IntPtr.Zero)
				id_includeDeviceData = JNIEnv.GetMethodID (class_ref, "includeDeviceData", "()Z");
			try {
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_includeDeviceData);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_includeDeviceData);
			} finally {
			}
		}

		static Delegate cb_includeDeviceData;
#pragma warning disable 0169
		static Delegate GetIncludeDeviceDataHandler ()
		{
			if (cb_includeDeviceData == null)
				cb_includeDeviceData = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IncludeDeviceData);
			return cb_includeDeviceData;
		}

		/// <summary>
		/// Runs when Java calls includeDeviceData on a managed subclass, forwarding to the override
		/// through the peer lookup.
		/// </summary>
		static bool n_IncludeDeviceData (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IncludeDeviceData ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Void callbacks use CallVoidMethod. Only the dispatch choice matters, since nothing is
		/// returned.
		/// </summary>
		static IntPtr id_onConfirmedCrashesFound;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onConfirmedCrashesFound' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onConfirmedCrashesFound", "()V", "GetOnConfirmedCrashesFoundHandler")]
		public virtual unsafe void OnConfirmedCrashesFound ()
		{
			if (id_onConfirmedCrashesFound == IntPtr.Zero)
				id_onConfirmedCrashesFound = JNIEnv.GetMethodID (class_ref, "onConfirmedCrashesFound", "()V");
			try {
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onConfirmedCrashesFound);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onConfirmedCrashesFound);
			} finally {
			}
		}

		static Delegate cb_onConfirmedCrashesFound;
#pragma warning disable 0169
		static Delegate GetOnConfirmedCrashesFoundHandler ()
		{
			if (cb_onConfirmedCrashesFound == null)
				cb_onConfirmedCrashesFound = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnConfirmedCrashesFound);
			return cb_onConfirmedCrashesFound;
		}

		static void n_OnConfirmedCrashesFound (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnConfirmedCrashesFound ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Among the onCrashes callbacks, only onCrashesFound returns a boolean, matching its ()Z
		/// signature, so it uses the boolean calls.
		/// </summary>
		static IntPtr id_onCrashesFound;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onCrashesFound' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onCrashesFound", "()Z", "GetOnCrashesFoundHandler")]
		public virtual unsafe bool OnCrashesFound ()
		{
			if (id_onCrashesFound == IntPtr.Zero)
				id_onCrashesFound = JNIEnv.GetMethodID (class_ref, "onCrashesFound", "()Z");
			try {
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_onCrashesFound);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_onCrashesFound);
			} finally {
			}
		}

		static Delegate cb_onCrashesFound;
#pragma warning disable 0169
		static Delegate GetOnCrashesFoundHandler ()
		{
			if (cb_onCrashesFound == null)
				cb_onCrashesFound = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OnCrashesFound);
			return cb_onCrashesFound;
		}

		/// <summary>
		/// The managed result of OnCrashesFound is passed straight back as the Java boolean.
		/// </summary>
		static bool n_OnCrashesFound (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OnCrashesFound ();
		}
#pragma warning restore 0169

		/// <summary>
		/// onCrashesNotSent follows the void scheme described for OnConfirmedCrashesFound.
		/// </summary>
		static IntPtr id_onCrashesNotSent;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onCrashesNotSent' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onCrashesNotSent", "()V", "GetOnCrashesNotSentHandler")]
		public virtual unsafe void OnCrashesNotSent ()
		{
			if (id_onCrashesNotSent == IntPtr.Zero)
				id_onCrashesNotSent = JNIEnv.GetMethodID (class_ref, "onCrashesNotSent", "()V");
			try {
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onCrashesNotSent);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onCrashesNotSent);
			} finally {
			}
		}

		static Delegate cb_onCrashesNotSent;
#pragma warning disable 0169
		static Delegate GetOnCrashesNotSentHandler ()
		{
			if (cb_onCrashesNotSent == null)
				cb_onCrashesNotSent = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCrashesNotSent);
			return cb_onCrashesNotSent;
		}

		static void n_OnCrashesNotSent (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnCrashesNotSent ();
		}
#pragma warning restore 0169

		static IntPtr id_onCrashesSent;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onCrashesSent' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onCrashesSent", "()V", "GetOnCrashesSentHandler")]
		public virtual unsafe void OnCrashesSent ()
		{
			if (id_onCrashesSent == IntPtr.Zero)
				id_onCrashesSent = JNIEnv.GetMethodID (class_ref, "onCrashesSent", "()V");
			try {
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onCrashesSent);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onCrashesSent);
			} finally {
			}
		}

		static Delegate cb_onCrashesSent;
#pragma warning disable 0169
		static Delegate GetOnCrashesSentHandler ()
		{
			if (cb_onCrashesSent == null)
				cb_onCrashesSent = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnCrashesSent);
			return cb_onCrashesSent;
		}

		static void n_OnCrashesSent (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnCrashesSent ();
		}
#pragma warning restore 0169

		/// <summary>
		/// onNewCrashesFound follows the same void scheme: a cached ID, threshold dispatch and a
		/// lazily built callback delegate.
		/// </summary>
		static IntPtr id_onNewCrashesFound;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onNewCrashesFound' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onNewCrashesFound", "()V", "GetOnNewCrashesFoundHandler")]
		public virtual unsafe void OnNewCrashesFound ()
		{
			if (id_onNewCrashesFound == IntPtr.Zero)
				id_onNewCrashesFound = JNIEnv.GetMethodID (class_ref, "onNewCrashesFound", "()V");
			try {
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onNewCrashesFound);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onNewCrashesFound);
			} finally {
			}
		}

		static Delegate cb_onNewCrashesFound;
#pragma warning disable 0169
		static Delegate GetOnNewCrashesFoundHandler ()
		{
			if (cb_onNewCrashesFound == null)
				cb_onNewCrashesFound = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnNewCrashesFound);
			return cb_onNewCrashesFound;
		}

		static void n_OnNewCrashesFound (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnNewCrashesFound ();
		}
#pragma warning restore 0169

		static IntPtr id_onUserDeniedCrashes;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='onUserDeniedCrashes' and count(parameter)=0]"
		[global::Android.Runtime.Register ("onUserDeniedCrashes", "()V", "GetOnUserDeniedCrashesHandler")]
		public virtual unsafe void OnUserDeniedCrashes ()
		{
			if (id_onUserDeniedCrashes == IntPtr.Zero)
				id_onUserDeniedCrashes = JNIEnv.GetMethodID (class_ref, "onUserDeniedCrashes", "()V");
			try {
				if (((object) this).GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onUserDeniedCrashes);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onUserDeniedCrashes);
			} finally {
			}
		}

		static Delegate cb_onUserDeniedCrashes;
#pragma warning disable 0169
		static Delegate GetOnUserDeniedCrashesHandler ()
		{
			if (cb_onUserDeniedCrashes == null)
				cb_onUserDeniedCrashes = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnUserDeniedCrashes);
			return cb_onUserDeniedCrashes;
		}

		static void n_OnUserDeniedCrashes (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnUserDeniedCrashes ();
		}
#pragma warning restore 0169

		/// <summary>
		/// shouldAutoUploadCrashes follows the same boolean scheme as IgnoreDefaultHandler.
		/// </summary>
		static IntPtr id_shouldAutoUploadCrashes;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android']/class[@name='CrashManagerListener']/method[@name='shouldAutoUploadCrashes' and count(parameter)=0]"
		[global::Android.Runtime.Register ("shouldAutoUploadCrashes", "()Z", "GetShouldAutoUploadCrashesHandler")]
		public virtual unsafe bool ShouldAutoUploadCrashes ()
		{
			if (id_shouldAutoUploadCrashes == IntPtr.Zero)
				id_shouldAutoUploadCrashes = JNIEnv.GetMethodID (class_ref, "shouldAutoUploadCrashes", "()Z");
			try {
				if (((object) this).GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_shouldAutoUploadCrashes);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, id_shouldAutoUploadCrashes);
			} finally {
			}
		}

		static Delegate cb_shouldAutoUploadCrashes;
#pragma warning disable 0169
		static Delegate GetShouldAutoUploadCrashesHandler ()
		{
			if (cb_shouldAutoUploadCrashes == null)
				cb_shouldAutoUploadCrashes = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_ShouldAutoUploadCrashes);
			return cb_shouldAutoUploadCrashes;
		}

		static bool n_ShouldAutoUploadCrashes (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.CrashManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.CrashManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ShouldAutoUploadCrashes ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Global reference to the Java class. FindClass fills it on first access, and it is reused
		/// afterwards.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method ID lookup and every nonvirtual call goes through this property. FindClass
		/// resolves the class name only while java_class_handle is still empty.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/CrashManagerListener", ref java_class_handle);
			}
		}

		/// <summary>
		/// Names the Java class whose method bodies the nonvirtual calls run.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Members compare the runtime type with this value, and only an instance whose type equals
		/// it takes the virtual call path. A subclass that wraps existing Java objects overrides it
		/// with its own type.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (CrashManagerListener); }
		}
	
		/// <summary>
		/// Wraps an existing Java reference without creating a new Java instance. transfer says
		/// whether this object takes ownership of the reference.
		/// </summary>
		protected CrashManagerListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

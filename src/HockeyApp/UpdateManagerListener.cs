/*
 * Lets .NET code subclass a Java abstract listener and call that class's own Java methods through
 * JNI. Each Java method is tied to three members: a cached method ID, a public virtual member that
 * calls into Java, and a static n_ callback with a lazily built delegate that Java uses to reach a
 * managed override named in the Register attribute. A call goes through the virtual JNI call when
 * the runtime type equals ThresholdType, and through the nonvirtual call otherwise. The class
 * handle and the method IDs are static and are looked up on first use. The invoker class wraps
 * Java objects that have no managed subclass.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace HockeyApp {
	[global::Android.Runtime.Register ("net/hockeyapp/android/UpdateManagerListener", DoNotGenerateAcw=true)]
	public abstract class UpdateManagerListener : global::HockeyApp.StringListener {
		/// <summary>
		/// Filled by FindClass the first time class_ref is read and reused after that; `new` hides
		/// the base class's member of the same name.
		/// </summary>
		internal static new IntPtr java_class_handle;
		internal new static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/UpdateManagerListener", ref java_class_handle);
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType name the class whose Java bodies the members below run,
		/// and they decide between virtual and nonvirtual calls.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override Type ThresholdType {
			get { return typeof (UpdateManagerListener); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer says whether this wrapper takes ownership of
		/// that reference.
		/// </summary>
		protected UpdateManagerListener (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{ }

		/// <summary>
		/// JNI ID of the Java no-argument constructor, looked up only when this exact type is
		/// constructed.
		/// </summary>
		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public UpdateManagerListener () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A Java object is already attached, so creating a second one would replace the peer.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java peer is built from the subclass's own type so
				// that Java calls on it reach the managed overrides; the base constructor ID would
				// build a plain base object.
				if (GetType () != typeof (UpdateManagerListener)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				// Allocation and the constructor call are split into Start and Finish, and the new
				// local reference passes to this wrapper.
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Each cb_ field caches one delegate, so every request returns the same wrapper.
		/// </summary>
		static Delegate cb_getExpiryDate;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute on ExpiryDate; JNINativeWrapper wraps n_GetExpiryDate so
		/// Java can call it.
		/// </summary>
		static Delegate GetGetExpiryDateHandler ()
		{
			if (cb_getExpiryDate == null)
				cb_getExpiryDate = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetExpiryDate);
			return cb_getExpiryDate;
		}

		/// <summary>
		/// Java calls in here: finds the managed wrapper for the Java object without taking the
		/// reference, reads the possibly overridden ExpiryDate, and hands it back to Java as a new
		/// local reference.
		/// </summary>
		static IntPtr n_GetExpiryDate (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.ExpiryDate);
		}
#pragma warning restore 0169

		static IntPtr id_getExpiryDate;
		public virtual unsafe global::Java.Util.Date ExpiryDate {
			[Register ("getExpiryDate", "()Ljava/util/Date;", "GetGetExpiryDateHandler")]
			get {
				if (id_getExpiryDate == IntPtr.Zero)
					id_getExpiryDate = JNIEnv.GetMethodID (class_ref, "getExpiryDate", "()Ljava/util/Date;");
				try {
					// Example: for a managed subclass MyListener, GetType is MyListener and
					// ThresholdType is UpdateManagerListener, so the nonvirtual call runs the Java
					// base body. A virtual call would route back into MyListener's override and
					// loop. For the invoker both types match, and the call dispatches to the Java
					// object's own method.
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallObjectMethod  (Handle, id_getExpiryDate), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Util.Date> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getExpiryDate), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getUpdateActivityClass;
#pragma warning disable 0169
		static Delegate GetGetUpdateActivityClassHandler ()
		{
			if (cb_getUpdateActivityClass == null)
				cb_getUpdateActivityClass = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUpdateActivityClass);
			return cb_getUpdateActivityClass;
		}

		static IntPtr n_GetUpdateActivityClass (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.UpdateActivityClass);
		}
#pragma warning restore 0169

		static IntPtr id_getUpdateActivityClass;
		/// <summary>
		/// Follows the same pattern as ExpiryDate, returning a Java Class object, and the wrapper
		/// takes over the returned local reference.
		/// </summary>
		public virtual unsafe global::Java.Lang.Class UpdateActivityClass {
			[Register ("getUpdateActivityClass", "()Ljava/lang/Class;", "GetGetUpdateActivityClassHandler")]
			get {
				if (id_getUpdateActivityClass == IntPtr.Zero)
					id_getUpdateActivityClass = JNIEnv.GetMethodID (class_ref, "getUpdateActivityClass", "()Ljava/lang/Class;");
				try {
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_getUpdateActivityClass), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getUpdateActivityClass), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getUpdateFragmentClass;
#pragma warning disable 0169
		static Delegate GetGetUpdateFragmentClassHandler ()
		{
			if (cb_getUpdateFragmentClass == null)
				cb_getUpdateFragmentClass = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetUpdateFragmentClass);
			return cb_getUpdateFragmentClass;
		}

		static IntPtr n_GetUpdateFragmentClass (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.UpdateFragmentClass);
		}
#pragma warning restore 0169

		static IntPtr id_getUpdateFragmentClass;
		/// <summary>
		/// Follows the same pattern as UpdateActivityClass, for the fragment class.
		/// </summary>
		public virtual unsafe global::Java.Lang.Class UpdateFragmentClass {
			[Register ("getUpdateFragmentClass", "()Ljava/lang/Class;", "GetGetUpdateFragmentClassHandler")]
			get {
				if (id_getUpdateFragmentClass == IntPtr.Zero)
					id_getUpdateFragmentClass = JNIEnv.GetMethodID (class_ref, "getUpdateFragmentClass", "()Ljava/lang/Class;");
				try {
					if (GetType () == ThresholdType)
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallObjectMethod  (Handle, id_getUpdateFragmentClass), JniHandleOwnership.TransferLocalRef);
					else
						return global::Java.Lang.Object.GetObject<global::Java.Lang.Class> (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, id_getUpdateFragmentClass), JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_onBuildExpired;
#pragma warning disable 0169
		static Delegate GetOnBuildExpiredHandler ()
		{
			if (cb_onBuildExpired == null)
				cb_onBuildExpired = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_OnBuildExpired);
			return cb_onBuildExpired;
		}

		/// <summary>
		/// The boolean from the managed OnBuildExpired is passed straight back to Java.
		/// </summary>
		static bool n_OnBuildExpired (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OnBuildExpired ();
		}
#pragma warning restore 0169

		static IntPtr id_onBuildExpired;
		[Register ("onBuildExpired", "()Z", "GetOnBuildExpiredHandler")]
		public virtual unsafe bool OnBuildExpired ()
		{
			// Calls the Java method through the same virtual or nonvirtual choice as the getters
			// and returns its boolean.
			if (id_onBuildExpired == IntPtr.Zero)
				id_onBuildExpired = JNIEnv.GetMethodID (class_ref, "onBuildExpired", "()Z");
			try {

				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_onBuildExpired);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, id_onBuildExpired);
			} finally {
			}
		}

		static Delegate cb_onNoUpdateAvailable;
#pragma warning disable 0169
		static Delegate GetOnNoUpdateAvailableHandler ()
		{
			if (cb_onNoUpdateAvailable == null)
				cb_onNoUpdateAvailable = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnNoUpdateAvailable);
			return cb_onNoUpdateAvailable;
		}

		/// <summary>
		/// Runs the managed OnNoUpdateAvailable, which may be a subclass override, for a call that
		/// comes from Java.
		/// </summary>
		static void n_OnNoUpdateAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnNoUpdateAvailable ();
		}
#pragma warning restore 0169

		static IntPtr id_onNoUpdateAvailable;
		[Register ("onNoUpdateAvailable", "()V", "GetOnNoUpdateAvailableHandler")]
		public virtual unsafe void OnNoUpdateAvailable ()
		{
			if (id_onNoUpdateAvailable == IntPtr.Zero)
				id_onNoUpdateAvailable = JNIEnv.GetMethodID (class_ref, "onNoUpdateAvailable", "()V");
			try {

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onNoUpdateAvailable);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onNoUpdateAvailable);
			} finally {
			}
		}

		static Delegate cb_onUpdateAvailable;
#pragma warning disable 0169
		static Delegate GetOnUpdateAvailableHandler ()
		{
			if (cb_onUpdateAvailable == null)
				cb_onUpdateAvailable = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_OnUpdateAvailable);
			return cb_onUpdateAvailable;
		}

		/// <summary>
		/// Runs the managed OnUpdateAvailable, which may be a subclass override, for a call that
		/// comes from Java.
		/// </summary>
		static void n_OnUpdateAvailable (IntPtr jnienv, IntPtr native__this)
		{
			global::HockeyApp.UpdateManagerListener __this = global::Java.Lang.Object.GetObject<global::HockeyApp.UpdateManagerListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OnUpdateAvailable ();
		}
#pragma warning restore 0169

		static IntPtr id_onUpdateAvailable;
		[Register ("onUpdateAvailable", "()V", "GetOnUpdateAvailableHandler")]
		public virtual unsafe void OnUpdateAvailable ()
		{
			if (id_onUpdateAvailable == IntPtr.Zero)
				id_onUpdateAvailable = JNIEnv.GetMethodID (class_ref, "onUpdateAvailable", "()V");
			try {

				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_onUpdateAvailable);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_onUpdateAvailable);
			} finally {
			}
		}

	}

	/// <summary>
	/// Lets a Java object of the abstract class be wrapped from a handle when no managed subclass
	/// exists. Because ThresholdType is its own type, calls on its instances take the virtual JNI
	/// path.
	/// </summary>
	[global::Android.Runtime.Register ("net/hockeyapp/android/UpdateManagerListener", DoNotGenerateAcw=true)]
	internal class UpdateManagerListenerInvoker : UpdateManagerListener	 {
		public UpdateManagerListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		protected override Type ThresholdType {
			get { return typeof (UpdateManagerListenerInvoker); }
		}
	}

}

/*
 * Exposes the Java view class net/hockeyapp/android/views/FeedbackMessageView, a LinearLayout, to
 * C# and forwards every call over JNI to the Java object behind Handle. The constructors create
 * that Java object in one of two ways: through a cached constructor ID for a plain instance, or
 * through the Java type of a managed subclass. The three string setters and the int setter each
 * resolve and cache a Java method ID on first use and marshal their arguments. They then choose
 * virtual or nonvirtual dispatch by comparing the runtime type with ThresholdType. Each setter
 * also has a static connector and callback pair, so Java can call back into a managed override.
 */
using System;
using Android.Runtime;

namespace Net.Hockeyapp.Android.Views
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/views/FeedbackMessageView", DoNotGenerateAcw=true)]
	public class FeedbackMessageView : global::Android.Widget.LinearLayout
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/field[@name='AUTHOR_TEXT_VIEW_ID']"
		[global::Android.Runtime.Register ("AUTHOR_TEXT_VIEW_ID")]
		public const int AuthorTextViewId = (int) 12289;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/field[@name='DATE_TEXT_VIEW_ID']"
		[global::Android.Runtime.Register ("DATE_TEXT_VIEW_ID")]
		public const int DateTextViewId = (int) 12290;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/field[@name='MESSAGE_TEXT_VIEW_ID']"
		[global::Android.Runtime.Register ("MESSAGE_TEXT_VIEW_ID")]
		public const int MessageTextViewId = (int) 12291;
		/// <summary>
		/// Holds the JNI class reference that FindClass fills in through its ref argument on first
		/// lookup. The 'new' hides LinearLayout's field of the same name, so this type resolves its
		/// own Java class.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Looks the Java class up once and reuses java_class_handle afterwards. Every method ID
		/// lookup in this class goes through it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/views/FeedbackMessageView", ref java_class_handle);
			}
		}

		/// <summary>
		/// Passed to CallNonvirtualVoidMethod by the setters, so a nonvirtual call binds to this
		/// class's Java implementation.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each setter compares GetType() with this value. If they are equal, the object is a plain
		/// FeedbackMessageView and an ordinary virtual Java call is made. A managed subclass gets a
		/// nonvirtual call instead, so Java runs its own method rather than dispatching back into
		/// the managed override and recursing.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (FeedbackMessageView); }
		}

		/// <summary>
		/// Wraps a Java object that already exists, and transfer says whether this wrapper takes
		/// over the JNI reference. The runtime uses this constructor when such an instance reaches
		/// managed code without a wrapper.
		/// </summary>
		protected FeedbackMessageView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached JNI method ID of the Java (Context) constructor. It is resolved only on the
		/// plain, non-subclass path.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/constructor[@name='FeedbackMessageView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public FeedbackMessageView (global::Android.Content.Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object already exists, for example when Java
			// created it and is activating this peer. Creating a second instance would orphan that
			// one.
			if (Handle != IntPtr.Zero)
				return;

			// A managed subclass has its own Java type, found from GetType(), so the cached
			// FeedbackMessageView constructor ID would build the wrong class.
			if (GetType () != typeof (FeedbackMessageView)) {
				// StartCreateInstance allocates the object and returns a local reference, which
				// TransferLocalRef hands to this wrapper. FinishCreateInstance then runs the Java
				// constructor with the same argument.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", new JValue (p0));
				return;
			}

			// The ID is resolved on first construction, and later instances skip the lookup.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, new JValue (p0));
		}

		/// <summary>
		/// Cached ID of the (Context, boolean) constructor. The value of p1 travels as a JNI
		/// boolean matching the Z in the signature.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Z;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/constructor[@name='FeedbackMessageView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='boolean']]"
		[Register (".ctor", "(Landroid/content/Context;Z)V", "")]
		public FeedbackMessageView (global::Android.Content.Context p0, bool p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Follows the same order as the one-argument constructor, with p1 added to the
			// signature and to every argument list.
			if (Handle != IntPtr.Zero)
				return;

			if (GetType () != typeof (FeedbackMessageView)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Z)V", new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Z)V", new JValue (p0), new JValue (p1));
				return;
			}

			if (id_ctor_Landroid_content_Context_Z == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Z = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Z)V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Z, new JValue (p0), new JValue (p1)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Z, new JValue (p0), new JValue (p1));
		}

		/// <summary>
		/// Cached delegate that the Java side invokes when a managed subclass overrides
		/// SetAuthorLabelText. It is created on the first request and reused afterwards.
		/// </summary>
		static Delegate cb_setAuthorLabelText_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Named in SetAuthorLabelText's Register attribute, so the runtime calls it to bind the
		/// Java method setAuthorLabelText to n_SetAuthorLabelText_Ljava_lang_String_.
		/// </summary>
		static Delegate GetSetAuthorLabelText_Ljava_lang_String_Handler ()
		{
			if (cb_setAuthorLabelText_Ljava_lang_String_ == null)
				cb_setAuthorLabelText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAuthorLabelText_Ljava_lang_String_);
			return cb_setAuthorLabelText_Ljava_lang_String_;
		}

		/// <summary>
		/// Entry point from Java. It finds the managed peer of native__this and converts the
		/// string, taking ownership of neither reference because both belong to the caller. It then
		/// makes a virtual managed call, so a subclass override runs.
		/// </summary>
		static void n_SetAuthorLabelText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name)
		{
			global::Net.Hockeyapp.Android.Views.FeedbackMessageView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.FeedbackMessageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string name = JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer);
			__this.SetAuthorLabelText (name);
		}
#pragma warning restore 0169

		/// <summary>
		/// Java method ID for setAuthorLabelText, filled in on the first call.
		/// </summary>
		static IntPtr id_setAuthorLabelText_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/method[@name='setAuthorLabelText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setAuthorLabelText", "(Ljava/lang/String;)V", "GetSetAuthorLabelText_Ljava_lang_String_Handler")]
		public virtual void SetAuthorLabelText (string name)
		{
			if (id_setAuthorLabelText_Ljava_lang_String_ == IntPtr.Zero)
				id_setAuthorLabelText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setAuthorLabelText", "(Ljava/lang/String;)V");
			// Copies name into a new Java string held as a local reference, which has to be
			// released after the call.
			IntPtr native_name = JNIEnv.NewString (name);
			// Example: for new FeedbackMessageView(ctx), the types match and the call dispatches
			// normally. For a subclass whose override calls base.SetAuthorLabelText, the
			// nonvirtual call runs FeedbackMessageView's Java method instead of re-entering the
			// override.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setAuthorLabelText_Ljava_lang_String_, new JValue (native_name));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setAuthorLabelText_Ljava_lang_String_, new JValue (native_name));
			// Frees the local reference from NewString. Without this, repeated calls from managed
			// code would keep filling the JNI local reference table.
			JNIEnv.DeleteLocalRef (native_name);
		}

		/// <summary>
		/// Callback cache for setDateLabelText, built the same way as the author label's.
		/// </summary>
		static Delegate cb_setDateLabelText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetDateLabelText_Ljava_lang_String_Handler ()
		{
			if (cb_setDateLabelText_Ljava_lang_String_ == null)
				cb_setDateLabelText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetDateLabelText_Ljava_lang_String_);
			return cb_setDateLabelText_Ljava_lang_String_;
		}

		/// <summary>
		/// Routes a Java call to setDateLabelText into the managed SetDateLabelText, which may be
		/// overridden.
		/// </summary>
		static void n_SetDateLabelText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_text)
		{
			global::Net.Hockeyapp.Android.Views.FeedbackMessageView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.FeedbackMessageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string text = JNIEnv.GetString (native_text, JniHandleOwnership.DoNotTransfer);
			__this.SetDateLabelText (text);
		}
#pragma warning restore 0169

		static IntPtr id_setDateLabelText_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/method[@name='setDateLabelText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setDateLabelText", "(Ljava/lang/String;)V", "GetSetDateLabelText_Ljava_lang_String_Handler")]
		public virtual void SetDateLabelText (string text)
		{
			if (id_setDateLabelText_Ljava_lang_String_ == IntPtr.Zero)
				id_setDateLabelText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setDateLabelText", "(Ljava/lang/String;)V");
			// The local reference created here is released after the Java call returns.
			IntPtr native_text = JNIEnv.NewString (text);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setDateLabelText_Ljava_lang_String_, new JValue (native_text));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setDateLabelText_Ljava_lang_String_, new JValue (native_text));
			JNIEnv.DeleteLocalRef (native_text);
		}

		/// <summary>
		/// Callback cache for the int setter. An int needs no conversion, so its delegate takes the
		/// value directly.
		/// </summary>
		static Delegate cb_setFeedbackMessageViewBgAndTextColor_I;
#pragma warning disable 0169
		static Delegate GetSetFeedbackMessageViewBgAndTextColor_IHandler ()
		{
			if (cb_setFeedbackMessageViewBgAndTextColor_I == null)
				cb_setFeedbackMessageViewBgAndTextColor_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetFeedbackMessageViewBgAndTextColor_I);
			return cb_setFeedbackMessageViewBgAndTextColor_I;
		}

		/// <summary>
		/// decisionValue arrives as a Java int and is passed on unchanged.
		/// </summary>
		static void n_SetFeedbackMessageViewBgAndTextColor_I (IntPtr jnienv, IntPtr native__this, int decisionValue)
		{
			global::Net.Hockeyapp.Android.Views.FeedbackMessageView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.FeedbackMessageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetFeedbackMessageViewBgAndTextColor (decisionValue);
		}
#pragma warning restore 0169

		static IntPtr id_setFeedbackMessageViewBgAndTextColor_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/method[@name='setFeedbackMessageViewBgAndTextColor' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setFeedbackMessageViewBgAndTextColor", "(I)V", "GetSetFeedbackMessageViewBgAndTextColor_IHandler")]
		public virtual void SetFeedbackMessageViewBgAndTextColor (int decisionValue)
		{
			if (id_setFeedbackMessageViewBgAndTextColor_I == IntPtr.Zero)
				id_setFeedbackMessageViewBgAndTextColor_I = JNIEnv.GetMethodID (class_ref, "setFeedbackMessageViewBgAndTextColor", "(I)V");
			// No local reference is created for an int argument, so there is nothing to delete
			// afterwards.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setFeedbackMessageViewBgAndTextColor_I, new JValue (decisionValue));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setFeedbackMessageViewBgAndTextColor_I, new JValue (decisionValue));
		}

		/// <summary>
		/// Callback cache for setMessageLabelText, following the same pattern as the other string
		/// setters.
		/// </summary>
		static Delegate cb_setMessageLabelText_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetMessageLabelText_Ljava_lang_String_Handler ()
		{
			if (cb_setMessageLabelText_Ljava_lang_String_ == null)
				cb_setMessageLabelText_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMessageLabelText_Ljava_lang_String_);
			return cb_setMessageLabelText_Ljava_lang_String_;
		}

		/// <summary>
		/// Converts the Java string without taking ownership and calls the managed
		/// SetMessageLabelText, which may be overridden.
		/// </summary>
		static void n_SetMessageLabelText_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_text)
		{
			global::Net.Hockeyapp.Android.Views.FeedbackMessageView __this = global::Java.Lang.Object.GetObject<global::Net.Hockeyapp.Android.Views.FeedbackMessageView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string text = JNIEnv.GetString (native_text, JniHandleOwnership.DoNotTransfer);
			__this.SetMessageLabelText (text);
		}
#pragma warning restore 0169

		static IntPtr id_setMessageLabelText_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackMessageView']/method[@name='setMessageLabelText' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setMessageLabelText", "(Ljava/lang/String;)V", "GetSetMessageLabelText_Ljava_lang_String_Handler")]
		public virtual void SetMessageLabelText (string text)
		{
			if (id_setMessageLabelText_Ljava_lang_String_ == IntPtr.Zero)
				id_setMessageLabelText_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "setMessageLabelText", "(Ljava/lang/String;)V");
			// The new Java string must stay alive across the call and is deleted just after it.
			IntPtr native_text = JNIEnv.NewString (text);
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_setMessageLabelText_Ljava_lang_String_, new JValue (native_text));
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, id_setMessageLabelText_Ljava_lang_String_, new JValue (native_text));
			JNIEnv.DeleteLocalRef (native_text);
		}
	}
}

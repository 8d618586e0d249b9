/*
 * Exposes the Java view class net/hockeyapp/android/views/FeedbackView, a LinearLayout, to C#. The
 * constants mirror its Java static int fields under their registered names. The single public
 * constructor creates the Java object over JNI in a fixed order. An existing Handle is kept, a
 * managed subclass instantiates its own Java type, and a plain instance uses a cached constructor
 * ID. No instance methods are bound, so the threshold members only identify the class for the
 * runtime.
 */
using System;
using Android.Runtime;

namespace Net.Hockeyapp.Android.Views
{
	// Metadata.xml XPath class reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']"
	[global::Android.Runtime.Register ("net/hockeyapp/android/views/FeedbackView", DoNotGenerateAcw=true)]
	public class FeedbackView : global::Android.Widget.LinearLayout
	{
		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='ADD_RESPONSE_BUTTON_ID']"
		[global::Android.Runtime.Register ("ADD_RESPONSE_BUTTON_ID")]
		public const int AddResponseButtonId = (int) 131088;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='EMAIL_EDIT_TEXT_ID']"
		[global::Android.Runtime.Register ("EMAIL_EDIT_TEXT_ID")]
		public const int EmailEditTextId = (int) 8196;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='FEEDBACK_SCROLLVIEW_ID']"
		[global::Android.Runtime.Register ("FEEDBACK_SCROLLVIEW_ID")]
		public const int FeedbackScrollviewId = (int) 131095;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='LAST_UPDATED_TEXT_VIEW_ID']"
		[global::Android.Runtime.Register ("LAST_UPDATED_TEXT_VIEW_ID")]
		public const int LastUpdatedTextViewId = (int) 8192;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='MESSAGES_LISTVIEW_ID']"
		[global::Android.Runtime.Register ("MESSAGES_LISTVIEW_ID")]
		public const int MessagesListviewId = (int) 131094;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='NAME_EDIT_TEXT_ID']"
		[global::Android.Runtime.Register ("NAME_EDIT_TEXT_ID")]
		public const int NameEditTextId = (int) 8194;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='REFRESH_BUTTON_ID']"
		[global::Android.Runtime.Register ("REFRESH_BUTTON_ID")]
		public const int RefreshButtonId = (int) 131089;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='SEND_FEEDBACK_BUTTON_ID']"
		[global::Android.Runtime.Register ("SEND_FEEDBACK_BUTTON_ID")]
		public const int SendFeedbackButtonId = (int) 8201;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='SUBJECT_EDIT_TEXT_ID']"
		[global::Android.Runtime.Register ("SUBJECT_EDIT_TEXT_ID")]
		public const int SubjectEditTextId = (int) 8198;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='TEXT_EDIT_TEXT_ID']"
		[global::Android.Runtime.Register ("TEXT_EDIT_TEXT_ID")]
		public const int TextEditTextId = (int) 8200;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='WRAPPER_BASE_ID']"
		[global::Android.Runtime.Register ("WRAPPER_BASE_ID")]
		public const int WrapperBaseId = (int) 131090;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='WRAPPER_LAYOUT_BUTTONS_ID']"
		[global::Android.Runtime.Register ("WRAPPER_LAYOUT_BUTTONS_ID")]
		public const int WrapperLayoutButtonsId = (int) 131092;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='WRAPPER_LAYOUT_FEEDBACK_AND_MESSAGES_ID']"
		[global::Android.Runtime.Register ("WRAPPER_LAYOUT_FEEDBACK_AND_MESSAGES_ID")]
		public const int WrapperLayoutFeedbackAndMessagesId = (int) 131093;

		// Metadata.xml XPath field reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/field[@name='WRAPPER_LAYOUT_FEEDBACK_ID']"
		[global::Android.Runtime.Register ("WRAPPER_LAYOUT_FEEDBACK_ID")]
		public const int WrapperLayoutFeedbackId = (int) 131091;
		/// <summary>
		/// JNI class reference filled in by FindClass on first lookup. The 'new' hides
		/// LinearLayout's field, so this type resolves net/hockeyapp/android/views/FeedbackView
		/// rather than the base class.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// Resolves the Java class once and returns the cached reference afterwards. The
		/// constructor's method ID lookup depends on it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("net/hockeyapp/android/views/FeedbackView", ref java_class_handle);
			}
		}

		/// <summary>
		/// Identifies this Java class as the binding's threshold for the runtime, paired with
		/// ThresholdType below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Reports FeedbackView as the bound managed type. The constructor's own type check
		/// compares against typeof(FeedbackView) directly.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (FeedbackView); }
		}

		/// <summary>
		/// Wraps a Java FeedbackView that already exists; transfer decides whether the wrapper owns
		/// the JNI reference. The runtime uses this constructor when an unwrapped Java instance
		/// reaches managed code.
		/// </summary>
		protected FeedbackView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Cached JNI method ID of the Java (Context) constructor, resolved only on the plain,
		/// non-subclass path.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='net.hockeyapp.android.views']/class[@name='FeedbackView']/constructor[@name='FeedbackView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register (".ctor", "(Landroid/content/Context;)V", "")]
		public FeedbackView (global::Android.Content.Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means the Java object was already created and bound, for example
			// by Java activating this peer. Returning here prevents a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			// Example: constructing a managed subclass MyFeedbackView gives a GetType() that
			// differs from FeedbackView. The object is therefore created from that subclass's Java
			// type by signature, not from the cached FeedbackView ID.
			if (GetType () != typeof (FeedbackView)) {
				// TransferLocalRef gives the new local reference to this wrapper.
				// FinishCreateInstance must follow with the same signature and argument to run the
				// Java constructor.
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", new JValue (p0)), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", new JValue (p0));
				return;
			}

			// The constructor ID is looked up once and reused by later plain instances.
			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			// Allocate first, then initialise: the handle is set before FinishCreateInstance, so
			// the constructor runs on an object this wrapper already owns.
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, new JValue (p0)), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, new JValue (p0));
		}

	}
}

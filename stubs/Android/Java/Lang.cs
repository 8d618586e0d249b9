// Stand-in for the Java runtime types that Xamarin.Android binds (Java.Lang, Java.IO, Java.Util):
// plain .NET objects that never reach a Java VM.
using System;
using Android.Runtime;

namespace Java.Lang
{
	public partial class Object : IJavaObject, IDisposable
	{
		public Object () { }
		public Object (IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
		public IntPtr Handle { get; protected set; }
		public virtual IntPtr ThresholdClass { get { return IntPtr.Zero; } }
		public virtual System.Type ThresholdType { get { return GetType (); } }
		protected void SetHandle (IntPtr value, JniHandleOwnership transfer) { Handle = value; }
		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class { return null; }
		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class { return null; }
		public void Dispose () { Dispose (true); }
		protected virtual void Dispose (bool disposing) { }
		public static implicit operator Object (string value) { return new String (value); }
	}

	public partial class String : Object
	{
		readonly string value;
		public String (string value) { this.value = value; }
		public override string ToString () { return value; }
	}

	public class Throwable : System.Exception
	{
		public Throwable () { }
		public Throwable (string message) : base (message) { }
		public Throwable (string message, System.Exception inner) : base (message, inner) { }
	}

	public class Exception : Throwable
	{
		public Exception () { }
		public Exception (string message) : base (message) { }
	}

	public class RuntimeException : Exception
	{
		public RuntimeException () { }
		public RuntimeException (string message) : base (message) { }
	}

	public interface IRunnable
	{
		void Run ();
	}

	public class Runnable : Object, IRunnable
	{
		readonly Action action;
		public Runnable (Action action) { this.action = action; }
		public void Run () { action?.Invoke (); }
	}

	public class Thread : Object
	{
		public static void Sleep (long millis) { System.Threading.Thread.Sleep ((int)millis); }
	}
}

namespace Java.Lang.Reflect
{
}

namespace Java.IO
{
	public class IOException : Java.Lang.Exception
	{
		public IOException () { }
		public IOException (string message) : base (message) { }
	}

	public class File : Java.Lang.Object
	{
		public File (string path) { AbsolutePath = path; Path = path; }
		public File (File parent, string name) : this (System.IO.Path.Combine (parent.AbsolutePath, name)) { }
		public string AbsolutePath { get; private set; }
		public string Path { get; private set; }
		public string Name { get { return System.IO.Path.GetFileName (AbsolutePath); } }
		public bool Exists () { return System.IO.File.Exists (AbsolutePath) || System.IO.Directory.Exists (AbsolutePath); }
		public bool Mkdirs () { System.IO.Directory.CreateDirectory (AbsolutePath); return true; }
		public bool Delete () { if (System.IO.File.Exists (AbsolutePath)) System.IO.File.Delete (AbsolutePath); return true; }
		public override string ToString () { return AbsolutePath; }
	}
}

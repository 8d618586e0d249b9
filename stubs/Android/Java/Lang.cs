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
		protected virtual IntPtr ThresholdClass { get { return IntPtr.Zero; } }
		protected virtual System.Type ThresholdType { get { return GetType (); } }
		protected void SetHandle (IntPtr value, JniHandleOwnership transfer) { Handle = value; }
		/// <summary>
		/// Both overloads give null for any handle, unlike Xamarin.Android, which returns the
		/// managed object wrapping that handle.
		/// </summary>
		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class { return null; }
		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class { return null; }
		public void Dispose () { Dispose (true); }
		/// <summary>
		/// Frees nothing, since no Java reference is held; in Xamarin.Android disposing releases
		/// the JNI reference.
		/// </summary>
		protected virtual void Dispose (bool disposing) { }
		public static implicit operator Object (string value) { return new String (value); }
		/// <summary>
		/// These casts only unbox a Reflect.Boxed holding that type, and any other object throws
		/// InvalidCastException, where Xamarin.Android converts the Java value.
		/// </summary>
		public static explicit operator int[] (Object value) { return (int[])((Reflect.Boxed)value).Value; }
		public static explicit operator int (Object value) { return (int)((Reflect.Boxed)value).Value; }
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

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException (string message) : base (message) { }
	}

	public class FileInputStream : Java.Lang.Object
	{
		readonly System.IO.FileStream stream;
		public FileInputStream (File file)
		{
			if (!System.IO.File.Exists (file.AbsolutePath))
				throw new FileNotFoundException (file.AbsolutePath);
			stream = System.IO.File.OpenRead (file.AbsolutePath);
		}
		/// <summary>
		/// An empty buffer gives -1 here, where Java gives 0. Otherwise -1 marks the end, as in
		/// Java.
		/// </summary>
		public int Read (byte[] buffer) { int n = stream.Read (buffer, 0, buffer.Length); return n == 0 ? -1 : n; }
		public void Close () { stream.Dispose (); }
	}

	public class File : Java.Lang.Object
	{
		/// <summary>
		/// The path is kept as given, so a relative path is not resolved against the working
		/// directory as Java's getAbsolutePath does.
		/// </summary>
		public File (string path) { AbsolutePath = path; Path = path; }
		public File (File parent, string name) : this (System.IO.Path.Combine (parent.AbsolutePath, name)) { }
		public File (string parent, string name) : this (System.IO.Path.Combine (parent, name)) { }
		public string AbsolutePath { get; private set; }
		public string Path { get; private set; }
		public string Name { get { return System.IO.Path.GetFileName (AbsolutePath); } }
		public bool Exists () { return System.IO.File.Exists (AbsolutePath) || System.IO.Directory.Exists (AbsolutePath); }
		/// <summary>
		/// Gives true even when the folder already existed, where Java gives false.
		/// </summary>
		public bool Mkdirs () { System.IO.Directory.CreateDirectory (AbsolutePath); return true; }
		public long Length () { return System.IO.File.Exists (AbsolutePath) ? new System.IO.FileInfo (AbsolutePath).Length : 0; }
		/// <summary>
		/// Deletes only files and gives true whatever happens, where Java also deletes empty
		/// folders and gives false on failure.
		/// </summary>
		public bool Delete () { if (System.IO.File.Exists (AbsolutePath)) System.IO.File.Delete (AbsolutePath); return true; }
		/// <summary>Read permission for the owner only or for everyone (the file's mode on Unix).</summary>
		public bool SetReadable (bool readable, bool ownerOnly)
		{
			if (!Exists () || OperatingSystem.IsWindows ())
				return Exists ();
			var mode = System.IO.File.GetUnixFileMode (AbsolutePath);
			var bits = ownerOnly ? System.IO.UnixFileMode.UserRead : System.IO.UnixFileMode.UserRead | System.IO.UnixFileMode.GroupRead | System.IO.UnixFileMode.OtherRead;
			System.IO.File.SetUnixFileMode (AbsolutePath, readable ? mode | bits : mode & ~bits);
			return true;
		}
		public override string ToString () { return AbsolutePath; }
	}
}

namespace Java.Lang
{
	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException () { }
		public IllegalArgumentException (string message) : base (message) { }
	}

	public class IllegalStateException : RuntimeException
	{
		public IllegalStateException () { }
		public IllegalStateException (string message) : base (message) { }
	}

	public class Error : Throwable
	{
		public Error () { }
		public Error (string message) : base (message) { }
	}

	public class OutOfMemoryError : Error
	{
		public OutOfMemoryError () { }
	}

	public class ClassNotFoundException : Exception
	{
		public ClassNotFoundException (string message) : base (message) { }
	}

	public sealed class Integer : Object
	{
		readonly int value;
		public Integer (int value) { this.value = value; }
		public int IntValue () { return value; }
		public static explicit operator int (Integer value) { return value.value; }
		public override string ToString () { return value.ToString (); }
	}

	/// <summary>java.lang.System: the clock.</summary>
	public static class JavaSystem
	{
		public static long CurrentTimeMillis () { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds (); }
	}

	public sealed class Long : Object
	{
		readonly long value;
		public Long (long value) { this.value = value; }
		public long LongValue () { return value; }
		public override string ToString () { return value.ToString (); }
	}

	/// <summary>
	/// Java's reflection over the app's generated R classes: "package.R$kind" is the app's
	/// Resource.Kind class, and its fields are the static fields there.
	/// </summary>
	public sealed partial class Class : Object
	{
		readonly System.Type type;
		Class (System.Type type) { this.type = type; }

		public static Class FromType (System.Type type) { return new Class (type); }

		public static Class ForName (string className)
		{
			var nested = className.Substring (className.LastIndexOf ('$') + 1);
			foreach (var asm in System.AppDomain.CurrentDomain.GetAssemblies ())
				foreach (var t in asm.GetTypes ())
					if (t.DeclaringType != null && t.DeclaringType.Name == "Resource" && string.Equals (t.Name, nested, System.StringComparison.OrdinalIgnoreCase))
						return new Class (t);
			throw new ClassNotFoundException (className);
		}

		public Reflect.Field[] GetFields ()
		{
			return System.Array.ConvertAll (type.GetFields (System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static), f => new Reflect.Field (f));
		}
	}
}

namespace Java.Lang.Reflect
{
	public sealed class Field : Java.Lang.Object
	{
		readonly System.Reflection.FieldInfo info;
		internal Field (System.Reflection.FieldInfo info) { this.info = info; }
		public string Name { get { return info.Name; } }
		public Java.Lang.Object Get (Java.Lang.Object obj) { return new Boxed (info.GetValue (null)); }
	}

	/// <summary>A .NET value handed back where Java gives an object; casts unbox it.</summary>
	internal sealed class Boxed : Java.Lang.Object
	{
		internal Boxed (object value) { Value = value; }
		public object Value { get; }
	}
}

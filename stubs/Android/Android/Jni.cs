// Stand-in for the JNI half of Android.Runtime that generated binding code (src/HockeyApp, src/Net/Hockeyapp) calls:
// JNIEnv, JValue, JNINativeWrapper, TypeManager and JavaArray<T>. There is no Java VM, so every
// class, method and field lookup finds nothing, calls return defaults, and none of them throws.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
	/// <summary>One argument of a JNI call.</summary>
	public struct JValue
	{
		public JValue (bool value) { }
		public JValue (int value) { }
		public JValue (IntPtr value) { }
		public JValue (IJavaObject value) { }
	}

	public static class JNIEnv
	{
		public static IntPtr FindClass (string classname) { return IntPtr.Zero; }
		/// <summary>
		/// Gives back the cached handle unchanged, so a zero cache stays zero; the real call looks
		/// the class up and stores the handle in the ref when nothing is cached.
		/// </summary>
		public static IntPtr FindClass (string classname, ref IntPtr cachedJniClassHandle) { return cachedJniClassHandle; }
		public static IntPtr GetObjectClass (IntPtr jobject) { return IntPtr.Zero; }
		public static bool IsInstanceOf (IntPtr jobject, IntPtr jclass) { return false; }
		public static string GetClassNameFromInstance (IntPtr jobject) { return null; }

		public static IntPtr GetMethodID (IntPtr jclass, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetStaticMethodID (IntPtr jclass, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetFieldID (IntPtr jclass, string name, string sig) { return IntPtr.Zero; }
		public static IntPtr GetStaticFieldID (IntPtr jclass, string name, string sig) { return IntPtr.Zero; }

		public static IntPtr StartCreateInstance (Type type, string jniCtorSignature, params JValue [] parms) { return IntPtr.Zero; }
		public static IntPtr StartCreateInstance (IntPtr jclass, IntPtr constructorId, params JValue [] parms) { return IntPtr.Zero; }
		public static void FinishCreateInstance (IntPtr instance, string jniCtorSignature, params JValue [] parms) { }
		public static void FinishCreateInstance (IntPtr instance, IntPtr jclass, IntPtr constructorId, params JValue [] parms) { }

		public static IntPtr CallObjectMethod (IntPtr jobject, IntPtr jmethod, params JValue [] parms) { return IntPtr.Zero; }
		public static bool CallBooleanMethod (IntPtr jobject, IntPtr jmethod, params JValue [] parms) { return false; }
		public static int CallIntMethod (IntPtr jobject, IntPtr jmethod, params JValue [] parms) { return 0; }
		public static void CallVoidMethod (IntPtr jobject, IntPtr jmethod, params JValue [] parms) { }
		public static IntPtr CallNonvirtualObjectMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue [] parms) { return IntPtr.Zero; }
		public static bool CallNonvirtualBooleanMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue [] parms) { return false; }
		public static int CallNonvirtualIntMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue [] parms) { return 0; }
		public static void CallNonvirtualVoidMethod (IntPtr jobject, IntPtr jclass, IntPtr jmethod, params JValue [] parms) { }
		public static IntPtr CallStaticObjectMethod (IntPtr jclass, IntPtr jmethod, params JValue [] parms) { return IntPtr.Zero; }
		public static long CallStaticLongMethod (IntPtr jclass, IntPtr jmethod, params JValue [] parms) { return 0; }
		public static void CallStaticVoidMethod (IntPtr jclass, IntPtr jmethod, params JValue [] parms) { }

		public static IntPtr GetObjectField (IntPtr jobject, IntPtr jfieldID) { return IntPtr.Zero; }
		public static void SetField (IntPtr jobject, IntPtr jfieldID, IntPtr value) { }
		public static IntPtr GetStaticObjectField (IntPtr jclass, IntPtr jfieldID) { return IntPtr.Zero; }
		public static void SetStaticField (IntPtr jclass, IntPtr jfieldID, IntPtr value) { }

		public static string GetString (IntPtr value, JniHandleOwnership transfer) { return null; }
		public static IntPtr NewString (string text) { return IntPtr.Zero; }
		public static IntPtr ToLocalJniHandle (IJavaObject value) { return value == null ? IntPtr.Zero : value.Handle; }
		/// <summary>
		/// Gives back the same handle instead of making a new global reference, so the
		/// DeleteGlobalRef below has nothing of its own to free.
		/// </summary>
		public static IntPtr NewGlobalRef (IntPtr jobject) { return jobject; }
		public static void DeleteLocalRef (IntPtr jobject) { }
		public static void DeleteGlobalRef (IntPtr jobject) { }
	}

	public static class JNINativeWrapper
	{
		/// <summary>Wraps a callback that Java would call; with no VM the callback is its own wrapper.</summary>
		public static Delegate CreateDelegate (Delegate dlg) { return dlg; }
	}

	public static class TypeManager
	{
		/// <summary>Java-to-managed type lookups are asked for by a VM only; there is none to ask.</summary>
		public static void RegisterPackages (string [] packages, Converter<string, Type> [] lookups) { }

		/// <summary>The managed type name that a "java/Type:Managed.Type" mapping gives the Java type.</summary>
		public static string LookupTypeMapping (string [] mappings, string javaType)
		{
			foreach (var mapping in mappings)
				if (mapping.StartsWith (javaType + ":", StringComparison.Ordinal))
					return mapping.Substring (javaType.Length + 1);
			return null;
		}
	}

	public static class JavaArray<T>
	{
		/// <summary>
		/// Gives null for any handle, even a nonzero one; the real call builds a managed list from
		/// a nonzero handle.
		/// </summary>
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) { return null; }
		public static IntPtr ToLocalJniHandle (IList<T> value) { return IntPtr.Zero; }
	}
}

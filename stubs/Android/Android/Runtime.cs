// Stand-in for Android.Runtime, the Xamarin.Android binding runtime: attributes and JNI entry
// points that never reach a Java VM and return defaults without throwing.
using System;

namespace Android.Runtime
{
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	[AttributeUsage (AttributeTargets.All, AllowMultiple = false)]
	public class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public RegisterAttribute (string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; set; }
		public string Connector { get; set; }
		public bool DoNotGenerateAcw { get; set; }
		public int ApiSince { get; set; }
	}

	public static class ResourceIdManager
	{
		/// <summary>Ids keep the values the designer pieces hold: nothing to update.</summary>
		public static void UpdateIdValues () { }
	}

	[AttributeUsage (AttributeTargets.All)]
	public class PreserveAttribute : Attribute
	{
		public bool AllMembers { get; set; }
		public bool Conditional { get; set; }
	}
}

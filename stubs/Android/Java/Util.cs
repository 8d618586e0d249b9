// Stand-in for java.util.UUID: a 128-bit id made from and written as its lower-case text form.
using System;

namespace Java.Util
{
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid value;

		UUID (Guid value) { this.value = value; }

		public static UUID FromString (string name) { return new UUID (Guid.Parse (name)); }
		public override string ToString () { return value.ToString ("D"); }
		public override bool Equals (object obj) { return obj is UUID other && other.value == value; }
		public override int GetHashCode () { return value.GetHashCode (); }
	}
}

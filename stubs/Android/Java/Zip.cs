// Stand-in for java.util.zip's ZipOutputStream and ZipEntry, over System.IO.Compression: each entry
// put is written, deflated, into a real zip archive on the stream; Close finishes the archive and
// closes the stream.
using System.IO;
using System.IO.Compression;

namespace Java.Util.Zip
{
	public class ZipEntry : Java.Lang.Object
	{
		public ZipEntry (string name) { Name = name; }
		public string Name { get; }
	}

	public class ZipOutputStream : Java.Lang.Object
	{
		readonly ZipArchive archive;
		Stream entry;

		public ZipOutputStream (Stream output) { archive = new ZipArchive (output, ZipArchiveMode.Create, false); }

		public void PutNextEntry (ZipEntry e)
		{
			CloseEntry ();
			entry = archive.CreateEntry (e.Name, CompressionLevel.Optimal).Open ();
		}

		public void Write (byte[] buffer) { Write (buffer, 0, buffer.Length); }
		public void Write (byte[] buffer, int offset, int count) { entry.Write (buffer, offset, count); }

		public void CloseEntry ()
		{
			entry?.Dispose ();
			entry = null;
		}

		public void Close ()
		{
			CloseEntry ();
			archive.Dispose ();
		}
	}
}

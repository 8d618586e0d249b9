/*
 * Where the app keeps its files: the database, temporary downloads and logs each get a folder
 * under the app's private folder, made on first use so callers can open or list files in it at
 * once. DefaultBufferSize is the buffer the app's file streams use.
 */
using System.IO;
using Android.Content;

namespace bellalio
{
	public static class FilePathHelper
	{
		public const int DefaultBufferSize = 4096;

		public static string DbDirectoryPath
		{
			get { return Folder("databases"); }
		}

		public static string TmpDirectoryPath
		{
			get { return Folder("tmp"); }
		}

		public static string LogsDirectoryPath
		{
			get { return Folder("logs"); }
		}

		public static string GetPathForFileName(string fileName)
		{
			return Path.Combine(TmpDirectoryPath, fileName);
		}

		static string Folder(string name)
		{
			var path = Path.Combine(Context.DataDirectory, name);
			Directory.CreateDirectory(path);
			return path;
		}
	}
}

/*
 * Returns the bytes behind a URL, reading them from a file on disk when that file has content, and
 * otherwise downloading them and writing them to that file. LoadBytesAsync turns the URI into a
 * file name, resolves it through FilePathHelper, and calls DownloadBytesAsync only when the file
 * is empty. DownloadBytesAsync wraps WebClient's event-based download in a Task.
 */
using System;
using System.Net;
using System.IO;
using System.Threading.Tasks;

using bellalio;

namespace FitnessBandCore
{
	public class DownloadHelper
	{
		public const int MaxFileNameLength = 200;

		public static async Task<byte[]> LoadBytesAsync(Uri uri)
		{
			var imgFileName = UrlToFileName (uri);
			var imgPath = GetPathForImage (imgFileName);
			string filename = UrlToFileName (uri);
			filename = FilePathHelper.GetPathForFileName (filename);

			byte[] cached = null;
			// OpenOrCreate creates a missing file as empty, so a length of zero means "not cached
			// yet".
			using (var reader = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read, FilePathHelper.DefaultBufferSize, true)){

				if (reader.Length > 0) {
					cached = new Byte[reader.Length];
					await reader.ReadAsync (cached, 0, cached.Length);
					reader.Seek (0, SeekOrigin.Begin);
				}
			}
			if(cached != null)
				return cached;

			var downloaded = await DownloadBytesAsync (uri);
			if(downloaded != null) {
				// FileMode.Create truncates the empty placeholder before the downloaded bytes are
				// written.
				using (var writer = new FileStream(filename, FileMode.Create, FileAccess.Write)) {
					await writer.WriteAsync (downloaded, 0, downloaded.Length);
					writer.Seek (0, SeekOrigin.Begin);
				}
			}
			return downloaded;
		}

		public static async Task<byte[]> DownloadBytesAsync(Uri uri) 
		{
			int failedAttempts = 0;
			var taskSource = new TaskCompletionSource<byte[]>();

			var webClient = new WebClient();
			webClient.DownloadDataCompleted += (sender, args) => {
				try {
					if (args.Error != null) 
					{
						// The closure-captured counter allows three retries after the first
						// failure, so there are at most four requests before the error is set.
						if (failedAttempts < 3) 
						{
							++failedAttempts;
							webClient.DownloadDataAsync (uri);
						} else {
							taskSource.SetException (args.Error);
						}
					}
					else if (args.Cancelled)
						taskSource.SetCanceled ();
					else
						taskSource.SetResult (args.Result);
				} finally {
					// The client is disposed only once the task has finished, because a retry
					// reuses the same client.
					if (taskSource.Task.IsCompleted)
						webClient.Dispose ();
				}
			};
			webClient.DownloadDataAsync (uri);
			var bytes = await taskSource.Task;
			return bytes;
		}

		static string GetPathForImage(string imgFileName)
		{
			string tmpDir = FilePathHelper.TmpDirectoryPath;
			string imgPath = Path.Combine (tmpDir, imgFileName);
			return imgPath;
		}

		static string UrlToFileName(Uri url) {
			// Host "a.b", path "/p/q" and query "?s=1" give "a_b_p_q%3Fs%3D1".
			var filename = url.Host.Replace(".", "_") + url.AbsolutePath.Replace("/", "_") + Uri.EscapeDataString(url.Query);
			// Only the last 200 characters are kept, so the escaped query is preserved.
			if(filename.Length > MaxFileNameLength)
				filename = filename.Substring(filename.Length - MaxFileNameLength);
			return filename;
		}
	}
}

/*
 * Sends tagged log messages to the console, to per-tag daily text files, or to both. The choice
 * rests on two global switches and two tag whitelists. L asks the two ShouldLog…EnabledForTag
 * checks for each message. Any tag that starts with the untagged marker counts as the marker
 * itself, so EnableUntaggedLogs covers every caller-generated tag at once. File writes go through
 * AppendLineToLog, which runs one at a time under a single lock and builds the file name from the
 * tag and today's date under BaseLogPath. GetLogFiles later finds those files by the same date
 * suffix.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace bellalio
{
	public static class Logger
	{
		private const string UntaggedLogIdentifier = "*";
		/// <summary>
		/// Shared by every file append, so two messages are never written at the same moment, even
		/// for different tags.
		/// </summary>
		private static object LogLocker = new object();
		private const string untaggedLogs = "UntaggedLogs";
		private static HashSet<string> _consoleWhiteList = new HashSet<string>();
		private static HashSet<string> _fileWhiteList = new HashSet<string>();

		private static bool _shouldLogAllToConsole = false, 
			_shouldLogAllToFile = false;

		private static string _overriddenLogPath;

		public static bool ShouldLogAllToConsole
		{
			get { return _shouldLogAllToConsole; }
			set { _shouldLogAllToConsole = value; }
		}

		public static bool ShouldLogAllToFile
		{
			get { return _shouldLogAllToFile; }
			set { _shouldLogAllToFile = value; }
		}

		public static string BaseLogPath
		{
			// A null, empty or whitespace override falls back to FilePathHelper.LogsDirectoryPath,
			// so assigning an empty value restores the default.
			get { return String.IsNullOrWhiteSpace (_overriddenLogPath) ? FilePathHelper.LogsDirectoryPath : _overriddenLogPath; }
			set { _overriddenLogPath = value; }
		}

		public const string LogFileDateFormat = "ddMMMyyyy";
		public const string LogFileFormatString = "{0}_{1}.txt";

		public static List<string> GetLogFiles(int daysPast)
		{
			// A negative daysPast returns every file in the log directory, whatever its name.
			// Otherwise the loop walks back from today inclusive: 0 gives today's files and 2
			// gives three days. Each day matches both .txt logs and .zip files whose names end in
			// that day's stamp.
			if (daysPast < 0)
			{
				return new List<string>(Directory.GetFiles(BaseLogPath));
			}

			DateTime today = DateTime.Today;
			var result = new List<string>();

			for (var i = 0; i <= daysPast; i++) {
				var day = today.AddDays(i * -1);
				var logs = Directory.GetFiles(BaseLogPath, string.Format("*{0}.txt", day.ToString(LogFileDateFormat, CultureInfo.InvariantCulture)));
				var zips = Directory.GetFiles (BaseLogPath, string.Format("*{0}.zip", day.ToString(LogFileDateFormat, CultureInfo.InvariantCulture)));

				result.AddRange (logs);
				result.AddRange (zips);
			}

			return result;
		}

		/// <summary>
		/// Enables the untagged logs.
		/// </summary>
		/// <param name="shouldLogToConsole">Should log to console.</param>
		/// <param name="shouldLogToFile">Should log to file.</param>
		public static void EnableUntaggedLogs(bool shouldLogToConsole = true, bool shouldLogToFile = false)
		{
			EnableLogs(UntaggedLogIdentifier, shouldLogToConsole, shouldLogToFile);
		}

		public static void DisableLogs(string tagName)
		{
			EnableLogs(tagName, false, false);
		}

		public static void EnableLogs(string tagName, bool shouldLogToConsole = true, bool shouldLogToFile = false)
		{
			// Both flags are always applied, so passing only a tag turns console logging on and
			// also removes the tag from file logging. The whitelists are sets, so adding a tag
			// twice changes nothing.
			if(shouldLogToConsole)
			{
				_consoleWhiteList.Add(tagName);
			}
			else
			{
				_consoleWhiteList.Remove(tagName);
			}

			if(shouldLogToFile)
			{
				_fileWhiteList.Add(tagName);
			}
			else
			{
				_fileWhiteList.Remove(tagName);
			}
		}

		/// <summary>
		/// Enables the console for log.
		/// </summary>
		/// <returns><c>true</c>, if console for log was shoulded, <c>false</c> otherwise.</returns>
		/// <param name="tagName">Tag name.</param>
		private static bool ShouldLogToConsoleEnabledForTag(string tagName)
		{
			if(tagName.StartsWith(UntaggedLogIdentifier, StringComparison.InvariantCulture))
			{
				tagName = UntaggedLogIdentifier;
			}

			// The global switch is checked before the whitelist, so DisableLogs has no effect on
			// the console while ShouldLogAllToConsole is true.
			if(_shouldLogAllToConsole || _consoleWhiteList.Contains(tagName))
			{
				return true;
			}

			return false;
		}

		private static bool ShouldLogToFileEnabledForTag(string tagName)
		{
			if(tagName.StartsWith(UntaggedLogIdentifier, StringComparison.InvariantCulture))
			{
				tagName = UntaggedLogIdentifier;
			}

			if(_shouldLogAllToFile || _fileWhiteList.Contains(tagName))
			{
				return true;
			}

			return false;
		}

		public static void L(string log, [CallerMemberName] string memberName = "", [CallerLineNumber] int sourceLineNumber = 0)
		{
			L(UntaggedLogIdentifier + memberName + ":" + sourceLineNumber, log);
		}

		public static void L(string tag, string log)
		{
			// The file and console checks are independent, so one message can go to both, to
			// either, or to neither.
			if(ShouldLogToFileEnabledForTag(tag))
			{
				AppendLineToLog(tag, log);
			}

			if(ShouldLogToConsoleEnabledForTag(tag))
			{
				// A bit hacky .... but promotes console log readability
				Console.WriteLine("[{0}] {1}", tag, log);
			}
		}

		static string FilePathForTag(string tagName)
		{
			// The file name is the tag plus today's invariant-culture date stamp, so each tag
			// starts a new file every day and GetLogFiles can find it by that suffix.
			var logFileName = String.Format(LogFileFormatString, tagName, DateTime.Today.ToString(LogFileDateFormat, CultureInfo.InvariantCulture));
			var path = Path.Combine(BaseLogPath, logFileName);

			return path;
		}

		/// <summary>
		/// Appends the line to log.
		/// </summary>
		/// <param name="tagName">Tag name.</param>
		/// <param name="logText">Log text.</param>
		private static void AppendLineToLog(string tagName, string logText)
		{
			// A null tag or null text is dropped without output.
			if(tagName == null || logText == null)
			{
				return;
			}


			lock (LogLocker)
			{
				var logTagName = tagName;

				var line = new StringBuilder();
				line.Append("[");
				line.Append(DateTime.Now.ToString());

				// All marker-prefixed tags share the UntaggedLogs file, and the caller info after
				// the marker is kept inside the line. For example, "*Start:42" writes "[<now>
				// (Start:42)] text".
				if(tagName.StartsWith(UntaggedLogIdentifier, StringComparison.InvariantCulture))
				{
					// An unspecified log
					logTagName = untaggedLogs;

					line.Append(" (");
					line.Append(tagName.Substring(UntaggedLogIdentifier.Length));
					line.Append(")");
				}

				line.Append("] ");
				line.Append(logText);

				// Force new lines
				if(!logText.EndsWith("\n", StringComparison.InvariantCulture))
				{
					line.Append("\n");
				}

				try {
					File.AppendAllText (FilePathForTag (logTagName), line.ToString ());
				} catch (IOException e) {
					// The low 16 bits of HResult hold the error code. Only the two disk-full codes
					// fall back to printing the message on the console; any other IOException ends
					// the call with no output.
					var code = e.HResult & 0xFFFF;

					const int ErrorHandleDiskFull = 0x27;
					const int ErrorDiskFull = 0x70;

					if ((code == ErrorHandleDiskFull) || (code == ErrorDiskFull))
					{
						Console.WriteLine ("[{0}] {1}", tagName, logText);
					}
				}
			}
		}
	}
}

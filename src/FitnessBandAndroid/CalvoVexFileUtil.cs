/*
 * Copies app log files (.txt) and database files (.db3) into folders under external storage. It
 * can then zip the current day's logs and hand the zip to an email app. EmailLogFiles reads from
 * the folder that CopyOldLogFilesToAccessibleDir fills, so logs must be copied there first to be
 * found. ZipFile builds the archive and SendEmail opens a chooser with it attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Android.Content;
using Android.OS;
using Android.Net;

using Java.Util.Zip;

using bellalio;

namespace FitnessBandAndroid
{
    public class CalvoVexFileUtil
    {
        private static readonly string[] emails = {"logs.one@support.example", "logs.two@support.example"};

        public CalvoVexFileUtil()
        {

        }

        /// <summary>
        /// Empties and recreates the output folder first, so it only holds the logs copied in this
        /// run. Copies overwrite by name.
        /// </summary>
        public static void CopyOldLogFilesToAccessibleDir()
        {
	        var logDir = Logger.BaseLogPath;
            var outputDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/calvoVex/Logs";

            if (Directory.Exists(outputDir))
            {
                foreach (string fileToDelete in Directory.GetFiles(outputDir))
                {
                    File.Delete(fileToDelete);
                }
                Directory.Delete(outputDir);
            }

            Directory.CreateDirectory(outputDir);
            
            if(Directory.Exists(logDir))
            {
		        var files = Directory.GetFiles(logDir);
		        foreach (string file in files)
		        {
			        string fileName = Path.GetFileName(file);
					if (!fileName.EndsWith(".txt"))
					{
						continue;
					}
			        string dest = Path.Combine(outputDir, fileName);
			        Logger.L("FileIO", string.Format("copying log file: {0} to {1}", file, dest));
			        File.Copy(file, dest, true);
		        }
	        }
        }

        /// <summary>
        /// Does not clear the output folder. Old copies stay there, and .db3 files with the same
        /// name are overwritten.
        /// </summary>
        public static void CopyOldDatabaseToAccessibleDir()
        {
	        var dataDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
	        var outputDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/calvoVex/Database";

            if (!Directory.Exists(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }

	        if (Directory.Exists(dataDir))
	        {
		        var files = Directory.GetFiles(dataDir);
		        foreach (string file in files)
		        {
			        string fileName = Path.GetFileName(file);
					if (!fileName.EndsWith(".db3"))
					{
						continue;
					}
			        string dest = Path.Combine(outputDir, fileName);
			        Logger.L("FileIO", string.Format("copying log file: {0} to {1}", file, dest));
			        File.Copy(file, dest, true);
		        }
	        }
        }

        /// <summary>
        /// Emails all of today's log files in the calvoVex/Logs directory
        /// </summary>
        public static bool EmailLogFiles(Android.App.Activity context, string userName)
        {
	        var logDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/calvoVex/Logs";
            // Gives a two-digit day, the current culture's short month name and a four-digit year.
            // A log is zipped only if its name holds this text and ends in .txt.
            var today = System.DateTime.Today.ToString("ddMMMyyyy");
            
            var zippedFileName = string.Format("LogsZipped_{0}.zip", today);
            
            var filesToZip = new List<string>();
            
            foreach (string file in Directory.GetFiles(logDir))
            {
                var fileName = Path.GetFileName(file);
                if (!fileName.EndsWith(".txt") || !fileName.Contains(today))
                {
                    continue;
                }
                filesToZip.Add(file);
            }

            // The zip is written into the log folder itself. Its .zip extension keeps it out of
            // later .txt filters. If no log matched, the zip still gets created with no entries,
            // and the email is still sent.
            var zipped = ZipFile(filesToZip.ToArray(), logDir, zippedFileName);

            if (zipped)
            {
                SendEmail(context, Path.Combine(logDir, zippedFileName), userName);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns false only when the target folder does not exist. File.Create replaces any zip
        /// of the same name.
        /// </summary>
        public static bool ZipFile(string[] arrFiles, string zipToDirectory, string zipFileName)
        {
            if (Directory.Exists(zipToDirectory))
            {
                FileStream fileStream = File.Create(Path.Combine(zipToDirectory, zipFileName));
                ZipOutputStream zipOutputStream = new ZipOutputStream(fileStream);

                for (int i = 0; i < arrFiles.Length; i++)
                {
                    // Names each entry by the text after the last '/', so the archive is flat and
                    // two files with the same name would clash.
                    ZipEntry ZipEntry = new ZipEntry(arrFiles[i].Substring(arrFiles[i].LastIndexOf("/") + 1));
                    zipOutputStream.PutNextEntry(ZipEntry);

                    var bFileContentOfKML = File.ReadAllBytes(arrFiles[i]);
                    zipOutputStream.Write(bFileContentOfKML);
                    zipOutputStream.CloseEntry();

                }
                zipOutputStream.Close();
                fileStream.Close();
                return true;
            }
            else
            {
                return false;
            }
        }

        private static void SendEmail(Android.App.Activity context, string filePath, string userName)
        {
            Intent emailIntent = new Intent(Intent.ActionSend);
            Java.IO.File zip = new Java.IO.File(filePath);
            var uri = Android.Net.Uri.FromFile(zip);
            zip.SetReadable(true, false);
            emailIntent.PutExtra(Intent.ExtraEmail, emails);
            emailIntent.PutExtra(Intent.ExtraSubject, "Android log files from " + userName);
            emailIntent.PutExtra(Intent.ExtraStream, uri);
            // The message/rfc822 type points the chooser at email apps.
            emailIntent.SetType("message/rfc822");
            context.StartActivity(Intent.CreateChooser(emailIntent, "Send mail..."));
        }
    }
}

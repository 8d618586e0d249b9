// The host program (`dotnet run --project stubs/AndroidHost -- [options]`): starts the app as
// Android would and reads the user's acts from standard input, one command a line, each done by
// the Device. Options: --data DIR (the app's private folder, default ./appdata), --pref key=value
// (a shared preference preset; repeatable), --band FILE (a simulated band in range), --activity
// Full.Class.Name (start that activity instead of the launcher one).
// Commands: screen, tap ID|TEXT|PICTURE (an image view by its drawable's name, as screen shows it
// after @), type ID TEXT (ID#N: the Nth field with that id), enter ID (the enter key in that field;
// ID#N too), row LISTID N (a spinner: item N of its drop-down), pick N TEXT (number picker N turned
// to TEXT; a date or time picker's wheels are number pickers), seek ID N (the seek bar in view ID
// moved to progress N), pull ID|TEXT (a finger drags that view down), swipe LISTID N [right] (row N
// swiped left, or right), back, menu TITLE (home: the action bar's home button), start CLASS,
// push key=value ... (a push message with those extras, as Google's push service delivers it),
// facebook FIRST LAST|cancel (on the Facebook page shown: signs in as that person and allows the
// app, or declines), later MINUTES (the app's alarms due within them go off now), wait MS,
// bluetooth on|off (the phone's Bluetooth), quit.
using System;
using System.Collections.Generic;

namespace AndroidHost
{
	public static class Program
	{
		const string Usage = "usage: AndroidHost [--data DIR] [--pref key=value]... [--band FILE] [--activity Full.Class.Name]\n"
			+ "commands: screen | tap ID[#N]|TEXT|PICTURE | type ID[#N] TEXT | enter ID[#N] | row LISTID N | pick N TEXT | seek ID N | pull ID|TEXT | swipe LISTID N [right] | back | menu TITLE | start CLASS | push key=value ... | facebook FIRST LAST|cancel | later MINUTES | wait MS | bluetooth on|off | quit";

		public static int Main (string[] args)
		{
			string data = null, band = null, activity = null;
			var prefs = new List<KeyValuePair<string, string>> ();
			for (int i = 0; i < args.Length; i++) {
				string Value () { if (i + 1 >= args.Length) throw new ArgumentException (args [i] + " needs a value"); return args [++i]; }
				try {
					switch (args [i]) {
					case "--data": data = Value (); break;
					case "--band": band = Value (); break;
					case "--activity": activity = Value (); break;
					case "--pref":
						var pref = Value ();
						int eq = pref.IndexOf ('=');
						if (eq <= 0)
							throw new ArgumentException ("--pref takes key=value");
						prefs.Add (new KeyValuePair<string, string> (pref.Substring (0, eq), pref.Substring (eq + 1)));
						break;
					case "-h":
					case "--help":
						Console.WriteLine (Usage);
						return 0;
					default:
						throw new ArgumentException ("unknown option " + args [i]);
					}
				} catch (ArgumentException e) {
					Console.Error.WriteLine (e.Message);
					Console.Error.WriteLine (Usage);
					return 2;
				}
			}

			// This thread is the app's UI thread: posted work runs while no command is typed, as a phone's does.
			Android.OS.Looper.PrepareMainLooper ();
			Device device;
			try {
				device = new Device (data, prefs, band);
				device.Launch (activity);
			} catch (Exception e) {
				Console.Error.WriteLine ("the app did not start: " + e);
				return 1;
			}

			var lines = new System.Collections.Concurrent.BlockingCollection<string> ();
			new System.Threading.Thread (() => {
				for (string read; (read = Console.ReadLine ()) != null;)
					lines.Add (read);
				lines.CompleteAdding ();
			}) { IsBackground = true }.Start ();
			while (!lines.IsCompleted) {
				if (!lines.TryTake (out string line)) {
					Android.OS.Looper.RunPending (50);
					continue;
				}
				line = line.Trim ();
				if (line.Length == 0 || line.StartsWith ("#"))
					continue;
				int space = line.IndexOf (' ');
				var command = space < 0 ? line : line.Substring (0, space);
				var rest = space < 0 ? "" : line.Substring (space + 1).Trim ();
				if (command == "quit")
					break;
				try {
					Run (device, command, rest);
				} catch (Exception e) {
					Console.WriteLine ("error: " + Describe (e));
				}
				Console.Out.Flush ();
			}
			Environment.Exit (0);
			return 0;
		}

		static void Run (Device device, string command, string rest)
		{
			switch (command) {
			case "screen":
				Console.Write (device.Screen ());
				break;
			case "tap":
				device.Tap (Required (rest, "tap ID|TEXT"));
				break;
			case "type": {
					int space = Required (rest, "type ID TEXT").IndexOf (' ');
					device.Type (space < 0 ? rest : rest.Substring (0, space), space < 0 ? "" : rest.Substring (space + 1));
					break;
				}
			case "enter":
				device.Enter (Required (rest, "enter ID"));
				break;
			case "row": {
					var parts = Required (rest, "row LISTID N").Split (' ', StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length != 2 || !int.TryParse (parts [1], out var n))
						throw new ArgumentException ("row LISTID N");
					device.Row (parts [0], n);
					break;
				}
			case "pick": {
					var parts = Required (rest, "pick N TEXT").Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length != 2 || !int.TryParse (parts [0], out var n))
						throw new ArgumentException ("pick N TEXT");
					device.Pick (n, parts [1]);
					break;
				}
			case "seek": {
					var parts = Required (rest, "seek ID N").Split (' ', StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length != 2 || !int.TryParse (parts [1], out var progress))
						throw new ArgumentException ("seek ID N");
					device.Seek (parts [0], progress);
					break;
				}
			case "pull":
				device.Pull (Required (rest, "pull ID|TEXT"));
				break;
			case "swipe": {
					var parts = Required (rest, "swipe LISTID N [right]").Split (' ', StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length < 2 || parts.Length > 3 || !int.TryParse (parts [1], out var n) || (parts.Length == 3 && parts [2] != "right"))
						throw new ArgumentException ("swipe LISTID N [right]");
					device.Swipe (parts [0], n, parts.Length == 3);
					break;
				}
			case "back":
				device.Back ();
				break;
			case "menu":
				device.Menu (Required (rest, "menu TITLE"));
				break;
			case "start":
				device.Start (Required (rest, "start CLASS"));
				break;
			case "push": {
					// key=value pairs; a word without '=' goes on with the value before it (values may hold spaces)
					var extras = new List<KeyValuePair<string, string>> ();
					foreach (var word in Required (rest, "push key=value ...").Split (' ', StringSplitOptions.RemoveEmptyEntries)) {
						int eq = word.IndexOf ('=');
						if (eq > 0)
							extras.Add (new KeyValuePair<string, string> (word.Substring (0, eq), word.Substring (eq + 1)));
						else if (extras.Count > 0)
							extras [extras.Count - 1] = new KeyValuePair<string, string> (extras [extras.Count - 1].Key, extras [extras.Count - 1].Value + " " + word);
						else
							throw new ArgumentException ("push key=value ...");
					}
					device.Push (extras);
					break;
				}
			case "facebook": {
					var parts = Required (rest, "facebook FIRST LAST|cancel").Split (' ', StringSplitOptions.RemoveEmptyEntries);
					if (parts.Length == 1 && parts [0] == "cancel")
						device.Facebook (null, null);
					else if (parts.Length == 2)
						device.Facebook (parts [0], parts [1]);
					else
						throw new ArgumentException ("facebook FIRST LAST|cancel");
					break;
				}
			case "later":
				if (!int.TryParse (rest, out var minutes))
					throw new ArgumentException ("later MINUTES");
				device.Later (minutes);
				break;
			case "wait":
				if (!int.TryParse (rest, out var millis))
					throw new ArgumentException ("wait MS");
				device.Wait (millis);
				break;
			case "bluetooth":
				if (rest != "on" && rest != "off")
					throw new ArgumentException ("bluetooth on|off");
				device.Bluetooth (rest == "on");
				break;
			default:
				throw new ArgumentException ("unknown command " + command + "\n" + Usage);
			}
		}

		static string Required (string rest, string form)
		{
			if (rest.Length == 0)
				throw new ArgumentException (form);
			return rest;
		}

		static string Describe (Exception e)
		{
			return e is ArgumentException || e is InvalidOperationException ? e.Message : e.ToString ();
		}
	}
}

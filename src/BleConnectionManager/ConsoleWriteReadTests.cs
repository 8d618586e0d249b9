/*
 * Runs a write-then-read check against a console: it asks the console for its info, learns which
 * of speed, grade and resistance it supports, reads their limits, then builds one test group per
 * supported field. For each group it writes a stepped value, reads the field back and compares the
 * two as strings, repeating TestInterations times before resetting to the default and moving on to
 * the next group. Every response arrives through OnInfoReceived and goes to whichever handler
 * _handleInfo holds at that moment, so the order of writes, reads and handler swaps carries the
 * test's state. At the end, a summary with the write count and the failure log goes to the
 * listener.
 */
using System;
using System.Collections.Generic;
using FitProTest.Treadmill;
using System.Linq;

namespace BleConnectionManager{
	public class ConsoleWriteReadTests:BleTests,IConsoleCallback{
		private IConsole _console;
		private ConsoleInfo _consoleInfo;
		private BleConnectionWearable _connection;
		private MachineLimits _machineLimits;
		/// <summary>
		/// One inner list per supported field; _testGroup indexes the list under test, and all
		/// commands of an inner list are written together in one SetValues call.
		/// </summary>
		private List<List<ITestCommand>> _commandLists;
		/// <summary>
		/// Handler for the next incoming field dictionary: HandleLimitsInfo first, then
		/// HandleTestInfo, then null when done, after which OnInfoReceived drops replies.
		/// </summary>
		private Action<Dictionary<ConsoleField,object>> _handleInfo;
		private List<string> _fails;
		private int _testGroup=0;
		private int _testIndex = 0;
		private const int TestInterations=20;
		/// <summary>
		/// Together with _isFromResetVal this is the HandleTestInfo state: _isFromResetVal marks
		/// that the next reply answers a reset to defaults and is ignored, and this flag marks that
		/// the next reply answers a read rather than a write.
		/// </summary>
		private bool _isInfoFromRead=false;
		private bool _isFromResetVal=false;
		/// <summary>
		/// Starts at 1 because the first write, sent by PerformTests, is never counted;
		/// HandleTestInfo increments before each later write.
		/// </summary>
		private int _totalWrites=1;
		public ConsoleWriteReadTests (BleConnectionWearable connection,BleTests.IBleTestListener listener)
		{
			_connection = connection;
			_connection.ShowEquipmentInfo = false;
			BleTests.testListener = listener;
			_fails = new List<String> ();
		}
		public void DoTest(){
			BleTests.testListener.HandleResponse ("**Getting Console Info...**");
			// The console arrives asynchronously; registering this object before GetConsoleInfo
			// lets OnConsoleInfoReceived continue the chain into GetMachineLimits.
			_connection.GetConsole (console => {
				_console = console;
				_console.AddConsoleCallback (this);
				console.GetConsoleInfo ();
			});

		}
		private void GetMachineLimits(){
			// Minimums for speed and resistance are fixed here; only the maxima and the grade
			// minimum are read from the console.
			_machineLimits = new MachineLimits (){ 
				Kph = _consoleInfo.SupportedConsoleFields.Contains (ConsoleField.Kph),
				Incline = _consoleInfo.SupportedConsoleFields.Contains (ConsoleField.Grade),
				Resistance = _consoleInfo.SupportedConsoleFields.Contains (ConsoleField.Resistance),
				MinKph = 1,
				MinResistance=0
			};
			var cmds = new List<ConsoleFieldCommand> ();
			if(_machineLimits.Kph)
				cmds.Add (ConsoleMessages.MaxKph);
			if(_machineLimits.Incline){
				cmds.Add(ConsoleMessages.MaxGrade);
				cmds.Add(ConsoleMessages.MinGrade);
			}
			if(_machineLimits.Resistance){
				cmds.Add(ConsoleMessages.MaxResistance);
			}
			// Set before sending so that the reply to GetValues reaches HandleLimitsInfo.
			_handleInfo = HandleLimitsInfo;
			
			_console.GetValues (cmds.ToArray ());
		}


		/// <summary>
		/// Copies any returned limits into _machineLimits; if the reply holds none of the four
		/// limit fields, no tests are set up. Values are cast directly, so each must arrive boxed
		/// as double.
		/// </summary>
		private void HandleLimitsInfo(Dictionary<ConsoleField,object> info){
			bool hasStuff = false;
			foreach (var v in info) {
				switch(v.Key){
				case ConsoleField.MaxKph:
					hasStuff=true;
					_machineLimits.MaxKph=(double)v.Value;
					break;
				case ConsoleField.MaxGrade:
					hasStuff=true;
					_machineLimits.MaxIncline =(double)v.Value;
					break;
				case ConsoleField.MinGrade:
					hasStuff=true;
					_machineLimits.MinIncline =(double)v.Value;
					break;
				case ConsoleField.MaxResistance:
					hasStuff=true;
					_machineLimits.MaxResistance =(double)v.Value;
					break;
				}
			}
			if (hasStuff)
				SetupCommands ();
		}
		
		/// <summary>
		/// Each group holds one TestDoubleCommand starting at 1 for speed and 0 for grade and
		/// resistance; these starting values are also what GetInitialValueCommands writes as the
		/// reset.
		/// </summary>
		private void SetupCommands(){
			_commandLists = new List<List<ITestCommand>> ();
			if (_machineLimits.Kph) {
				_commandLists.Add (new List<ITestCommand> () { new TestDoubleCommand(ConsoleMessages.Kph,1,_machineLimits.MinKph,_machineLimits.MaxKph) });
			}
			if (_machineLimits.Incline) {
				_commandLists.Add (new List<ITestCommand> () { new TestDoubleCommand(ConsoleMessages.Grade,0,_machineLimits.MinIncline,_machineLimits.MaxIncline) });
			}
			if (_machineLimits.Resistance) {
				_commandLists.Add (new List<ITestCommand> () { new TestDoubleCommand(ConsoleMessages.Resistance,0,_machineLimits.MinResistance,_machineLimits.MaxResistance) });
			}
			PerformTests ();
		}

		private void PerformTests(){
			_handleInfo = HandleTestInfo;
			_isInfoFromRead = false;
			_isFromResetVal = true;
			// Writes the first group's defaults, then its first stepped value; the reply to the
			// reset is skipped and the reply to the write triggers the read.
			_connection.SetValues (GetInitialValueCommands ());
			_connection.SetValues( GetNextTestCommands ());
		}
		
		/// <summary>
		/// Each iteration takes three replies in turn: the reply to the write starts a read of the
		/// tested fields, and the reply to that read is compared with the values last produced by
		/// GetNextValue. For example, speed written as 3 and read as 3 match because both print as
		/// "3", while a read of 2.9 is logged as a failure.
		/// </summary>
		private void HandleTestInfo(Dictionary<ConsoleField,object> info){
			if(_isFromResetVal){
				
				_isFromResetVal=false;
				return;
			}
			if(!_isInfoFromRead){
				_isInfoFromRead = true;
				_connection.GetValues(GetReadCommands());
				return;
			}
			
			string str = "**WRITE/READ TESTS**";
			var expectedValues = GetExpectedTestValues ();
			foreach (var v in info) {
				foreach(var e in expectedValues){
					if(v.Key==e.Item1){
						str+="\n\n* "+v.Key.ToString()+" Value Written: "+e.Item2;
						str+="\n* "+v.Key.ToString()+" Value Read: "+v.Value;
						if(!v.Value.ToString().Equals(e.Item2.ToString()))
							_fails.Add(v.Key.ToString()+" - Written: "+e.Item2+" Read: "+v.Value);
					}
				}
			}
			
			BleTests.testListener.HandleResponse (str);
			
			// After 20 iterations, the group's fields are reset to defaults and the next group
			// begins, with the reset reply skipped. After the last group, the handler is cleared
			// before the summary so that later replies are ignored.
			_testIndex++;
			if (_testIndex >= TestInterations) {
				_isFromResetVal = true;
				_isInfoFromRead = false;
				_testIndex = 0;
				_connection.SetValues (GetInitialValueCommands ());
				_testGroup ++;
				if(_testGroup>=_commandLists.Count){
					_handleInfo =null;
					FinishTests();
					return;
				}
			}
			_isInfoFromRead = false;
			_totalWrites ++;
			_connection.SetValues( GetNextTestCommands ());
			
			
		}

		/// <summary>
		/// Advances every command in the current group, so two calls without a read in between
		/// would skip a value.
		/// </summary>
		private Tuple<ConsoleFieldCommand,object>[] GetNextTestCommands(){
			var cmds = new List<Tuple<ConsoleFieldCommand,object>> ();
			foreach (var cmd in _commandLists[_testGroup]) {
				object val = cmd.GetNextValue();
				cmds.Add(new Tuple<ConsoleFieldCommand,object>(cmd.Cmd,val));
			}
			return cmds.ToArray ();
		}

		/// <summary>
		/// Reads the current values without advancing them, pairing each with its field id for the
		/// comparison and for the read request.
		/// </summary>
		private List<Tuple<ConsoleField,object>> GetExpectedTestValues(){
			var cmds = new List<Tuple<ConsoleField,object>> ();
			foreach (var cmd in _commandLists[_testGroup]) {
				object val = cmd.GetValue();
				cmds.Add(new Tuple<ConsoleField,object>(cmd.Cmd.Id,val));
			}
			return cmds;
		}
		
		/// <summary>
		/// Turns each field id of the current group back into a command with an explicit cast for
		/// GetValues.
		/// </summary>
		private ConsoleFieldCommand[] GetReadCommands(){
			var cmds = GetExpectedTestValues();
			ConsoleFieldCommand[] newCmds = new ConsoleFieldCommand[cmds.Count];
			for (int i=0; i<cmds.Count; i++) {
				newCmds[i]=(ConsoleFieldCommand)cmds[i].Item1;
			}
			return newCmds;
		}
		private Tuple<ConsoleFieldCommand,object>[] GetInitialValueCommands(){
			var cmds = new List<Tuple<ConsoleFieldCommand,object>> ();
			foreach (var cmd in _commandLists[_testGroup]) {
				cmds.Add(new Tuple<ConsoleFieldCommand,object>(cmd.Cmd,cmd.GetDefaultValue()));
			}
			return cmds.ToArray ();
		}

		/// <summary>
		/// The reported write count covers stepped writes only, not the resets to defaults.
		/// </summary>
		private void FinishTests(){
			string str = "### WRITE/READ TEST RESULTS";
			str += "\n\nNumber of writes: "+_totalWrites;
			str += "\n\nNumber of failures: "+_fails.Count;
			str += "\n\nFailure Logs:\n";
			foreach (var fail in _fails) {
				str+="\n* "+fail;
			}
			
			BleTests.testListener.HandleResponse (str);
		}



		public void OnBasicInfoReceived(EquipmentBasicInfo info){
			
		}

		public void OnInfoReceived(Dictionary<ConsoleField,object> info){
			if (_handleInfo == null)
				return;
			_handleInfo.Invoke (info);
		}
		/// <summary>
		/// Entry point of the test chain once the console has described itself.
		/// </summary>
		public void OnConsoleInfoReceived(ConsoleInfo info){
			_consoleInfo = info;
			GetMachineLimits ();
		}
		
		public override void OnEquipmentInfoReceived(EquipmentInfo info){
			
		}
		
		
	}
	/// <summary>
	/// Steps a double between bounds for repeated writes; GetValue returns the last produced value
	/// so it can be checked after a read.
	/// </summary>
	public class TestDoubleCommand : ITestCommand{
		public TestDoubleCommand(ConsoleFieldCommand cmd,double initialValue,double minValue,double maxValue,Func<double,double,double,double> nextValFunc=null){
			Cmd = cmd;
			_initialValue = initialValue;
			_minValue = minValue;
			_maxValue = maxValue;
			_currentValue = initialValue;
			_nextValFunc = nextValFunc;
		}
		public ConsoleFieldCommand Cmd{get;set;}
		private double _initialValue;
		private double _minValue;
		private double _maxValue;
		private double _currentValue;
		private Func<double,double,double,double> _nextValFunc;
		public object GetDefaultValue(){
			return _initialValue;
		}
		public object GetValue(){
			return _currentValue;
		}
		public object GetNextValue(){
			if (_nextValFunc != null) {
				_currentValue = _nextValFunc (_currentValue, _minValue, _maxValue);
			} else {
				_currentValue= DefaultNextValue(_currentValue,_minValue,_maxValue);
			}
			return _currentValue;
		}
		/// <summary>
		/// Adds one, wraps at max with a remainder and lifts anything below min up to min. With min
		/// 1 and max 12, the value 11 becomes 12 % 12 = 0 and is lifted to 1; with min 0 and max
		/// 15, the value 14 becomes 15 % 15 = 0, so max itself is never produced.
		/// </summary>
		private double DefaultNextValue(double current,double min, double max){
			current++;
			current %= max;
			current = current < min ? min : current;
			return current;
		}
	}
	/// <summary>
	/// The three flags say which fields the console supports; the numbers bound the values
	/// TestDoubleCommand steps through.
	/// </summary>
	public class MachineLimits{
		public MachineLimits(){
			
		}
		public bool Kph{get;set;}
		public bool Incline{get;set;}
		public bool Resistance{get;set;}
		public double MinKph{get;set;}
		public double MaxKph{get;set;}
		public double MinIncline{get;set;}
		public double MaxIncline{get;set;}
		public double MinResistance{get;set;}
		public double MaxResistance{get;set;}
	}
}

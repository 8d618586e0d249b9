/*
 * Talks to one console through IFitProComm, turning field reads and writes into protocol messages
 * and passing the decoded replies to registered callbacks. Before any read or write is accepted,
 * it runs an initialization chain started by GetConsoleInfo: machine info, supported fields,
 * version info, unlock, sub-devices, supported commands and, when command 146 and grade are
 * supported, speed/grade limits. Each step sends one message through HandleMessage and starts the
 * next step from its success callback, resending on failure. Only when the chain ends are
 * HasBeenInitialized set and OnConsoleInfoReceived raised; until then GetBasicInfo and the Get/Set
 * methods return false.
 */
using System;
using System.Collections.Generic;
using FitProTest.Treadmill;
using System.Linq;
using System.IO;
using System.Text;
namespace BleConnectionManager
{
	public class RealConsole :  IConsole
	{
		public RealConsole (IFitProComm comm)
		{
			fitProComm = comm;
			_consoleInfo = new ConsoleInfo();
			// _created tags this instance's log lines in HandleMessage; the counter is static and
			// shared by all instances.
			_created = _creationCounter++;
		}

		/// <summary>
		/// Duplicate registrations are ignored, so each callback gets each notification once.
		/// </summary>
		public void AddConsoleCallback(IConsoleCallback callback){
			if (!consoleCallbacks.Contains(callback))
				consoleCallbacks.Add(callback);
		}

		public HashSet<ConsoleField> SupportedConsoleFields{
			get{ return _consoleInfo.SupportedConsoleFields;}
		}
		public ConsoleInfo ConsoleInfo{
			get{ return _consoleInfo; }
		}
		public bool GetBasicInfo(){
			if (!_consoleInfo.HasBeenInitialized)
				return false;
			// The clone keeps the command list used to encode the request the same as the one used
			// to decode its reply, even if SetBasicInfoCmds replaces the field in between.
			var myBasicInfoCmds = (ConsoleFieldCommand[])basicInfoConsoleFieldCommands.Clone ();
							
			var bytes = ConsoleMessages.GetBytesForBle(ConsoleEquipment.Current,myBasicInfoCmds);

			// Maps decoded fields onto a TreadmillBasicInfo. Cooldown time, distance and calories
			// fill the same members as running time, distance and calories, so whichever comes
			// later in the dictionary is kept. Units and gender are decoded but not stored, and
			// pulse is cast directly, so it must arrive boxed as ConsolePulse.
			HandleMessage (bytes, (str => {
				TreadmillBasicInfo info=new TreadmillBasicInfo();
				var data = ConsoleMessages.DecodeBytesFromBle(myBasicInfoCmds, ((MemoryStream)str.BaseStream).ToArray());
				foreach(var entry in data){
					switch(entry.Key){
					case ConsoleField.Kph:
						info.kph =Convert.ToDouble(entry.Value);
						break;
					case ConsoleField.Grade:
						info.grade =Convert.ToDouble(entry.Value);
						break;
						
					case ConsoleField.AvgGrade:
						info.avgGrade =Convert.ToDouble(entry.Value);
						break;
						
					case ConsoleField.Distance:
						info.distanceMeters =Convert.ToDouble(entry.Value);
						break;
					case ConsoleField.RunningTime:
						info.runningTimeSeconds =Convert.ToDouble(entry.Value);
						break;
						
					case ConsoleField.SystemMode:
						info.mode =Convert.ToInt16(entry.Value);
						break;
						
					case ConsoleField.Calories:
						info.calories =Convert.ToDouble(entry.Value);
						break;
						
					case ConsoleField.SystemUnits:
						break;
						
					case ConsoleField.Gender:
						break;
						
					case ConsoleField.Pulse:
						info.pulse =(ConsolePulse)entry.Value;
						break;
						
					case ConsoleField.VerticalMetersNet:
						info.verticalMetersNet =Convert.ToDouble(entry.Value);
						break;
						
					case ConsoleField.VerticalMetersGain:
						info.verticalMetersGain =Convert.ToDouble(entry.Value);
						break;
						
					case ConsoleField.CooldownTime:
						info.runningTimeSeconds =Convert.ToDouble(entry.Value);
						break;
						
					case ConsoleField.CooldownDistance:
						info.distanceMeters =Convert.ToDouble(entry.Value);
						break;
						
					case ConsoleField.CooldownCalories:
						info.calories =Convert.ToDouble(entry.Value);
						break;
						
					}

				}
				// Iterates over a copy so that the callback list can change during the loop; each
				// callback gets the typed info first and then the raw dictionary.
				foreach(var cb in consoleCallbacks.ToArray()){
					cb.OnBasicInfoReceived(info);
					cb.OnInfoReceived(data);
				}
			}), null);
			return true;
		}
		/// <summary>
		/// When initialized, answers at once from the cache. Otherwise it starts the chain once; a
		/// repeat call during the chain returns true without sending anything, and registered
		/// callbacks learn of completion through OnConsoleInfoReceived.
		/// </summary>
		public bool GetConsoleInfo(){
			if (_consoleInfo.HasBeenInitialized) {
				consoleCallbacks.ToList ().ForEach (x => x.OnConsoleInfoReceived (_consoleInfo));
			} else {
				if (_isGettingMachineInfo)
					return true;
				_isGettingMachineInfo = true;
				GetMachineInfo ();
			}
			return true;
		}

		private void GetMachineInfo(){
			 
					
			// Reads a fixed layout in order: several fields are read only to move the reader on to
			// the MCU and name strings, each of which is a one-byte length followed by that many
			// single-byte characters. On failure the same request is sent again.
			HandleMessage (ConsoleMessages.GetMachineInfoBytesForBle (), (reader => {
				
				var HardwareCommVersion = reader.ReadUInt16();
				var MinProtocolVersion= reader.ReadByte();
				_consoleInfo.ModelNumber= (int)reader.ReadUInt32 ();
				_consoleInfo.PartNumber= (int)reader.ReadUInt32 ();
				int version = (reader.ReadUInt16 ()) / 1000;
				var BetaBuildNumber= reader.ReadByte();
				var MfgID= reader.ReadUInt16();
				var SerialNumber = reader.ReadUInt32();
				var UsbVendorID = reader.ReadUInt16();
				bool hasClubUnit = reader.ReadByte () == 0 ? false : true;
				_consoleInfo.IsClubUnit= reader.ReadByte () == 0 ? false : true;
				var DevPublicIDHi_0= reader.ReadByte ();
				var DevPublicIDHi_1= reader.ReadByte ();
				var mcuLength= reader.ReadByte ();
				StringBuilder mcu = new StringBuilder ();
				for(int i=0;i<mcuLength;i++)
					 mcu.Append((char)reader.ReadByte());
				var nameLength= reader.ReadByte ();
				StringBuilder name = new StringBuilder ();
				for(int i=0;i<nameLength;i++)
					name.Append((char)reader.ReadByte());
				_consoleInfo.Name = name.ToString ();
				_consoleInfo.McuName = mcu.ToString ();
				
				
				GetSupportedConsoleFieldCommands ();

			}), (() => {
				GetMachineInfo (); 
			}));
		}
		private void GetSupportedConsoleFieldCommands(){
			
			HandleMessage (ConsoleMessages.GetSupportedConsoleFieldCommandsBytesForBle (), (reader => {
				_consoleInfo.SoftwareVersion= reader.ReadByte ();
				_consoleInfo.HardwareVersion = reader.ReadByte ();
				_consoleInfo.SerialNumber = reader.ReadUInt32 ();
				_consoleInfo.ManufactureId = reader.ReadUInt16 ();
				
				byte venumsaurByteCount = reader.ReadByte ();

				Type venumsaurType = typeof (ConsoleField);     
				for (int i = 0; i < venumsaurByteCount; i++){
					byte venumsaurB = reader.ReadByte ();
					for (int j = 0; j < 8; j++)	{
						// Bit j of byte i marks field number i*8+j as supported; for example, a
						// second byte of 0x05 sets bits 0 and 2, giving fields 8 and 10. Numbers
						// not defined in ConsoleField are dropped.
						if ((venumsaurB & (1 << j)) != 0){
							try{
								ConsoleField venumsaur = (ConsoleField)(i * 8 + j);
								if (Enum.IsDefined(venumsaurType, venumsaur)) {
									_consoleInfo.SupportedConsoleFields.Add (venumsaur);   
								}
							}
							catch{
							
							}
						}
					}
				}
				// The basic-info list is narrowed to supported fields only now that the supported
				// set is known, because GetBasicInfo and the setters send it with every request.
				basicInfoConsoleFieldCommands = FilterCommands (ConsoleMessages.TreadmillBasicInfo);
				GetVersionInfo ();
			}), (() => {
				GetSupportedConsoleFieldCommands ();
			}));
		}

		private void GetVersionInfo(){
			HandleMessage (ConsoleMessages.GetVersionInfoBytesForBle (), (reader => {
				_consoleInfo.MasterLibraryVersion= reader.ReadByte ();
				_consoleInfo.MasterLibraryBuild= reader.ReadUInt16 ();
				
				UnlockMachine ();
			}), (() => {
					GetVersionInfo ();
			}));
		}

		private void UnlockMachine(){
			// Builds the verification message from the serial, part and model numbers and the
			// library version gathered in earlier steps; on failure the chain restarts from
			// machine info rather than retrying the unlock alone.
			HandleMessage (ConsoleMessages.GetVerificationBytesForBle(_consoleInfo.SerialNumber, _consoleInfo.PartNumber, _consoleInfo.ModelNumber, _consoleInfo.MasterLibraryVersion), (reader =>{
				Console.WriteLine("Results: We're unlocked!!");
				GetSubDevices ();

			}), (() =>{
				GetMachineInfo ();
			}));

		}

		private void GetSubDevices(){
			// The reply is a count byte followed by that many one-byte sub-device ids, which are
			// appended to the existing list.
			HandleMessage (ConsoleMessages.GetSubDevicesBytesForBle (), (reader => {
				byte count= reader.ReadByte ();
				for (int i = 0; i < count; i++) {
					_consoleInfo.SubDevices.Add ((int)reader.ReadByte ());
				}
				Console.WriteLine ("Got Subdevices: {0}", string.Join (", ", _consoleInfo.SubDevices));
				GetSupportedCommands ();
			}), (() => {
				GetSubDevices ();
			}));
		}

		private void GetSupportedCommands(){
			HandleMessage (ConsoleMessages.GetSupportedCommandsBytesForBle (), (reader => {
				// The reader has already used the four header bytes, so starting i at 4 reads from
				// the current position up to, but not including, the final byte; a 10-byte reply
				// gives bytes 4 to 8, five command ids.
				for (Int32 i = 4; i < reader.BaseStream.Length-1; i++) {
					_consoleInfo.SupportedCommands.Add (reader.ReadByte ());
				}
				// Limits are fetched only when the console lists command 146 and supports grade;
				// otherwise initialization completes here.
				if (_consoleInfo.SupportedCommands.Contains (146) && _consoleInfo.SupportedConsoleFields.Contains (ConsoleField.Grade)) {
					GetMachineLimits ();
				}
				else {
					_consoleInfo.HasBeenInitialized = true;
					_isGettingMachineInfo = false;
					consoleCallbacks.ToList ().ForEach (x => x.OnConsoleInfoReceived (_consoleInfo));
								
				}
								
			}), (() => {
				GetSupportedCommands ();
			}));
		}

		private void GetMachineLimits(){

			HandleMessage (ConsoleMessages.GetMachineLimitsBytesForBle (), (reader => {
								
				// Each entry is a signed grade byte followed by an unsigned speed byte in tenths:
				// bytes 0xFB, 0x78 give grade -5 and 12.0 kph, stored as (kph, grade).
				var limits = new List<Tuple<double, double>> ();
				byte count = reader.ReadByte ();

				for (int i = 0; i < count; i++) {
					double grade = reader.ReadSByte ();
					double kph = reader.ReadByte () / 10.0;
					limits.Add (new Tuple<double, double> (kph, grade));
				}
				_consoleInfo.SpeedGradeLimits = limits;
				_consoleInfo.HasBeenInitialized = true;
				_isGettingMachineInfo = false;
				consoleCallbacks.ToList ().ForEach (x => x.OnConsoleInfoReceived (_consoleInfo));

			}), (() => {
				GetMachineLimits ();
			}));
								
		}


		/// <summary>
		/// Sends one message and checks the reply header, where the id expected back is byte 2 of
		/// the request. The reply's first byte becomes the current equipment and device id for
		/// later encoding. Success runs only when the fourth byte is 0x02 and the third matches
		/// that id, with the reader placed just after the four header bytes; otherwise failure runs
		/// if one was given.
		/// </summary>
		private void HandleMessage(byte[] cmdBytes, Action<BinaryReader> success, Action failure=null){
			var expectedCmdId = cmdBytes [2];
							
			var s = new MemoryStream (cmdBytes);
			fitProComm.sendAndReceiveMsg (s, (str => {
				
				var r = str.ToArray ();
				Console.WriteLine("Input ({0}): {1}",_created, BitConverter.ToString(cmdBytes));
				Console.WriteLine("Output ({0}): {1}", _created,BitConverter.ToString(r));
				MemoryStream mstr= new MemoryStream(r);
				
				ConsoleEquipment.Current = (byte) mstr.ReadByte();
				ConsoleInfo.DeviceId =ConsoleEquipment.Current;
				
				var msgType =mstr.ReadByte ();
				var machineType= mstr.ReadByte ();
				var cmdType = mstr.ReadByte ();
				if (cmdType == 0x02 && expectedCmdId == machineType) {
					success.Invoke (new BinaryReader (mstr));
				} else {
					if (failure != null)
						failure.Invoke ();
				}
			}));
		}

		/// <summary>
		/// Builds an int from length bytes, least significant first: bytes 0x01, 0x02 from
		/// startIndex give 1 + (2 &lt;&lt; 8) = 513.
		/// </summary>
		private int GetInt(byte[] arr,int startIndex, int length){
			int value = 0;
			for(int i=0;i<length;i++){
			int curBytePos = startIndex + i;
			int posValue = arr [curBytePos] << (8 * i);
			value += posValue;
			}
			return value;
		}
		/// <summary>
		/// Walks the limit table in order and uses the first entry whose grade is above the last
		/// grade read by GetValues, where a speed of zero or less means no cap. With entries (12.0,
		/// 5) and (8.0, 15) and a last grade of 3, a request for 14 becomes 12; if no entry's grade
		/// is above the last grade, kph is returned unchanged.
		/// </summary>
		private double ClampKph(double kph){
			if (_consoleInfo.SpeedGradeLimits != null && _consoleInfo.SpeedGradeLimits.Count != 0) {
				foreach (var v in _consoleInfo.SpeedGradeLimits) {
					if (lastIncline < v.Item2) {
						if (v.Item1 <= 0) {
							return kph;
						}
						return Math.Min (v.Item1, kph);
					}
				}
			}
			return kph;
		}

		public bool SetKph(double kph){
			if (!_consoleInfo.HasBeenInitialized)
				return false;
			return this.SetValue(ConsoleMessages.Kph,ClampKph(kph));
		}
		public bool SetGrade(double grade){
			if (!_consoleInfo.HasBeenInitialized)
				return false;
			return this.SetValue(ConsoleMessages.Grade,grade);
		}
		
		public bool SetResistance(int resistance){
			if (!_consoleInfo.HasBeenInitialized)
				return false;
			return this.SetValue(ConsoleMessages.Resistance,resistance);
		}

		/// <summary>
		/// Unsupported fields are filtered out first; if none remain, it calls sendAndReceiveMsg
		/// with nulls and returns true without decoding anything. A grade in the reply is kept in
		/// lastIncline for ClampKph, cast directly, so it must arrive boxed as double.
		/// </summary>
		public bool GetValues(params ConsoleFieldCommand[] commands){
			if (!_consoleInfo.HasBeenInitialized)
				return false;
			commands = FilterCommands (commands);
			if (commands == null || commands.Length == 0) {
				fitProComm.sendAndReceiveMsg (null, null);
				return true;
			}
			
			var bytes = ConsoleMessages.GetBytesForBle(ConsoleEquipment.Current,commands);
			
			
			HandleMessage(bytes, (str=>{
				var data=ConsoleMessages.DecodeBytesFromBle (commands,((MemoryStream)str.BaseStream).ToArray());
				if(data.ContainsKey(ConsoleField.Grade))
					lastIncline = (double)data[ConsoleField.Grade];
				foreach (var cb in consoleCallbacks.ToArray()) {
					if (cb != null)
						cb.OnInfoReceived (data);
				}
			}),null);
			return true;
		}

		/// <summary>
		/// Sends the field write together with the current basic-info reads; the reply is decoded
		/// against the cloned basic-info list, so callbacks receive those values.
		/// </summary>
		public bool SetValue(ConsoleFieldCommand cmd,object val){
			if (!_consoleInfo.HasBeenInitialized)
				return false;
			if (ShouldSkip (cmd)) {
				fitProComm.sendAndReceiveMsg (null, null);
				return true;
			}
			var myBasicInfoCmds = (ConsoleFieldCommand[])basicInfoConsoleFieldCommands.Clone ();
			
			
			var bytes = ConsoleMessages.GetBytesForBle(ConsoleEquipment.Current,myBasicInfoCmds,cmd,val);

			HandleMessage (bytes, (str => {
				var data = ConsoleMessages.DecodeBytesFromBle (myBasicInfoCmds, ((MemoryStream)str.BaseStream).ToArray ());

				consoleCallbacks.ToList ().ForEach (x => x.OnInfoReceived (data));
				
			}),null);
			return true;
		}
		/// <summary>
		/// Works like SetValue for several fields, but this overload of GetBytesForBle is not
		/// passed ConsoleEquipment.Current.
		/// </summary>
		public bool SetValues(params Tuple<ConsoleFieldCommand,object>[] tuples){
			if (!_consoleInfo.HasBeenInitialized)
				return false;
			tuples = FilterCommands (tuples);
			if (tuples.Length == 0) {
				fitProComm.sendAndReceiveMsg (null, null);
				return true;
			}
			var myBasicInfoCmds = (ConsoleFieldCommand[])basicInfoConsoleFieldCommands.Clone ();		
			
			var bytes = ConsoleMessages.GetBytesForBle(myBasicInfoCmds,tuples);
			
			HandleMessage (bytes, (str => {
				var data = ConsoleMessages.DecodeBytesFromBle (myBasicInfoCmds, ((MemoryStream)str.BaseStream).ToArray ());
				
				consoleCallbacks.ToList ().ForEach (x => x.OnInfoReceived (data));
				
			}),null);
			return true;
		}

		public void SetBasicInfoCmds(List<ConsoleFieldCommand> cmds){
			basicInfoConsoleFieldCommands = FilterCommands (cmds.ToArray ());
		}
		public void SetBasicInfoCmds(params ConsoleFieldCommand[] cmds){
			basicInfoConsoleFieldCommands = FilterCommands (cmds);
		}
	
		/// <summary>
		/// By default, any command whose field is not in SupportedConsoleFields is skipped or
		/// filtered, so before the supported-field step has run, nothing passes.
		/// </summary>
		public virtual bool ShouldSkip(ConsoleFieldCommand cmd){
			return !_consoleInfo.SupportedConsoleFields.Contains (cmd.Id);
		}
		protected virtual ConsoleFieldCommand[] FilterCommands(params ConsoleFieldCommand[] commands){
			return commands.Where (x => _consoleInfo.SupportedConsoleFields.Contains (x.Id)).ToArray ();
		}
		protected virtual Tuple<ConsoleFieldCommand, object>[] FilterCommands(params Tuple<ConsoleFieldCommand, object>[] commands){
			if (_consoleInfo != null && _consoleInfo.SoftwareVersion < 74) {
				//1.7 has issue with setting units. skip that Command
				return commands.Where (x => _consoleInfo.SupportedConsoleFields.Contains (x.Item1.Id) && x.Item1.Id != ConsoleField.SystemUnits).ToArray ();
			}
			return commands.Where (x => _consoleInfo.SupportedConsoleFields.Contains (x.Item1.Id)).ToArray ();
		}
		





		private static int _creationCounter=0;
		private IFitProComm fitProComm;
						
		private ConsoleInfo _consoleInfo;
		private bool _isGettingMachineInfo;
		/// <summary>
		/// Starts as the full treadmill set and is narrowed once the supported fields are known.
		/// </summary>
		private ConsoleFieldCommand[] basicInfoConsoleFieldCommands = ConsoleMessages.TreadmillBasicInfo;


		private List<IConsoleCallback> consoleCallbacks=new List<IConsoleCallback>();
		/// <summary>
		/// Last grade read by GetValues; it starts at 0, so ClampKph uses grade 0 until a grade has
		/// been read.
		/// </summary>
		private double lastIncline=0;
		private int _created;

	}
	
}

/*
 * Maps the instrument protocol's codes to fixed objects and back. Each class holds a private
 * static dictionary, and every static instance adds itself to it from its constructor. A FromX
 * method then turns a received code into the matching instance. Most classes return null for an
 * unknown code, while the alignment and font classes fall back to a default instance. C# runs
 * static field initializers in textual order, so each dictionary is declared above the instances
 * that register in it; declared below them, it would still be null during construction and the
 * type would fail to initialize. Many ToString overrides pass the code to M3ApCommandParser's
 * formatting methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using TelbeTro.Interfaces;
using TelbeTro.Services;
// ReSharper disable UnusedAutoPropertyAccessor.Local

namespace TelbeTro
{
    // ReSharper disable once IdentifierTypo
	public class MsgClass
	{
		/// <summary>
		/// Filled as each instance below is constructed and keyed by its header character; two
		/// instances sharing a character would make Dictionary.Add throw while the type
		/// initializes.
		/// </summary>
		private static readonly Dictionary<char, MsgClass> Dictionary = new Dictionary<char, MsgClass>();

		/// <summary>
		/// Success is true only for the 0x01 header and false for 0x05; these two characters are
		/// the only ones FromString can return an instance for.
		/// </summary>
		public static readonly MsgClass Soh = new MsgClass((char) 0x01, true);
		public static readonly MsgClass Enq = new MsgClass((char)0x05, false);

		
		/// <summary>
		/// The single character compared against the first character of incoming text by
		/// FromString.
		/// </summary>
		public char HeaderClass { get; }
		public bool Success { get; } 

		// ReSharper disable once IdentifierTypo
		private MsgClass(char headerClass, bool success)
		{
			HeaderClass = headerClass;
			Success = success; 
			Dictionary.Add(HeaderClass, this);
		}

        public override string ToString()
		{
			return HeaderClass.ToString();
		}

		/// <summary>
		/// Only str[0] is examined, so any text that begins with the 0x01 character yields Soh
		/// whatever follows. An empty string throws IndexOutOfRangeException and a null string
		/// throws NullReferenceException before the lookup runs. Any other first character returns
		/// null.
		/// </summary>
		public static MsgClass FromString(string str) 
		{
			return Dictionary.TryGetValue(str[0], out var msgClass) ? msgClass : null;
		}
	}

	//The inner message number has two distinct uses. In general, the responses instruments send back
	//to the laptop are success or failure messages and corresponding to those those, a code is
	//returned in the inner message number field that makes sense in the context of the message as described in 7.2.
	//the instrument has to occasionally send messages up to the laptop when the user presses a button
	//(in that case, the instrument pops up a new screen down the data pipe to the laptop, which nominally
	//displays the popup),  and in that case, the inner message number field has no meaning and is ignored.
	class MsgNumber : IMsgNumber
	{
		/// <summary>
		/// Holds exactly the values 0 through 7 declared below; the constructor is private, so
		/// nothing else can be registered.
		/// </summary>
		private static readonly Dictionary<int, MsgNumber> Dictionary = new Dictionary<int, MsgNumber>();

		public static readonly MsgNumber ButtonPressed = new MsgNumber(0);		// for some reason the instrument sends up to the laptop which button was pushed as a Button popup screen number instead of in the inner message number
		public static readonly MsgNumber One = new MsgNumber(1);				// ACK1
		public static readonly MsgNumber Two = new MsgNumber(2);
		public static readonly MsgNumber Three = new MsgNumber(3);
		public static readonly MsgNumber Four = new MsgNumber(4);			    // NAK1
		public static readonly MsgNumber Five = new MsgNumber(5);				// ACK3
		public static readonly MsgNumber Six = new MsgNumber(6);
		public static readonly MsgNumber Seven = new MsgNumber(7);			    // NAK3
		
		public int Id { get; }
		private MsgNumber(int id)
		{
			Id = id;
			Dictionary.Add(Id, this);
		}

        public override string ToString()
		{
			return Id.ToString();
		}

		/// <summary>
		/// Returns the shared instance for a numeric field value, e.g. 4 gives Four and 0 gives
		/// ButtonPressed; anything outside 0–7, such as 8 or -1, returns null, so callers must
		/// check before reading Id.
		/// </summary>
		public static MsgNumber FromNumber(int number)
		{
			return Dictionary.TryGetValue(number, out var msgNumber) ? msgNumber : null;
		}
	}

    public class M3ApMeasurementErrorStatus
    {
        /// <summary>
        /// Every key is a single-bit mask (0x4000 down to 0x0040, with 0x0100 unused), which is
        /// what lets FromFlags test each entry with one bitwise AND.
        /// </summary>
        private static readonly Dictionary<int, M3ApMeasurementErrorStatus> Dictionary = new Dictionary<int, M3ApMeasurementErrorStatus>();

        public static readonly M3ApMeasurementErrorStatus DarkScanFail = new M3ApMeasurementErrorStatus(0x4000, "Dark scan fail");
        public static readonly M3ApMeasurementErrorStatus SignalScanFail = new M3ApMeasurementErrorStatus(0x2000, "Signal scan fail");
        public static readonly M3ApMeasurementErrorStatus MonitorSignalLow = new M3ApMeasurementErrorStatus(0x1000, "Monitor signal low");
        public static readonly M3ApMeasurementErrorStatus BottomOfScaleSignalHigh = new M3ApMeasurementErrorStatus(0x0800, "Bottom-of-scale signal high");
        public static readonly M3ApMeasurementErrorStatus TopOfScaleSignalLow = new M3ApMeasurementErrorStatus(0x0400, "Top-of-scale signal low");
        public static readonly M3ApMeasurementErrorStatus LampPowerSupplyTimeout = new M3ApMeasurementErrorStatus(0x0200, "Lamp power supply timeout");
        public static readonly M3ApMeasurementErrorStatus BottomOfScaleNotRead = new M3ApMeasurementErrorStatus(0x0080, "Bottom-of-scale not read");
        public static readonly M3ApMeasurementErrorStatus TopOfScaleNotRead = new M3ApMeasurementErrorStatus(0x0040, "Top-of-scale not read");
        
        public int Id { get; }
        public string Description { get; }
        
        private M3ApMeasurementErrorStatus(int id, string description)
        {
            Id = id;
            Description = description;
            Dictionary.Add(Id, this);
        }

        public override string ToString()
        {
            // Formats the numeric mask through the parser rather than returning Description, so
            // the text shown to users comes from Description, not ToString.
            return M3ApCommandParser.FromInteger(Id);
        }

        /// <summary>
        /// Matches only a value equal to one registered mask; a combined status word such as 0x6000
        /// returns null here and must go through FromFlags instead.
        /// </summary>
        public static M3ApMeasurementErrorStatus FromId(int id)
        {
            return Dictionary.TryGetValue(id, out var flavor) ? flavor : null;
        }
        
        /// <summary>
        /// Walks every registered status and keeps each one whose bit is set in flag. For example
        /// 0x2040 yields SignalScanFail and TopOfScaleNotRead. A flag of 0, or one whose only set
        /// bits are unregistered, such as 0x0100, yields an empty list rather than null. Result
        /// order follows the dictionary's enumeration.
        /// </summary>
        public static IList<M3ApMeasurementErrorStatus> FromFlags(int flag)
        {
            var errors = new List<M3ApMeasurementErrorStatus>();
            foreach (var error in Dictionary.Values)
            {
                if ((error.Id & flag) != 0)
                    errors.Add(error);
            }
            return errors;
        }
    }
    
    public class MeasurementErrorStatusList
    {
        /// <summary>
        /// Keeps the given array reference as is; a null array makes both HasErrors and Description
        /// throw NullReferenceException.
        /// </summary>
        public MeasurementErrorStatusList(M3ApMeasurementErrorStatus[] errors)
        {
            Errors = errors;
        }
        
        /// <summary>
        /// True whenever the array has at least one entry; an empty array reports no errors.
        /// </summary>
        public bool HasErrors => Errors.Length > 0;

        private M3ApMeasurementErrorStatus[] Errors { get; }

        /// <summary>
        /// Collects each status Description in array order and joins them with string.Concat, which
        /// adds no separator between entries; an empty array gives an empty string.
        /// </summary>
        public string Description()
        {
            var descr = new List<string>();
            foreach (var error in Errors)
            {
                descr.Add(error.Description);
            }
            return string.Concat(descr);
        }
    }

    //Parameter type appears to only be used to specify what data should be displayed in an infopopup, but that doesn't
    //make much sense when applied to the remote mode.

    public class M3ApParameterType
	{
        /// <summary>
        /// Keyed by the one-character type string; the characters below must stay distinct, or
        /// Dictionary.Add throws during type initialization.
        /// </summary>
        private static readonly Dictionary<string, M3ApParameterType> Dictionary = new Dictionary<string, M3ApParameterType>();

        public static readonly M3ApParameterType RemoteMode = new M3ApParameterType("+");
        public static readonly M3ApParameterType InstrumentConfiguration = new M3ApParameterType("W");		//probably requires instrument to be in remote mode
		public static readonly M3ApParameterType Standardization = new M3ApParameterType("I");
        public static readonly M3ApParameterType PhotometricData = new M3ApParameterType("H");
        public static readonly M3ApParameterType ProductSetup = new M3ApParameterType("P");
        public static readonly M3ApParameterType DatalogRecord = new M3ApParameterType("Q");
        public static readonly M3ApParameterType M3DaBoardAccess = new M3ApParameterType("@");
        public static readonly M3ApParameterType SetClock = new M3ApParameterType("X");
        public static readonly M3ApParameterType DiagnosticData = new M3ApParameterType("D");
		public static readonly M3ApParameterType RemoteDisplay = new M3ApParameterType("Z");
		public static readonly M3ApParameterType Capabilities = new M3ApParameterType("#");			//undocumented, still don't understand
		public static readonly M3ApParameterType ButtonPress = new M3ApParameterType("K");
		
		public string Type { get; }
        /// <summary>
        /// Lazily filled cache for ToString; it is only ever assigned Type, so ToString always
        /// returns the same text as Type.
        /// </summary>
        private string str;
        
        private M3ApParameterType(string type)
        {
            Type = type;
            Dictionary.Add(Type, this);
        }

        public override string ToString()
        {
            return str ?? (str = Type);
        }

        /// <summary>
        /// Uses the dictionary's default string comparison, which is ordinal and case-sensitive, so
        /// "w" does not find InstrumentConfiguration. An unknown string returns null, and a null id
        /// makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public static M3ApParameterType FromId(string id)
        {
            return Dictionary.TryGetValue(id, out var parameter) ? parameter : null;
        }
    }

	public class M3ApCapabilityType
	{
        private static readonly Dictionary<int, M3ApCapabilityType> Dictionary = new Dictionary<int, M3ApCapabilityType>();

		public static readonly M3ApCapabilityType SensorIdentification = new M3ApCapabilityType(0x0000);
        public static readonly M3ApCapabilityType InstrumentType = new M3ApCapabilityType(0x0001);
        public static readonly M3ApCapabilityType UsbControllerFirmware = new M3ApCapabilityType(0x000f);
		public static readonly M3ApCapabilityType SpectralDataRange = new M3ApCapabilityType(0x0010);
		
		public int Type { get; }
        /// <summary>
        /// Unlike most constructors here this one is public, so other code can create and register
        /// further capability ids at run time. Reusing an id already present, such as 0x0010, makes
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public M3ApCapabilityType(int type)
		{
			Type = type;
            Dictionary.Add(Type, this);
		}

        public override string ToString()
		{
            // The numeric capability id, not a name, is what gets formatted.
            return M3ApCommandParser.FromInteger(Type);
		}
        
        /// <summary>
        /// Returns null for any id nobody has registered; with only the static instances, that
        /// includes 0x0002 through 0x000e.
        /// </summary>
        public static M3ApCapabilityType FromId(int id)
        {
            return Dictionary.TryGetValue(id, out var capability) ? capability : null;
        }
	}

	public class M3ApInstrumentType
	{
        /// <summary>
        /// Keyed by byte; only ids 0, 1, 3 and 5 are registered, so FromId returns null for 2 or 4.
        /// </summary>
        private static readonly Dictionary<byte, M3ApInstrumentType> Dictionary = new Dictionary<byte, M3ApInstrumentType>();

		public static readonly M3ApInstrumentType MiniScanEz = new M3ApInstrumentType(0x00, "MiniScan EZ", true, false);
        public static readonly M3ApInstrumentType ColorFlexEz = new M3ApInstrumentType(0x01, "ColorFlex EZ", false, true);
        public static readonly M3ApInstrumentType ColorFlexTomato = new M3ApInstrumentType(0x03, "ColorFlex Tomato", false, true);
        public static readonly M3ApInstrumentType ColorFlexCitrus = new M3ApInstrumentType(0x05, "ColorFlex Citrus", false, true);
		
		public byte Id { get; }
        public string Name { get; }
		public bool IsMiniScan { get; }
		public bool IsColorFlex { get; }
        /// <summary>
        /// Exactly one of isMiniScan and isColorFlex must be true. The instance is added to the
        /// dictionary before the check, so an inconsistent one is already registered when the
        /// exception is thrown. A throw here happens during static initialization and leaves the
        /// whole type unusable.
        /// </summary>
        private M3ApInstrumentType(byte id, string name, bool isMiniScan, bool isColorFlex)
        {
            Id = id;
            Name = name;
            IsMiniScan = isMiniScan;
            IsColorFlex = isColorFlex;
            Dictionary.Add(id, this);
            if (IsMiniScan == IsColorFlex)
                throw new InvalidOperationException("Inconsistent M3ApInstrumentType!");
        }

        public static M3ApInstrumentType FromId(byte id)
        {
            return Dictionary.TryGetValue(id, out var type) ? type : null;
        }

        public override string ToString()
        {
            // The byte id goes through FromNibbleItem, the same formatting used by the other
            // byte-coded command types in this file.
            return M3ApCommandParser.FromNibbleItem(Id);
        }
	}

	public class M3ApInstrumentFlavor
	{
		/// <summary>
		/// Keyed by the composite string from GetKey rather than the flavor id alone, because
		/// flavor id 0x00 occurs under every instrument type and 0x01 under two.
		/// </summary>
		private static readonly Dictionary<string, M3ApInstrumentFlavor> Dictionary = new Dictionary<string, M3ApInstrumentFlavor>();

        /// <summary>
        /// Reading M3ApInstrumentType's static fields here forces that type to initialize first, so
        /// every instrument type exists before any flavor builds its key.
        /// </summary>
        public static readonly M3ApInstrumentFlavor MsezLav45Zero = new M3ApInstrumentFlavor(M3ApInstrumentType.MiniScanEz, 0x00, "LAV 45/0");
        public static readonly M3ApInstrumentFlavor MsezLavDiffuse = new M3ApInstrumentFlavor(M3ApInstrumentType.MiniScanEz, 0x01, "LAV Diffuse");
        public static readonly M3ApInstrumentFlavor MsezSav45Zero = new M3ApInstrumentFlavor(M3ApInstrumentType.MiniScanEz, 0x02, "SAV 45/0");
        public static readonly M3ApInstrumentFlavor MsezSavDiffuse = new M3ApInstrumentFlavor(M3ApInstrumentType.MiniScanEz, 0x03, "SAV Diffuse");
        public static readonly M3ApInstrumentFlavor Cfez45Zero = new M3ApInstrumentFlavor(M3ApInstrumentType.ColorFlexEz, 0x00, "45/0");
        public static readonly M3ApInstrumentFlavor CfeDiffuse = new M3ApInstrumentFlavor(M3ApInstrumentType.ColorFlexEz, 0x01, "Diffuse");
        public static readonly M3ApInstrumentFlavor Cft45Zero = new M3ApInstrumentFlavor(M3ApInstrumentType.ColorFlexTomato, 0x00, "45/0");
        public static readonly M3ApInstrumentFlavor Cfc45Zero = new M3ApInstrumentFlavor(M3ApInstrumentType.ColorFlexCitrus, 0x00, "45/0");
        
        public M3ApInstrumentType InstrumentType { get; }
		public byte Id { get; }
        public string Name { get; }
        /// <summary>
        /// Public, so more flavors can be registered later; repeating an existing instrument type
        /// and id pair makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public M3ApInstrumentFlavor(M3ApInstrumentType instrumentType, byte id, string name)
        {
            InstrumentType = instrumentType;
            Id = id;
            Name = name;
            var key = GetKey(instrumentType, id);
            Dictionary.Add(key, this);
        }

        /// <summary>
        /// Builds the same key the constructor used, so only the exact type and flavor pair
        /// matches. For example, a type with Id 1 and flavor 0x02 gives "1|2", which is not
        /// registered, so null comes back.
        /// </summary>
        public static M3ApInstrumentFlavor FromId(M3ApInstrumentType instrumentType, byte id)
        {
            var key = GetKey(instrumentType, id);
            return Dictionary.TryGetValue(key, out var flavor) ? flavor : null;
        }

        /// <summary>
        /// Joins the instrument type's Id and the flavor id with a bar; a type Id of 3 with flavor
        /// 0 gives "3|0".
        /// </summary>
        private static string GetKey(M3ApInstrumentType instrumentType, byte id)
        {
            return instrumentType != null ? $"{instrumentType.Id}|{id}" : "";
        }
    }

	public class M3ApRemoteModeType
	{
		/// <summary>
		/// Keyed by the mode value; 0xffff is its own entry alongside 0 and 1, so FromId(0xffff)
		/// returns QueryCurrentMode.
		/// </summary>
		private static readonly Dictionary<int, M3ApRemoteModeType> Dictionary = new Dictionary<int, M3ApRemoteModeType>();

        public static readonly M3ApRemoteModeType QueryCurrentMode = new M3ApRemoteModeType(0xffff);
        public static readonly M3ApRemoteModeType RemoteModeInactive = new M3ApRemoteModeType(0x0000);
        public static readonly M3ApRemoteModeType RemoteModeActive = new M3ApRemoteModeType(0x0001);
        
        public int Id { get; }
        private M3ApRemoteModeType(int id)
		{
			Id = id;
			Dictionary.Add(Id, this);
		}

        public override string ToString()
		{
            // The mode value, including 0xffff for the query, is what gets formatted.
            return M3ApCommandParser.FromInteger(Id);
		}

        /// <summary>
        /// Returns null for any value other than 0x0000, 0x0001 and 0xffff.
        /// </summary>
        public static M3ApRemoteModeType FromId(int id)
		{
			return Dictionary.TryGetValue(id, out var flavor) ? flavor : null;
		}
	}

	public class M3ApButtonType
	{
        private static readonly Dictionary<int, M3ApButtonType> Dictionary = new Dictionary<int, M3ApButtonType>();

        public static readonly M3ApButtonType Ok = new M3ApButtonType(0x0001);
        public static readonly M3ApButtonType Up = new M3ApButtonType(0x0002);
        public static readonly M3ApButtonType Left = new M3ApButtonType(0x0003);
        public static readonly M3ApButtonType Down = new M3ApButtonType(0x0004);
        public static readonly M3ApButtonType Right = new M3ApButtonType(0x0005);
        public static readonly M3ApButtonType None = new M3ApButtonType(0xffff);
        
        public int Id { get; }
        /// <summary>
        /// Computed once per button in the constructor by the parser's integer formatting. The
        /// class has no ToString override, so ToString yields the class name, and callers must use
        /// StrId for the formatted id.
        /// </summary>
        public string StrId { get; }
        private M3ApButtonType(int id)
        {
            Id = id;
            StrId = M3ApCommandParser.FromInteger(Id);
            Dictionary.Add(Id, this);
        }

        /// <summary>
        /// None (0xffff) is a real registered entry, so FromId(0xffff) returns it, while unknown
        /// ids such as 6 return null.
        /// </summary>
        public static M3ApButtonType FromId(int id)
        {
            return Dictionary.TryGetValue(id, out var button) ? button : null;
        }
    }

	public class M3ApStandardType
	{
        private static readonly Dictionary<byte, M3ApStandardType> Dictionary = new Dictionary<byte, M3ApStandardType>();

        public static readonly M3ApStandardType Physical = new M3ApStandardType(0x00);
        public static readonly M3ApStandardType Working = new M3ApStandardType(0x01);
        public static readonly M3ApStandardType Numeric = new M3ApStandardType(0x02);
        public static readonly M3ApStandardType Hitch = new M3ApStandardType(0x03);
        
        public byte Code { get; }
        private M3ApStandardType(byte code)
        {
            Code = code;
            Dictionary.Add(code, this);
        }

        /// <summary>
        /// Takes a byte directly, so nothing is truncated; any code above 3 returns null.
        /// </summary>
        public static M3ApStandardType FromCode(byte code)
        {
            return Dictionary.TryGetValue(code, out var standard) ? standard : null;
        }
    }

    public class M3ApDisplayType
    {
        private static readonly Dictionary<byte, M3ApDisplayType> Dictionary = new Dictionary<byte, M3ApDisplayType>();

        public static readonly M3ApDisplayType Absolute = new M3ApDisplayType(0);
        public static readonly M3ApDisplayType Delta = new M3ApDisplayType(1);
        public static readonly M3ApDisplayType SpectralData = new M3ApDisplayType(2);
        public static readonly M3ApDisplayType SpectralDiff = new M3ApDisplayType(3);
        public static readonly M3ApDisplayType SpectralPlot = new M3ApDisplayType(4);
        public static readonly M3ApDisplayType DifferencePlot = new M3ApDisplayType(5);
        public static readonly M3ApDisplayType ColorPlot = new M3ApDisplayType(6);
        
        public byte Code { get; }
        private M3ApDisplayType(byte code)
        {
            Code = code;
            Dictionary.Add(code, this);
        }

        /// <summary>
        /// The int is cast to byte in the default unchecked context, so only the low eight bits
        /// count: 258 becomes 2 and returns SpectralData, while 7 returns null.
        /// </summary>
        public static M3ApDisplayType FromCode(int code)
        {
            return Dictionary.TryGetValue((byte) code, out var display) ? display : null;
        }
    }

    //Note. An interesting nuance. What the UI lists as Diffuse is Rwed Ten, what is listed as 45/0 is Rx Ten
	public class M3ApIllumObs
	{
		/// <summary>
		/// Translates the instrument's one-byte code to an instance; the second dictionary maps the
		/// shared StdIlluminantObserver Id to the same instance, so the two lookups work in
		/// opposite directions over one set of objects.
		/// </summary>
		private static readonly Dictionary<byte, M3ApIllumObs> CodeDictionary = new Dictionary<byte, M3ApIllumObs>();
        private static readonly Dictionary<int, M3ApIllumObs> StdIlluminantObserverDictionary = new Dictionary<int, M3ApIllumObs>();

		public static readonly M3ApIllumObs ATwoDegree = new M3ApIllumObs(0x00, Selratia.Domain.Constants.StdIlluminantObserver.ATwoDegree);
		public static readonly M3ApIllumObs CTwoDegree = new M3ApIllumObs(0x01, Selratia.Domain.Constants.StdIlluminantObserver.CTwoDegree);
        public static readonly M3ApIllumObs D50TwoDegree = new M3ApIllumObs(0x02, Selratia.Domain.Constants.StdIlluminantObserver.D50TwoDegree);
        public static readonly M3ApIllumObs D55TwoDegree = new M3ApIllumObs(0x03, Selratia.Domain.Constants.StdIlluminantObserver.D55TwoDegree);
		public static readonly M3ApIllumObs D65TwoDegree = new M3ApIllumObs(0x04, Selratia.Domain.Constants.StdIlluminantObserver.D65TwoDegree);
        public static readonly M3ApIllumObs D75TwoDegree = new M3ApIllumObs(0x05, Selratia.Domain.Constants.StdIlluminantObserver.D75TwoDegree);
        public static readonly M3ApIllumObs F2TwoDegree = new M3ApIllumObs(0x06, Selratia.Domain.Constants.StdIlluminantObserver.F2TwoDegree);
		public static readonly M3ApIllumObs F7TwoDegree = new M3ApIllumObs(0x07, Selratia.Domain.Constants.StdIlluminantObserver.F7TwoDegree);
        public static readonly M3ApIllumObs F11TwoDegree = new M3ApIllumObs(0x08, Selratia.Domain.Constants.StdIlluminantObserver.F11TwoDegree);
        public static readonly M3ApIllumObs ATenDegree = new M3ApIllumObs(0x09, Selratia.Domain.Constants.StdIlluminantObserver.ATenDegree);
        public static readonly M3ApIllumObs CTenDegree = new M3ApIllumObs(0x0a, Selratia.Domain.Constants.StdIlluminantObserver.CTenDegree);
		public static readonly M3ApIllumObs D50TenDegree = new M3ApIllumObs(0x0b, Selratia.Domain.Constants.StdIlluminantObserver.D50TenDegree);
	    public static readonly M3ApIllumObs D55TenDegree = new M3ApIllumObs(0x0c, Selratia.Domain.Constants.StdIlluminantObserver.D55TenDegree);
        public static readonly M3ApIllumObs D65TenDegree = new M3ApIllumObs(0x0d, Selratia.Domain.Constants.StdIlluminantObserver.D65TenDegree);
        public static readonly M3ApIllumObs D75TenDegree = new M3ApIllumObs(0x0e, Selratia.Domain.Constants.StdIlluminantObserver.D75TenDegree);
        public static readonly M3ApIllumObs F2TenDegree = new M3ApIllumObs(0x0f, Selratia.Domain.Constants.StdIlluminantObserver.F2TenDegree);
        public static readonly M3ApIllumObs F7TenDegree = new M3ApIllumObs(0x10, Selratia.Domain.Constants.StdIlluminantObserver.F7TenDegree);
        public static readonly M3ApIllumObs F11TenDegree = new M3ApIllumObs(0x11, Selratia.Domain.Constants.StdIlluminantObserver.F11TenDegree);
        
		public byte Code { get; }
        public Selratia.Domain.Constants.StdIlluminantObserver StdIllObs { get; }
		
		/// <summary>
		/// Registers in both dictionaries. Each StdIlluminantObserver may appear only once, or the
		/// second Add on its Id throws during type initialization.
		/// </summary>
		private M3ApIllumObs(byte code, Selratia.Domain.Constants.StdIlluminantObserver stdIllObs)
		{
			Code = code;
			StdIllObs = stdIllObs;
			CodeDictionary.Add(code, this);
		
			StdIlluminantObserverDictionary.Add(StdIllObs.Id, this);
		}

		/// <summary>
		/// Truncates to the low byte like the other int lookups, so 0x111 is read as 0x11 and gives
		/// F11TenDegree, while 0x112 is read as 0x12 and gives null.
		/// </summary>
		public static M3ApIllumObs FromCode(int code)
		{
			return CodeDictionary.TryGetValue((byte)code, out var illumObs) ? illumObs : null;
		}
		
		/// <summary>
		/// The dictionary is keyed by int, but the argument is cast to byte before the lookup, so
		/// only the low eight bits are used: 0x104 is looked up as 4.
		/// </summary>
		public static M3ApIllumObs FromIlluminantObserver(int colibriIlluminantObserverCode)
		{
			return StdIlluminantObserverDictionary.TryGetValue((byte)colibriIlluminantObserverCode, out var illumObs) ? illumObs : null;
		}
	}

	public class M3ApColorScale
	{
        /// <summary>
        /// Code 0x00 is a registered entry displaying "-", so FromCode(0) returns None rather than
        /// null.
        /// </summary>
        private static readonly Dictionary<byte, M3ApColorScale> Dictionary = new Dictionary<byte, M3ApColorScale>();

        public static readonly M3ApColorScale None = new M3ApColorScale(0x00, "-");
        public static readonly M3ApColorScale CieLab = new M3ApColorScale(0x01, "CIE Lab");
        public static readonly M3ApColorScale CieLch = new M3ApColorScale(0x02, "CIE LCh");
        public static readonly M3ApColorScale SelreRel = new M3ApColorScale(0x03, "SelreRel");
        public static readonly M3ApColorScale Xyz = new M3ApColorScale(0x04, "XYZ");
        public static readonly M3ApColorScale Yxy = new M3ApColorScale(0x05, "Yxy");
        public static readonly M3ApColorScale Dlch = new M3ApColorScale(0x06, "dLCH");
        
        public byte Code { get; }
        public string Display { get; }
        private M3ApColorScale(byte code, string display)
        {
            Code = code;
            Display = display;
            Dictionary.Add(code, this);
        }

        public static M3ApColorScale FromCode(int code)
        {
            return Dictionary.TryGetValue((byte) code, out var display) ? display : null;
        }
    }

    public class M3ApColorIndex
    {
        /// <summary>
        /// Codes are not contiguous. Anything in 0x0b–0x14 or 0x1e–0x28, or above 0x32, has no
        /// entry, and FromCode returns null for it.
        /// </summary>
        private static readonly Dictionary<byte, M3ApColorIndex> Dictionary = new Dictionary<byte, M3ApColorIndex>();

        public static readonly M3ApColorIndex None = new M3ApColorIndex(0x00, "none");
        public static readonly M3ApColorIndex Y = new M3ApColorIndex(0x01, "Y");
        public static readonly M3ApColorIndex YiD1925 = new M3ApColorIndex(0x02, "YI D1925");
        public static readonly M3ApColorIndex YiE313 = new M3ApColorIndex(0x03, "YI E313");
        public static readonly M3ApColorIndex WiE313 = new M3ApColorIndex(0x04, "WI E313");
        public static readonly M3ApColorIndex Tint = new M3ApColorIndex(0x05, "Tint");
        public static readonly M3ApColorIndex ZPercent = new M3ApColorIndex(0x06, "Z%");
        public static readonly M3ApColorIndex Bt457 = new M3ApColorIndex(0x07, "BT457");
        public static readonly M3ApColorIndex Opacity = new M3ApColorIndex(0x08, "Opacity");
        public static readonly M3ApColorIndex StrengthMaxAbsorption = new M3ApColorIndex(0x09, "Strength (max absorption)");
        public static readonly M3ApColorIndex StrengthWeighted = new M3ApColorIndex(0x0a, "Strength (weighted)");
        public static readonly M3ApColorIndex GrayScale = new M3ApColorIndex(0x15, "Gray Scale");
        public static readonly M3ApColorIndex GrayStain = new M3ApColorIndex(0x16, "Gray Stain");
        public static readonly M3ApColorIndex DeltaEStar = new M3ApColorIndex(0x17, "dE*");
        public static readonly M3ApColorIndex DeltaECmc = new M3ApColorIndex(0x18, "dEcmc");
        public static readonly M3ApColorIndex DeltaEOld = new M3ApColorIndex(0x19, "dE");
        public static readonly M3ApColorIndex DeltaCStar = new M3ApColorIndex(0x1a, "dC*");
        public static readonly M3ApColorIndex DeltaCOld = new M3ApColorIndex(0x1b, "dC");
        public static readonly M3ApColorIndex ShadeNumber = new M3ApColorIndex(0x1c, "Shade Number");
        public static readonly M3ApColorIndex Mi = new M3ApColorIndex(0x1d, "MI");
        public static readonly M3ApColorIndex CitrusRedness = new M3ApColorIndex(0x29, "Citrus Redness");
        public static readonly M3ApColorIndex CitrusYelloness = new M3ApColorIndex(0x2a, "Citrus Yelloness");
        public static readonly M3ApColorIndex CitrusNumber = new M3ApColorIndex(0x2b, "Citrus Number");
        public static readonly M3ApColorIndex TomatoPaste = new M3ApColorIndex(0x2c, "Tomato Paste");
        public static readonly M3ApColorIndex TomatoSauce = new M3ApColorIndex(0x2d, "Tomato Sauce");
        public static readonly M3ApColorIndex TomatoCatsup = new M3ApColorIndex(0x2e, "Tomato Catsup");
        public static readonly M3ApColorIndex TomatoJuice = new M3ApColorIndex(0x2f, "Tomato Juice");
        public static readonly M3ApColorIndex AbRatio = new M3ApColorIndex(0x30, "a/b Ratio");
        public static readonly M3ApColorIndex Ftci = new M3ApColorIndex(0x31, "FTCI");
        public static readonly M3ApColorIndex Lycopene = new M3ApColorIndex(0x32, "Lycopene");
        
        public byte Code { get; }
        public string Display { get; }
        private M3ApColorIndex(byte code, string display)
        {
            Code = code;
            Display = display;
            Dictionary.Add(code, this);
        }

        /// <summary>
        /// Same low-byte truncation as the other int lookups, so 0x101 resolves to Y.
        /// </summary>
        public static M3ApColorIndex FromCode(int code)
        {
            return Dictionary.TryGetValue((byte) code, out var display) ? display : null;
        }
    }

	public class M3ApProductSetupCommandType
	{
        private static readonly Dictionary<byte, M3ApProductSetupCommandType> Dictionary = new Dictionary<byte, M3ApProductSetupCommandType>();

		/// <summary>
		/// Query is 1 and Update is 0; FromId returns one of these two or null.
		/// </summary>
		public static readonly M3ApProductSetupCommandType Query = new M3ApProductSetupCommandType(0x1);
        public static readonly M3ApProductSetupCommandType Update = new M3ApProductSetupCommandType(0x0);
        
        public byte TypeId { get; }
        private M3ApProductSetupCommandType(byte typeId)
		{
			TypeId = typeId;
			Dictionary.Add(TypeId, this);
		}

        public override string ToString()
		{
			// The byte type id goes through the parser's nibble formatting, the same path as the
			// datalog command type below.
			return M3ApCommandParser.FromNibbleItem(TypeId);
		}

		public static M3ApProductSetupCommandType FromId(byte id)
		{
			return Dictionary.TryGetValue(id, out var productType) ? productType : null;
		}
	}

	public class M3ApDatalogRecordCommandType
	{
        private static readonly Dictionary<byte, M3ApDatalogRecordCommandType> Dictionary = new Dictionary<byte, M3ApDatalogRecordCommandType>();

        /// <summary>
        /// Download is 0 and Upload is 1; any other id returns null from FromId.
        /// </summary>
        public static readonly M3ApDatalogRecordCommandType Download = new M3ApDatalogRecordCommandType(0);
        public static readonly M3ApDatalogRecordCommandType Upload = new M3ApDatalogRecordCommandType(1);

        public byte TypeId { get; }
        private M3ApDatalogRecordCommandType(byte typeId)
		{
			TypeId = typeId;
			Dictionary.Add(TypeId, this);
		}

        public override string ToString()
		{
            return M3ApCommandParser.FromNibbleItem(TypeId);
		}

		public static M3ApDatalogRecordCommandType FromId(byte id)
		{
			return Dictionary.TryGetValue(id, out var datalogType) ? datalogType : null;
		}
	}

	public class M3ApShadeBlocks
	{
        /// <summary>
        /// Holds only the odd counts 1, 3, 5, 7 and 9.
        /// </summary>
        private static readonly Dictionary<byte, M3ApShadeBlocks> Dictionary = new Dictionary<byte, M3ApShadeBlocks>();

        public static readonly M3ApShadeBlocks One = new M3ApShadeBlocks(1);
        public static readonly M3ApShadeBlocks Three = new M3ApShadeBlocks(3);
        public static readonly M3ApShadeBlocks Five = new M3ApShadeBlocks(5);
        public static readonly M3ApShadeBlocks Seven = new M3ApShadeBlocks(7);
        public static readonly M3ApShadeBlocks Nine = new M3ApShadeBlocks(9);
        
        public byte NumBlocks { get; }
        private M3ApShadeBlocks(byte numBlocks)
		{
			NumBlocks = numBlocks;
			Dictionary.Add(NumBlocks, this);
		}
		
		/// <summary>
		/// Returns null for an unregistered count such as 4, without falling back to Default, so
		/// callers that need a value must call Default themselves; the byte cast also turns 261
		/// into 5.
		/// </summary>
		public static M3ApShadeBlocks FromNum(int numBlocks)
		{
			return Dictionary.TryGetValue((byte) numBlocks, out var displayHitch) ? displayHitch : null;
		}

		/// <summary>
		/// Always Five, one of the registered counts.
		/// </summary>
		public static M3ApShadeBlocks Default()
		{
			return Five;
		}
    }
	
	public class M3ApAlignment
	{
		private static readonly Dictionary<byte, M3ApAlignment> Dictionary = new Dictionary<byte, M3ApAlignment>();

        public static readonly M3ApAlignment LeftAligned = new M3ApAlignment(0);
        public static readonly M3ApAlignment Centered = new M3ApAlignment(1);
        public static readonly M3ApAlignment RightAligned = new M3ApAlignment(2);
        
        public byte Id { get; }		
		
        private M3ApAlignment(byte id)
		{
			Id = id;
			Dictionary.Add(Id, this);
		}

        public override string ToString()
		{
            return M3ApCommandParser.FromNibbleItem(Id);
		}

        /// <summary>
        /// Unlike most lookups here, an unknown id falls back to Default, so this never returns
        /// null: 3 gives LeftAligned, and after the byte cast 257 gives Centered.
        /// </summary>
        public static M3ApAlignment FromId(int id)
		{
			return Dictionary.TryGetValue((byte) id, out var alignment) ? alignment : Default();
		}

        public static M3ApAlignment Default()
        {
            return LeftAligned;
        }
	}

	public class M3ApMsezFont
	{
		private static readonly Dictionary<byte, M3ApMsezFont> Dictionary = new Dictionary<byte, M3ApMsezFont>();

        public static readonly M3ApMsezFont SmallNormal = new M3ApMsezFont(0);
        public static readonly M3ApMsezFont SmallReverse = new M3ApMsezFont(1);
        public static readonly M3ApMsezFont LargeNormal = new M3ApMsezFont(2);
        public static readonly M3ApMsezFont LargeReverse = new M3ApMsezFont(3);
        public static readonly M3ApMsezFont TinyNormal = new M3ApMsezFont(4);
        public static readonly M3ApMsezFont TinyReverse = new M3ApMsezFont(5);
        
        public byte Id { get; }		
        private M3ApMsezFont(byte id)
		{
			Id = id;
			Dictionary.Add(Id, this);
		}

        public override string ToString()
		{
            return M3ApCommandParser.FromNibbleItem(Id);
		}

        /// <summary>
        /// Same fallback as the alignment lookup: unknown ids such as 6 return SmallNormal, never
        /// null.
        /// </summary>
        public static M3ApMsezFont FromId(int id)
        {
            return Dictionary.TryGetValue((byte) id, out var font) ? font : Default();
        }

        public static M3ApMsezFont Default()
        {
            return SmallNormal;
        }
	}

	public class M3ApCfezFont
	{
		private static readonly Dictionary<byte, M3ApCfezFont> Dictionary = new Dictionary<byte, M3ApCfezFont>();

        public static readonly M3ApCfezFont Small = new M3ApCfezFont(0);
        public static readonly M3ApCfezFont Large = new M3ApCfezFont(1);
        
        public byte Id { get; }		
		
        private M3ApCfezFont(byte id)
		{
			Id = id;
			Dictionary.Add(Id, this);
		}

        public override string ToString()
		{
            return M3ApCommandParser.FromNibbleItem(Id);
		}

        /// <summary>
        /// Takes a byte directly; any id other than 0 or 1 returns Small.
        /// </summary>
        public static M3ApCfezFont FromId(byte id)
        {
            return Dictionary.TryGetValue(id, out var font) ? font : Default();
        }

        public static M3ApCfezFont Default()
        {
            return Small;
        }
	}

	/// <summary>
	/// Wraps a System.Drawing.Color and, unlike the other classes, has no code table or lookup
	/// method.
	/// </summary>
	public class M3ApColor
	{
        public Color DisplayColor { get; }

        public M3ApColor(Color displayColor)
		{
			DisplayColor = displayColor;
		}

        public override string ToString()
		{
            // Color.ToArgb packs alpha, red, green and blue into one int with alpha in the top
            // byte, so any opaque color comes out negative; opaque red is 0xFFFF0000, which as an
            // int is -65536, and that signed value is what the parser receives.
            return M3ApCommandParser.FromInteger(DisplayColor.ToArgb());
		}
	}
}

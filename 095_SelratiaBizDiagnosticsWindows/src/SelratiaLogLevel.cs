/*
 * Fixed set of seven named log levels that mirror log4net's. Callers compare instances by
 * reference, because only the private constructor creates them.
 */
using log4net.Core;

namespace Selratia.Biz.Diagnostics.Windows
{
	public class SelratiaLogLevel
	{
		public static SelratiaLogLevel Off = new SelratiaLogLevel("Off");
		public static SelratiaLogLevel Fatal = new SelratiaLogLevel("Fatal");
		public static SelratiaLogLevel Error = new SelratiaLogLevel("Error");
		public static SelratiaLogLevel Warn = new SelratiaLogLevel("Warn");
		public static SelratiaLogLevel Info = new SelratiaLogLevel("Info");
		public static SelratiaLogLevel Debug = new SelratiaLogLevel("Debug");
		public static SelratiaLogLevel All = new SelratiaLogLevel("All");

		private readonly string name;

		/// <summary>
		/// Returns mixed-case names such as "Debug", which LoggerHelper.GetLogLevel switches on.
		/// </summary>
		public override string ToString()
		{
			return name;
		}

		private SelratiaLogLevel(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Checks from All down to Fatal. Any level matching none of these six, including Off
		/// itself or levels such as Trace or Notice, maps to Off.
		/// </summary>
		public static SelratiaLogLevel FromLog4Net(Level level)
		{
			if (level == Level.All)
			{
				return All;
			}
			if (level == Level.Debug)
			{
				return Debug;
			}
			if (level == Level.Info)
			{
				return Info;
			}
			if (level == Level.Warn)
			{
				return Warn;
			}
			if (level == Level.Error)
			{
				return Error;
			}
			if (level == Level.Fatal)
			{
				return Fatal;
			}
			return Off;
		}
	}
}

using System;
using System.Windows.Forms;

namespace Selratia.Client.UI
{
	/// <summary>
	/// The Windows session the program runs in, as the About box reports it: local or a terminal
	/// server (remote desktop) session with its name. Read once per process.
	/// </summary>
	public class SessionType
	{
		private static SessionType instance;

		private SessionType()
		{
			IsTerminalServerSession = SystemInformation.TerminalServerSession;
			// Windows names the session in SESSIONNAME ("Console", "RDP-Tcp#3", ...); empty elsewhere.
			SessionName = Environment.GetEnvironmentVariable("SESSIONNAME") ?? string.Empty;
		}

		public static SessionType Instance()
		{
			return instance ??= new SessionType();
		}

		public bool IsTerminalServerSession { get; }

		public string SessionName { get; }
	}
}

using System;

namespace Selratia.Ui.Message.Windows
{
	/// <summary>
	/// This class is a container for exceptions catched while runtime. Use this to propagate exceptions through the event system.
	/// </summary>
	public class ExceptionEventArgs  : EventArgs
	{
		#region Members
		/// <summary>
		/// The wrapped exception.
		/// </summary>
		private Exception exception;
		#endregion

		#region Constructor
		/// <summary>
		///  The constructor.
		/// </summary>
		public ExceptionEventArgs(Exception exception)
		{
			// Stored as given, with no null check, so Exception may return null.
			this.exception = exception;
		}
		#endregion
		#region Properties
		/// <summary>
		/// Gets the wrapped exception.
		/// </summary>
		public Exception Exception
		{
			// Read-only: the wrapped exception is set once by the constructor and cannot be
			// replaced.
			get { return exception; }
		}
		#endregion Properties

	} // ExceptionEventArgs
}

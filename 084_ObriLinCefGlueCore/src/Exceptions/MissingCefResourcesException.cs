using System;

namespace ObriLin.CefGlue.Core.Exceptions
{
	/// <summary>
	/// This exception is thrown when the required Cef-Resources can't be found.
	/// </summary>
	public class MissingCefResourcesException : ApplicationException
	{
		/// <summary>
		/// A required Cef resource could not be found. The constructors only pass the message and
		/// inner exception on to ApplicationException.
		/// </summary>
		public MissingCefResourcesException(string message, Exception innerException) : base(message, innerException) { }

		public MissingCefResourcesException(string message) : base(message) { }

		public MissingCefResourcesException() { }
	}
}

using System;

namespace Selratia.DataBrowser
{
	/// <summary>
	/// User-defined EventArgs containing an object reference.
	/// </summary>
	public class SelratiaObjectEventArgs : EventArgs
	{
		/// <summary>
		/// The object raised with the event; it may be null.
		/// </summary>
		public object SelectedSelratiaObject;

		public SelratiaObjectEventArgs(object SelectedSelratiaObject)
		{
			this.SelectedSelratiaObject = SelectedSelratiaObject;
		}
	}
}

/*
 * Event data carrying the new connection string raised by ConnectionString's OnValueChanged.
 */
using System;

namespace Selratia.DataLayer
{
	public class ConnectionStringChangedEventArgs : EventArgs
	{
		public ConnectionStringChangedEventArgs(string newConnectionString)
		{
			this.newConnectionString = newConnectionString;
		}

		public string NewConnectionString => newConnectionString;

		#region privates

		private readonly string newConnectionString;

		#endregion
	}
}

/*
 * Holds the process-wide connection string as a lazily created singleton, with a per-thread
 * snapshot of the value. Each thread keeps the value it first read until that thread sets Value
 * itself, while other threads keep their older snapshot. Setting a different value raises
 * OnValueChanged at once. Between BeginInit and EndInit, changes are only remembered and raised
 * once by EndInit, which is also the only place here that copies the value into
 * SqlHelper.ConnectionString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Selratia.Localization.Abstractions;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer
{
	public class ConnectionString :
		ISupportInitialize
	{
		// ReSharper disable once MemberCanBePrivate.Global
		public static ConnectionString Instance
		{
			get
			{
				// Double-checked locking on the type object: the outer check skips the lock once
				// created, and the inner one stops two threads from each creating an instance.
				if (instance == null)
				{
					lock (typeof(ConnectionString))
					{
						if (instance == null)
						{
							instance = new ConnectionString();
						}
					}
				}
				return instance;
			}
		}

		public delegate void ConnectionStringEventHandler(object sender, ConnectionStringChangedEventArgs eventArgs);

		public event ConnectionStringEventHandler OnValueChanged;

		// ReSharper disable once MemberCanBePrivate.Global
		public string Value
		{
			get
			{
				var current = Thread.CurrentThread.ManagedThreadId;
				lock (valuePerThread)
				{
					// A thread with no stored entry gets the current value copied in, and later
					// reads on that thread return that copy even after another thread sets a new
					// value.
					if (hasSnapshot == false || valuePerThread.ContainsKey(current) == false)
					{
						valuePerThread[current] = currentValue;
						hasSnapshot = true;
					}

					return valuePerThread[current];
				}
			}
			set
			{
				lock (valuePerThread)
				{
					// The flag is ORed rather than assigned, so a change made during init stays
					// pending even if a later set restores the old value.
					changed |= value != currentValue;
					currentValue = value;
					// Only the setting thread's snapshot is dropped, so its next read picks up the
					// new value.
					valuePerThread.Remove(Thread.CurrentThread.ManagedThreadId);
					if (changed && !inInit)
					{
						// Handlers run while the lock is held.
						FireChangedEvent(currentValue);
					}
				}
			}
		}

		// ReSharper disable once MemberCanBePrivate.Global
		public bool InInit
		{
			get => inInit;
			set => inInit = value;
		}

		public void BeginInit()
		{
			inInit = true;
		}

		public void EndInit()
		{
			// Nothing is raised when no value changed during init, and InInit set directly to
			// false also skips this.
			if (inInit && changed)
			{
				FireChangedEvent(currentValue);
				SqlHelper.ConnectionString = currentValue;
			}
			inInit = false;
		}

		public string GetDisplayConnectionString()
		{
			string displayConnectionString;
			if (!string.IsNullOrEmpty(currentValue))
			{
				if (currentValue.StartsWith("http"))
				{
					displayConnectionString = currentValue;
				}
				else
				{
					using (var sqlConnection = new Microsoft.Data.SqlClient.SqlConnection(currentValue))
					{
						// For example "Data Source=srv;Initial Catalog=db" is shown as \\srv\db.
						displayConnectionString = @"\\" + sqlConnection.DataSource + @"\" + sqlConnection.Database;
					}
				}
			}
			else
			{
				displayConnectionString = Literals.Instance.GetLiteral("NOT_CONNECTED");
			}
			return displayConnectionString;
		}
		
		#region privates

		private void FireChangedEvent(string newString)
		{
			OnValueChanged?.Invoke(this, new ConnectionStringChangedEventArgs(newString));
			// Resetting here lets the next differing set raise the event again.
			changed = false;
		}

		private static ConnectionString instance;

		[ThreadStatic]
		private static bool hasSnapshot;

		private readonly IDictionary<int, string> valuePerThread = new Dictionary<int, string>();
		private string currentValue;
		private bool inInit;
		private bool changed;

		#endregion
	}
}

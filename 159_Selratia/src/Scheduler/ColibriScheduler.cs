namespace Selratia.Scheduler
{
	using System;
	using System.Collections;
	using System.Text.RegularExpressions;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;
	using System.Threading;
	using Selratia.Biz.Datasets;
	using Selratia.DataLayer;
	using Selratia.Domain;
	using System.Windows.Forms;
	using Selratia.Framework.Interfaces;
	using Selratia.Domain.Abstractions.Factory;
	using Selratia.Domain.Interfaces.Biz.AppState;

	/// <summary>
	/// Process-wide singleton. Task containers are rebuilt from the STATUS table each time the
	/// connection string changes to a non-null value, and cleared when it becomes null.
	/// </summary>
	public class ColibriScheduler
	{
		private static ColibriScheduler instance = null;

		/// <summary>
		/// Gets the singleton on the <see cref="ColibriScheduler"/>.
		/// </summary>
		/// <value>The instance.</value>
		public static ColibriScheduler Instance
		{
			get
			{
				if (instance == null)				// Double checked locking
				{
					lock (typeof(ColibriScheduler))	// Synchronization
					{
						if (instance == null)		// Double checked locking
						{
							instance = new ColibriScheduler();
						}
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Prevents a default instance of the <see cref="ColibriScheduler"/> class from being created.
		/// </summary>
		private ColibriScheduler()
		{
			this.scheduledTaskContainers = new LinkedList<ScheduledTaskContainer>();
			// Subscribing here is what drives the scheduler; loading and the worker start happen
			// only through this handler.
			Selratia.DataLayer.ConnectionString.Instance.OnValueChanged +=
				new ConnectionString.ConnectionStringEventHandler(OnConnectionStringChanged);
		}


		/// <summary>
		/// Called when [connection string changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The <see cref="Colibri.DataLayer.ConnectionStringChangedEventArgs"/> instance containing the event data.</param>
		void OnConnectionStringChanged(object sender, ConnectionStringChangedEventArgs eventArgs)
		{
			if (eventArgs.NewConnectionString == null)
			{
				DisconnectFromDatabase();
			}
			else
			{
				ConnectToDatabase();
			}
		}

		/// <summary>
		/// Starts the colibri scheduler.
		/// </summary>
		public void Start()
		{
		}

		/// <summary>
		/// Disconnects from database.
		/// </summary>
		protected void DisconnectFromDatabase()
		{
			// Clearing before cancelling means a running worker may see an empty list on its next
			// pass.
			this.scheduledTaskContainers.Clear();
			if (this.backgroundWorker != null)
			{
				// Cancellation is cooperative: the worker notices it only after its current sleep
				// or task launch, so it can outlive this call briefly.
				this.backgroundWorker.CancelAsync();
			}
			this.backgroundWorker = null;
		}

		/// <summary>
		/// Connects to database.
		/// </summary>
		protected void ConnectToDatabase()
		{
			// Reconnecting always starts from an empty list and no worker, so a second connect
			// never leaves two scheduler loops running.
			DisconnectFromDatabase();

			// Load all the entries from the database concerning this scheduler
			StatusDO statusDO = new StatusDO();
			StatusDS statusDS = new StatusDS();
			statusDO.GetAllStatus(statusDS);
			statusDO.Dispose();

			// Search for base entries of scheduler tasks
			string baseKeyCompareString = Domain.Constants.STATUS.COLIBRI_SCHEDULER_BASE.ToString().Substring(0, 32).ToLower();
			foreach (StatusDS.StatusRow statusRow in statusDS.Status)
			{
				string key = statusRow.StatusKey.ToString();

				if (key.EndsWith("00")
					&& (key.Substring(0, 32).ToLower() == baseKeyCompareString))
				{
					// Found a base node for a scheduler task in the database
					// We must parse deeper to add it
					ScheduledTaskContainer stc = new ScheduledTaskContainer(statusDS, key, this);
					// Containers whose class failed to load, or whose user or machine pattern does
					// not match here, are dropped now and never re-evaluated until the next
					// connect.
					if (stc.IsRelevant)
					{
						this.scheduledTaskContainers.Add(stc);
					}
				}
			}

			// No worker is started when nothing is relevant; the loop below depends on at least
			// one container existing.
			if (scheduledTaskContainers.Count > 0)
			{
				// Start the worker thread for the scheduler
				this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
				this.backgroundWorker.WorkerSupportsCancellation = true;
				this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundWorker_DoWork);
                this.backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
				this.backgroundWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Gets the next scheduled tast.
		/// </summary>
		private ScheduledTaskContainer GetNextScheduledTast()
		{
			// Int64.MaxValue as the seed means the first container always wins the first
			// comparison; ties keep the earlier container in list order.
			long smallestNextExecute = Int64.MaxValue;
			ScheduledTaskContainer leastWaiting = null;
			foreach (ScheduledTaskContainer scheduledTaskContainer in this.scheduledTaskContainers)
			{
				long nextExecute = scheduledTaskContainer.NextExecuteTicks;
				if (nextExecute < smallestNextExecute)
				{
					smallestNextExecute = nextExecute;
					leastWaiting = scheduledTaskContainer;
				}
			}
			return leastWaiting;
		}

		/// <summary>
		/// Backgrounds the worker_do work.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="doWorkEventArgs">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
		void backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs doWorkEventArgs)
		{
			try
			{
                ServiceLocator.ObjectFactory?.Create<IColibriLogger>()?.Info("Colibri scheduler started!");
                
				if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "ColibriScheduler";
				Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

				System.ComponentModel.BackgroundWorker backgroundWorker = sender as System.ComponentModel.BackgroundWorker;

				while ((backgroundWorker.CancellationPending == false))
				{
					ScheduledTaskContainer leastWaiting = GetNextScheduledTast();

					// Ticks are 100 ns, so dividing by 10 and then 1000 gives milliseconds.
					// Example: 5 s away = 50,000,000 ticks -> 5000 ms. A due time in the past
					// gives a negative value and no sleep.
					long msec = ((leastWaiting.NextExecuteTicks - DateTime.Now.Ticks) / 10) / 1000;

					if (msec > 10)
					{
						// Waits of 10 ms or less are not slept. The cast to int limits a single
						// wait to about 24.8 days.
						Thread.Sleep((int)msec);
					}

					// Re-checked after the sleep so a cancel requested during the wait does not
					// fire one more task.
					if (backgroundWorker.CancellationPending == false)
					{
						leastWaiting.Execute();
					}
				}
			}
			catch (Exception exception)
			{
				Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError(exception);
			}
			finally
			{
				// Marks the run as cancelled whether it ended by cancel or by exception.
				doWorkEventArgs.Cancel = true;
			}
		}

        private static void backgroundWorker_RunWorkerCompleted(object sender,
            System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            ServiceLocator.ObjectFactory?.Create<IColibriLogger>()?.Info("Colibri scheduler finished!");
        }

        /// <summary>
        /// Holds a scheduled task together with the parameters needed to schedule it.
        /// </summary>
        private class ScheduledTaskContainer
		{
			/// <summary>
			/// Two-character subkeys appended to a task's 34-character key; each forms one STATUS
			/// row of that task's configuration.
			/// </summary>
			private const string SUBKEY_CLASS = "00";
			private const string SUBKEY_INTERVALL_SECS = "01";
			private const string SUBKEY_DELAY_SECS = "02";
			private const string SUBKEY_START_TIMES = "03";
			private const string SUBKEY_USER_REGEX = "10";
			private const string SUBKEY_MACHINE_REGEX = "11";
			private const string SUBKEY_VERBOSITY = "20";
			private const string VERBOSITY_FAILED = "1";
			private const string VERBOSITY_ALL = "2";

            static readonly IColibriLogger log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();

            /// <summary>
            /// Construct an object of this class
            /// </summary>
            /// <param name="statusDS">The StatusDS which contains all Status entries from the database</param>
            /// <param name="baseKey">The base number of all STATUS table entries belonging to one tasks (Length of 34 chars)</param>
            /// <param name="colibriScheduler">The scheduler that owns the task.</param>
            public ScheduledTaskContainer(StatusDS statusDS, string baseKey, ColibriScheduler colibriScheduler)
			{
				this.parameters = new Dictionary<string, string>();
				this.lastExecute = 0;

				// Build the base GUID of this task where we get the parameters from
				this.taskNumber = baseKey.Substring(32, 2).ToLower();

				// Search for our parameters in the statusDS
				string parameterCompareString = baseKey.Substring(0, 34).ToLower();
				foreach (StatusDS.StatusRow statusRow in statusDS.Status)
				{
					string key = statusRow.StatusKey.ToString();

					if (key.Substring(0, 34).ToLower() == parameterCompareString)
					{
						// We found a parameter for our task --> Insert it into our list of parameters
						string paramKey = key.Substring(34, 2).ToLower();
						string paramVal = statusRow.IsStatusValueNull() ? "" : statusRow.StatusValue;
						// Dictionary.Add throws on a duplicate subkey; the constructor does not
						// catch that here, so the scheduler connect fails.
						this.parameters.Add(paramKey, paramVal);
					}
				}

				// Added after the STATUS subkeys, so these names cannot be overwritten; tasks read
				// "CompareKey" to build their own STATUS keys.
				this.parameters.Add("TaskNumber", taskNumber);
				this.parameters.Add("CompareKey", parameterCompareString);

				// Create the scheduled task, itself
				try
				{
					if (((bool)this.parameters.ContainsKey(SUBKEY_CLASS)) &&
						(this.parameters[SUBKEY_CLASS].Length > 0))
					{
						// The class name must be resolvable by Type.GetType, otherwise activation
						// throws and the catch below leaves the task null (not relevant).
						Type taskType = Type.GetType(this.parameters[SUBKEY_CLASS]);
						this.scheduledTask = (IScheduledTask)Activator.CreateInstance(taskType);
						this.scheduledTask.ColibriScheduler = colibriScheduler;
						this.scheduledTask.Parameters = this.parameters;
					}
					this.intervallSecs = 60;
					if ((this.parameters.ContainsKey(SUBKEY_INTERVALL_SECS)) &&
						(this.parameters[SUBKEY_INTERVALL_SECS].Length > 0))
					{
						this.intervallSecs = Int32.Parse(this.parameters[SUBKEY_INTERVALL_SECS]);
					}
					// Default delay is half the interval: 60 s interval -> 30 s delay before the
					// first run.
					this.delaySecs = this.intervallSecs / 2;
					if ((this.parameters.ContainsKey(SUBKEY_DELAY_SECS)) &&
						(this.parameters[SUBKEY_DELAY_SECS].Length > 0))
					{
						this.delaySecs = Int32.Parse(this.parameters[SUBKEY_DELAY_SECS]);
					}

					// Back-dates lastExecute by (interval − delay) so that lastExecute + interval
					// lands delay seconds from now. Example: interval 60, delay 30 -> lastExecute
					// = now − 30 s, first run at now + 30 s.
					lastExecute = DateTime.Now.Ticks + ((delaySecs - intervallSecs) * 1000L * 1000L * 10L);

					if ((this.parameters.ContainsKey(SUBKEY_START_TIMES)) &&
						(this.parameters[SUBKEY_START_TIMES].Length > 0))
					{
						// Split start times and prepare for calculating next start time
						string[] parts = this.parameters[SUBKEY_START_TIMES].Split(new char[] { ' ', ',', ';', '\t' });
						this.startTimes = new List<int>(parts.Length);
						foreach (string startTimeString in parts)
						{
							if (startTimeString.Length > 0)
							{
								int minuteToken = startTimeString.IndexOf(':');
								if (minuteToken == -1)
								{
									// Hour only start time
									this.startTimes.Add(Int32.Parse(startTimeString) * 60 * 60);
								}
								else
								{
									// Hour with minute start time
									int hour = Int32.Parse(startTimeString.Substring(0, minuteToken));
									int minute = Int32.Parse(startTimeString.Substring(minuteToken + 1, startTimeString.Length - minuteToken - 1));
									this.startTimes.Add((hour * 60 * 60) + (minute * 60));
								}
							}
						}
						if (this.startTimes.Count > 0)
						{
							// We use startTimes instead of intervallSecs and delaySecs
							this.intervallSecs = -1;
							this.delaySecs = 0;
							this.lastExecute = 0;

							// Sort the timmes for being able to find out the next time
							this.startTimes.Sort();

							// Get the next time the event gets fired (this must be after current time)
							DateTime curTime = DateTime.Now;
							int curSeconds = curTime.Hour * 60 * 60 + curTime.Minute * 60 + curTime.Second;
							this.nextStartTimeIndex = 0;
							// Skips times already passed today; a time equal to the current second
							// still counts as upcoming.
							while ((this.nextStartTimeIndex < this.startTimes.Count)
								&& (((int)this.startTimes[nextStartTimeIndex]) < curSeconds))
							{
								++this.nextStartTimeIndex;
							}
							if (this.nextStartTimeIndex >= this.startTimes.Count)
							{
								// next fire is back on the next day at the first start time (because we got a wrap)
								this.nextStartTimeIndex = 0;
							}
						}
					}
					this.userRegex = null;
					if ((this.parameters.ContainsKey(SUBKEY_USER_REGEX)) &&
						(this.parameters[SUBKEY_USER_REGEX].Length > 0))
					{
						this.userRegex = new Regex(this.parameters[SUBKEY_USER_REGEX],
							RegexOptions.Compiled | RegexOptions.IgnoreCase);
					}
					this.machineRegex = null;
					if ((this.parameters.ContainsKey(SUBKEY_MACHINE_REGEX)) &&
						(this.parameters[SUBKEY_MACHINE_REGEX].Length > 0))
					{
						this.machineRegex = new Regex(this.parameters[SUBKEY_MACHINE_REGEX],
							RegexOptions.Compiled | RegexOptions.IgnoreCase);
					}
					this.verbosity = null;
					if ((this.parameters.ContainsKey(SUBKEY_VERBOSITY)) &&
						(this.parameters[SUBKEY_VERBOSITY].Length > 0))
					{
						this.verbosity = this.parameters[SUBKEY_VERBOSITY];
					}
				}
				catch (Exception exception)
				{
					// Any parse or load error leaves the container with a null task, so IsRelevant
					// returns false and it is skipped.
					this.scheduledTask = null;
					this.startTimes = null;
					this.userRegex = null;
					this.machineRegex = null;
					this.intervallSecs = 0;
					this.delaySecs = 0;
					this.verbosity = null;
					Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError(exception);
				}
			}

			/// <summary>
			/// Executes the task.
			/// </summary>
			public void Execute()
			{
				// Advancing the schedule happens before the running check, so an overlapping due
				// time is skipped rather than queued.
				this.lastExecute = DateTime.Now.Ticks;
				if (this.intervallSecs < 0)
				{
					// Moves to the next start time, wrapping to the first one after the last of
					// the day.
					nextStartTimeIndex++;
					if (this.nextStartTimeIndex >= this.startTimes.Count)
					{
						this.nextStartTimeIndex = 0;
					}
				}
				// Only one run per container at a time. The flag is set on the scheduler thread
				// and cleared on the task thread without locking.
				if (this.isRunning == false)
				{
					// We need to start in a differnt thread because we don't know how long will it take
					this.isRunning = true;
					BackgroundWorker taskWorker = new BackgroundWorker();
					taskWorker.DoWork += new DoWorkEventHandler(taskWorker_DoWork);
					taskWorker.RunWorkerAsync(this.scheduledTask);
				}
			}

			/// <summary>
			/// Tasks the worker_do work.
			/// </summary>
			/// <param name="sender">The sender.</param>
			/// <param name="doWorkEventArgs">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
			private void taskWorker_DoWork(object sender, DoWorkEventArgs doWorkEventArgs)
			{
				log?.Debug($"Executing task ({this.taskNumber}) - {this.scheduledTask.GetType().FullName}");
				try
				{
					if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = $"ColibriSchedulerTask-{this.scheduledTask.GetType().FullName}";
					Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

					if (this.scheduledTask.Execute())
					{
						// succeed
						if ((this.verbosity != null)
							&& (this.verbosity == VERBOSITY_ALL))
						{
							Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Information(
								"SCHEDULED_TASK_SUCCEEDED", this.taskNumber, this.scheduledTask.GetType().FullName);
						}
					}
					else
					{
						// failed
						if ((this.verbosity == null)
							|| (this.verbosity == VERBOSITY_FAILED)
							|| (this.verbosity == VERBOSITY_ALL))
						{
							Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.Information(
								"SCHEDULED_TASK_FAILED", this.taskNumber, this.scheduledTask.GetType().FullName);
						}
					}
				}
				catch (Exception exception)
				{
					Selratia.Ui.Message.Windows.MessageBoxHelper.Instance.FatalError(exception);
				}
				finally
				{
					log?.Debug($"Finished task ({this.taskNumber}) - {this.scheduledTask.GetType().FullName}");
					// Cleared in finally so a throwing task can still be run again at its next due
					// time.
					this.isRunning = false;
				}
			}

			/// <summary>
			/// Gets a value indicating whether this <see cref="ScheduledTaskContainer"/> is relevant.
			/// </summary>
			/// <value><c>true</c> if relevant; otherwise, <c>false</c>.</value>
			public bool IsRelevant
			{
				get
				{
					if (this.scheduledTask == null)
					{
						return false;
					}

					if (this.userRegex != null)
					{
						// The user ID is read once when containers are built, so a later user
						// change is not reflected until the next reconnect.
						string userID = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
						if (this.userRegex.Match(userID).Success == false)
						{
							return false;
						}
					}

					if ((this.machineRegex != null)
						&& (this.machineRegex.Match(Environment.MachineName).Success == false))
					{
						return false;
					}
					return true;
				}
			}

			/// <summary>
			/// Gets the next execute ticks.
			/// </summary>
			/// <value>The next execute ticks.</value>
			public long NextExecuteTicks
			{
				get
				{
					if (this.intervallSecs < 0)
					{
						// We must get the timespan for the next execute with the startTimes technique
						DateTime curTime = DateTime.Now;
						int curSeconds = curTime.Hour * 60 * 60 + curTime.Minute * 60 + curTime.Second;
						// Seconds until the selected start time; a time earlier than now wraps to
						// tomorrow. Example: start 06:00 (21600), now 22:00 (79200) -> −57600 +
						// 86400 = 28800 s.
						int nextSeconds = (int)this.startTimes[nextStartTimeIndex] - curSeconds;
						long sinceLastExecute = curTime.Ticks - this.lastExecute;
						if ((nextSeconds < 0)
							|| ((nextSeconds == 0) && (sinceLastExecute >= 0) && (sinceLastExecute < TimeSpan.TicksPerSecond)))
						{
							nextSeconds += 24 * 60 * 60;
						}
						return DateTime.Now.Ticks + (nextSeconds * 1000L * 1000L * 10L);
					}
					else
					{
						// We must get the timespan for the next execute with the delaySecs, intervallSeconds and lastExecute technique
						if (this.lastExecute == 0)
						{
							// Zero means "due immediately". The constructor always sets
							// lastExecute unless it failed, and a failed container is never
							// scheduled.
							return 0;
						}
						else
						{
							return (lastExecute + (intervallSecs * 1000L * 1000L * 10L));
						}
					}
				}
			}

			private readonly IScheduledTask scheduledTask;
			private readonly int intervallSecs;
			private readonly int delaySecs;
			private readonly List<int> startTimes;
			private readonly Regex userRegex;
			private readonly Regex machineRegex;
			private readonly string verbosity;
			private readonly IDictionary<string, string> parameters;
			private long lastExecute;
			private int nextStartTimeIndex;
			private readonly string taskNumber;
			private bool isRunning;
		}
		private readonly ICollection<ScheduledTaskContainer> scheduledTaskContainers;
		private BackgroundWorker backgroundWorker;
	}
}

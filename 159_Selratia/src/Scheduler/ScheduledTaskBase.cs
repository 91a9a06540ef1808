namespace Selratia.Scheduler
{
    using System;
    using System.Collections.Generic;
	using System.Diagnostics;

	/// <summary>
	/// A base class for all tasks which will be integrated into the colibriScheduler. Beside the overrides for handling
	/// asynchronous operations the properties colibriScheduler and parameters will be provided for all derived classes
    /// immediately after the ctor.
	/// </summary>
	public class ScheduledTaskBase : IScheduledTask
	{
		#region IScheduledTask Members

		/// <summary>
		/// Executes this scheduled task. Synchronous method!
		/// If it returns false the task has failed. This state is logged.
		/// True is returned on success.
		/// </summary>
		/// <value>True if upload is OK otherwise false.</value>
		public virtual bool Execute()
		{
			// Must be overridden by derived classes
			throw new NotSupportedException();
		}

		/// <summary>
		/// Pauses this scheduled task. !!! NO CURRENTLY USED BUT MADE AS PREPARATION !!!
		/// </summary>
		public virtual void Pause()
		{
			// Must be overridden by derived classes
			throw new NotSupportedException();
		}

		/// <summary>
		/// Resumes this scheduled task. !!! NO CURRENTLY USED BUT MADE AS PREPARATION !!!
		/// </summary>
		public virtual void Resume()
		{
			// Must be overridden by derived classes
			throw new NotSupportedException();
		}

		/// <summary>
		/// Cancels this scheduled task. Please do not assert that the task was cancelled when this function returns!!
		/// Use your own flags if you really need to know when the task is cancelled!
		/// !!! NO CURRENTLY USED BUT MADE AS PREPARATION !!!
		/// </summary>
		public virtual void Cancel()
		{
			// Must be overridden by derived classes
			throw new NotSupportedException();
		}

		/// <summary>
		/// A trigger for the task to know the ColibriScheduler.
		/// </summary>
		/// <value>The colibri scheduler.</value>
		public ColibriScheduler ColibriScheduler
		{
			[DebuggerStepThrough]
			get
			{
				return this.colibriScheduler;
			}
			[DebuggerStepThrough]
			set
			{
				this.colibriScheduler = value;
			}
		}

		/// <summary>
		/// Gets the parameters. Will be set always after creation. So, the scheduled class can't lack the
		/// arguments if needed and the scheduler can be very generic.
		/// </summary>
		/// <value>The parameters.</value>
		public virtual IDictionary<string, string> Parameters
		{
			[DebuggerStepThrough]
			get
			{
				return this.parameters;
			}
			[DebuggerStepThrough]
			set
			{
				this.parameters = value;
			}
		}

		#endregion

		private IDictionary<string, string> parameters;
		private ColibriScheduler colibriScheduler;
	}
}

namespace Selratia.Scheduler
{
    using System.Collections.Generic;

	/// <summary>
	/// A task the ColibriScheduler creates by type name and runs. The scheduler sets ColibriScheduler and
	/// Parameters right after creating it, then calls Execute when the task is due.
	/// </summary>
	public interface IScheduledTask
	{
		/// <summary>
		/// Executes the task synchronously. False means the task has failed (the scheduler logs it).
		/// </summary>
		bool Execute();

		/// <summary>
		/// Pauses the task.
		/// </summary>
		void Pause();

		/// <summary>
		/// Resumes a paused task.
		/// </summary>
		void Resume();

		/// <summary>
		/// Asks the task to cancel; it need not have stopped when this returns.
		/// </summary>
		void Cancel();

		/// <summary>
		/// The scheduler that runs this task.
		/// </summary>
		ColibriScheduler ColibriScheduler { get; set; }

		/// <summary>
		/// The task's parameters from the scheduler configuration.
		/// </summary>
		IDictionary<string, string> Parameters { get; set; }
	}
}

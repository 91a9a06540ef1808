/*
 * Extends the framework BackgroundWorker in two ways. SimpleBackgroundWorker lets a subclass
 * supply DoIt and start it with AsyncDoIt. The worker thread runs DoIt through the
 * CorrectDispatcher helper, logs any exception, and forwards completion to one handler supplied by
 * the caller. AbortableBackgroundWorker records the thread running its work and turns a
 * ThreadAbortException during the work into a cancelled result. BackgroundExecutionException is a
 * plain exception type with the usual constructors.
 */
namespace Selratia.Utils
{
	using System;
	using System.ComponentModel;
	using static Selratia.Framework.Architecture.SelratiaThreading;
	using System.Threading;
	using log4net;

	public abstract class SimpleBackgroundWorker : BackgroundWorker
	{
		/// <summary>
		/// Only the handler passed to the latest AsyncDoIt call is kept and invoked on completion.
		/// </summary>
		RunWorkerCompletedEventHandler runWorkerCompletedEventHandler;

        private static readonly ILog Log = LogManager.GetLogger(typeof(SimpleBackgroundWorker));

        public abstract void DoIt();

        /// <summary>
        /// Each call registers the handlers once, so calling it again on one instance runs them once
        /// per run.
        /// </summary>
        public void AsyncDoIt(RunWorkerCompletedEventHandler eventHandler)
        {
            runWorkerCompletedEventHandler = eventHandler;
            // Removing before adding keeps exactly one subscription of each handler however often
            // AsyncDoIt is called. RunWorkerAsync throws InvalidOperationException if the worker
            // is still busy.
            this.DoWork -= new DoWorkEventHandler(SimpleBackgroundWorker_DoWork);
            this.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(SimpleBackgroundWorker_RunWorkerCompleted);
            this.DoWork += new DoWorkEventHandler(SimpleBackgroundWorker_DoWork);
            this.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SimpleBackgroundWorker_RunWorkerCompleted);
            this.RunWorkerAsync();
        }

        private void SimpleBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
	            // The null check leaves an already named thread with its name; the priority is
	            // lowered each time.
	            if (Thread.CurrentThread.Name == null) Thread.CurrentThread.Name = "SimpleBackgroundWorker";
	            Thread.CurrentThread.Priority = ThreadPriority.BelowNormal;

                // Which thread actually executes DoIt depends on CorrectDispatcher.Invoke.
                // Exceptions are logged here and not rethrown, so the completion arguments carry
                // no Error.
                CorrectDispatcher.Invoke(() =>
	            {
		            DoIt(); 
	            });
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
            }
        }

        private void SimpleBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs runWorkerCompletedEventArgs)
        {
            runWorkerCompletedEventHandler?.Invoke(sender, runWorkerCompletedEventArgs);
        }
    }

	public class AbortableBackgroundWorker : BackgroundWorker
	{
		public static string vss_id = "$Id$";

		#region Abort Methoden
		/// <summary>
		/// The thread that raises DoWork is recorded. A ThreadAbortException during the work marks
		/// the event arguments as cancelled.
		/// </summary>
		protected override void OnDoWork(DoWorkEventArgs e)
		{
			workerThread = Thread.CurrentThread;
			try
			{
				base.OnDoWork(e);
			}
			catch (ThreadAbortException)
			{
				e.Cancel = true;
			}
		}
		public void Abort()
		{
			if (workerThread != null)
			{
				workerThread = null;
			}
		}

		#endregion

		#region FieldsProperties
		private Thread workerThread;

		#endregion
	}
	public class BackgroundExecutionException : Exception
	{
		public BackgroundExecutionException()
		{
		}
		public BackgroundExecutionException(string message)
			: base(message)
		{
		}
		public BackgroundExecutionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
        /// <summary>
        /// The inner exception's message becomes this exception's message, so a null inner
        /// exception throws NullReferenceException during construction.
        /// </summary>
        public BackgroundExecutionException(Exception innerException)
            : base(innerException.Message, innerException)
        {
        }
	}
}

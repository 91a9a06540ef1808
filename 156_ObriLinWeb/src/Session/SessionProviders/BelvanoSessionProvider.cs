/*
 * Base for session stores: subclasses supply existence, load, save and delete, and this class
 * builds session stopping on top of them. StopSession optionally cancels running commands, runs
 * the application model's OnSessionStop on a background task, disposes the model and removes the
 * stored session. Failures are logged rather than thrown.
 */
using ObriLin.Core.Logging;
using System;
using System.Threading.Tasks;

namespace ObriLin.Web.Session.SessionProviders
{
	public abstract class BelvanoSessionProvider : ISessionProvider
	{
		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(BelvanoSessionProvider));

		public abstract bool SessionExists(string sessionId);
		public abstract ISessionContainer LoadSession(string sessionId);
		public abstract void CacheSession(string sessionId, ISessionContainer controller);
		protected abstract void DeleteSession(string sessionId);
		public abstract void DeleteAllSessions();
		public abstract int NumSessions();

		/// <summary>
		/// The stored session is deleted right away, without waiting for the background stop logic
		/// or disposal to finish.
		/// </summary>
		public void StopSession(string sessionId, bool executeApplicationStopLogic = true, bool cancelCommandExecution = true)
		{
			try
			{
				if (!SessionExists(sessionId))
				{
					if (Logger.IsDebugEnabled())
					{
						Logger.Debug("Attempted to delete a session which does not exist any longer.");
					}
					return;
				}

				var container = LoadSession(sessionId);
				if (container != null)
				{
					// Commands are cancelled before the session's stop logic runs; disposal
					// follows the stop logic.
					if (!executeApplicationStopLogic)
					{
						this.EnsureSessionDisposed(container, cancelCommandExecution);
					}
					else
					{
						if (cancelCommandExecution)
						{
							container.CancelCommandExecution();
						}

						// Runs after the cancellation above, so the disposal that follows skips a
						// second cancel.
						Task.Factory.StartNew(() =>
						{
							try
							{
								container.ApplicationModel.OnSessionStop();
							}
							catch (Exception e)
							{
								Logger.Error("Exception while trying to execute OnSessionStop()", e);
							}

							this.EnsureSessionDisposed(container, false);
						});
					}
				}

				DeleteSession(sessionId);
			}
			catch (Exception e)
			{
				Logger.Error("Exception while trying to stop the session", e);
			}
		}

		/// <summary>
		/// Null containers and models already marked disposed are skipped; disposal itself runs on
		/// a background task and its errors are only logged.
		/// </summary>
		protected void EnsureSessionDisposed(ISessionContainer container, bool cancelCommandExecution = true)
		{
			if (container != null)
			{
				if (cancelCommandExecution)
				{
					container.CancelCommandExecution();
				}

				if (!container.ApplicationModel.Disposed)
				{
					Task.Factory.StartNew(() =>
					{
						try
						{
							container.ApplicationModel.Dispose();
						}
						catch (Exception e)
						{
							Logger.Error("Exception while trying to execute Dispose on application-model()", e);
						}
					});
				}
			}
		}

		protected static void CheckConsistency(string sessionId, ISessionContainer container)
		{
			_ = container.SessionId != sessionId;
		}
	}
}

/*
 * Stores each session as a JSON file named after its session id in one directory, created on
 * construction if missing. Loads and saves go through the base class serializer under an instance
 * lock. Loading runs OnSessionLoad on the restored model and logs its errors. Disposing the
 * provider deletes every file in the directory.
 */
using System;
using System.IO;

using ObriLin.Core.Logging;

namespace ObriLin.Web.Session.SessionProviders
{
	public class SessionProviderFiles : SessionProviderJsonStream, IDisposable
	{
		/// <summary>
		/// Directory where the session files are stored
		/// </summary>
		private readonly string sessionDir;

		private readonly object lockObject = new object();

		private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(SessionProviderFiles));

		public SessionProviderFiles(string sessionDir)
		{
			ArgumentNullException.ThrowIfNull(sessionDir, nameof(sessionDir));
			
			if (!Directory.Exists(sessionDir))
			{
				Directory.CreateDirectory(sessionDir);
			}

			this.sessionDir = sessionDir;
		}

		/// <summary>
		/// For id "abc" and directory "/s" this yields "/s/abc.session".
		/// </summary>
		private string GetSessionName(string sessionId)
		{
			return Path.Combine(sessionDir, sessionId + ".session");
		}

		public override bool SessionExists(string sessionId)
		{
			return File.Exists(GetSessionName(sessionId));
		}

		public override ISessionContainer LoadSession(string sessionId)
		{
			lock (lockObject)
			{
				// FileMode.Open throws if the file does not exist, so the session must be known to
				// exist.
				using var fileStream = new FileStream(GetSessionName(sessionId), FileMode.Open);
				var container = ReadSessionStream(fileStream);

				try
				{
					// Load hook failures are logged and the container is still returned.
					container.ApplicationModel.OnSessionLoad();
				}
				catch (Exception e)
				{
					Logger.Error("Error while trying to execute OnSessionLoad on application-model", e);
				}

				return container;
			}
		}

		public override void CacheSession(string sessionId, ISessionContainer container)
		{
			CheckConsistency(sessionId, container);
			lock (lockObject)
			{
				string sessionName = GetSessionName(sessionId);

				// Serialized to memory first, so a failed serialization leaves the stored file intact.
				using var memoryStream = new MemoryStream();
				WriteSessionStream(container, memoryStream);

				// File.Create truncates an existing file, and Flush(true) asks the OS to write
				// through to disk.
				using var fileStream = File.Create(sessionName);
				memoryStream.WriteTo(fileStream);
				fileStream.Flush(true);
			}
		}

		protected override void DeleteSession(string sessionId)
		{
			lock (lockObject)
			{
				var sessionName = GetSessionName(sessionId);
				if (File.Exists(sessionName))
				{
					File.Delete(sessionName);
				}
			}
		}

		/// <summary>
		/// Deletes every file in the directory, not only .session files, and takes no instance
		/// lock.
		/// </summary>
		public override void DeleteAllSessions()
		{
			var dirInfo = new DirectoryInfo(sessionDir);
			foreach (var file in dirInfo.GetFiles())
			{
				file.Delete();
			}
		}

		/// <summary>
		/// Counts all files in the directory, whatever their extension.
		/// </summary>
		public override int NumSessions()
		{
			var dirInfo = new DirectoryInfo(sessionDir);
			return dirInfo.GetFiles().Length;
		}

		public void Dispose()
		{
			DeleteAllSessions();
		}

		public static void Use(string sessionDir)
		{
			ApplicationDefinition.SetSessionProvider<SessionProviderFiles>(sessionDir);
		}
	}
}

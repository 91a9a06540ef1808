/*
 * Returns a new random GUID in its default hyphenated 36-character form on every call, independent
 * of earlier ids.
 */
using System;

namespace ObriLin.Core.Session.IdProvider
{
	/// <summary>
	/// Session id generator which uses GUIDs.
	/// </summary>
	public class SessionIdGeneratorGuid : ISessionIdGenerator
	{
		/// <summary>
		/// Creates a unique session id by using GUIDs (<see cref="Guid"/>).
		/// </summary>
		/// <returns>A session id.</returns>
		public string CreateUniqueSessionId()
		{
			return Guid.NewGuid().ToString();
		}
	}
}

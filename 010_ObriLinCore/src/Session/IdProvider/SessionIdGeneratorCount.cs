/*
 * Hands out "0", "1", "2" and so on from a per-instance counter, so ids are unique only among ids
 * from the same instance.
 */
namespace ObriLin.Core.Session.IdProvider
{
	/// <summary>
	/// Session id generator which uses an incremented number.
	/// </summary>
	public class SessionIdGeneratorCount : ISessionIdGenerator
	{
		private int count = 0;

		/// <summary>
		/// Creates a unique session id by using an incremented number.
		/// </summary>
		/// <returns>A session id.</returns>
		public string CreateUniqueSessionId()
		{
			string number = count.ToString();
			count++;
			return number;
		}
	}
}

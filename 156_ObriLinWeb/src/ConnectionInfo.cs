/*
 * Wraps a connection id string as an IConnectionInfo, and two instances are equal when their ids
 * match.
 */
using ObriLin.Core.Sync;

namespace ObriLin.Web
{
    internal class ConnectionInfo : IConnectionInfo
    {
        public string ConnectionId { get; private set; }

        public ConnectionInfo(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public bool Equals(ConnectionInfo other)
        {
            return ConnectionId.Equals(other.ConnectionId);
        }

        /// <summary>
        /// Null, or any other IConnectionInfo implementation, compares unequal even when it carries
        /// the same id.
        /// </summary>
        public bool Equals(IConnectionInfo other)
        {
            var otherInfo = other as ConnectionInfo;
            if (otherInfo != null && ConnectionId == otherInfo.ConnectionId)
            {
                return true;
            }
            return false;
        }
    }
}

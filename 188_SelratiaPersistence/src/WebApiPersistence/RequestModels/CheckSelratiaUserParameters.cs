/*
 * Immutable request body for checking a user; JsonProperty on the get-only properties makes
 * Newtonsoft.Json write UserId, Password and DefaultTimeout, set only through the constructor.
 */
using Newtonsoft.Json;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class CheckSelratiaUserParameters
    {
        public CheckSelratiaUserParameters(
            string userId,
            string password,
            int defaultTimeout)
        {
            UserId = userId;
            Password = password;
            DefaultTimeout = defaultTimeout;
        }

        [JsonProperty()]
        public string UserId { get; }

        [JsonProperty()]
        public string Password { get; }

        [JsonProperty()]
        public int DefaultTimeout { get; }
    }
}

/*
 * Generates session IDs from 32 secure random bytes encoded as unpadded Base64url: 256 bits at 6
 * bits per character round up to 43 URL-safe characters.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;

namespace Selratia.Auth.Adapters.Facades {
	public class SessionIdFactory : ISessionIdFactory {
		private readonly ISecureRandomGenerator secureRandomGenerator;

		public SessionIdFactory(ISecureRandomGenerator secureRandomGenerator) {
			this.secureRandomGenerator = secureRandomGenerator;
		}

		/// <summary>
		/// Creates a security token as string
		/// </summary>
		public string Create() {
			return secureRandomGenerator.RandomBytesBase64UrlEncoded(32);
		}
	}
}

/*
 * Builds session objects. Create issues a new random ID and stamps the current UTC time, while
 * CreateUpdated keeps the ID, principal and platform but replaces the creation date with now.
 * Because expiry is measured from that date, CreateUpdated is what extends a session's lifetime.
 */
using System;
using System.Security.Principal;
using Selratia.Auth.Entities.Session;

namespace Selratia.Auth.Adapters.Facades {

	public class SessionFactory : ISessionFactory {
		private readonly ISessionIdFactory sessionIdFactory;
		private readonly IDateTimeFactory dateTimeFactory;

		public SessionFactory(ISessionIdFactory sessionIdFactory, IDateTimeFactory dateTimeFactory) {
			this.sessionIdFactory = sessionIdFactory;
			this.dateTimeFactory = dateTimeFactory;
		}

		public ISelratiaSession Create(IPrincipal principal, String platformId) {
			var sessionId = sessionIdFactory.Create();
			var creationDate = dateTimeFactory.UtcNow();

			return new ColibriSession(sessionId, principal, creationDate, platformId);
		}

		public ISelratiaSession CreateUpdated(ISelratiaSession selratiaSession) {
			var creationDate = dateTimeFactory.UtcNow();

			return new ColibriSession(selratiaSession.Id, selratiaSession.Principal, creationDate, selratiaSession.PlatformId);
		}
	}
}

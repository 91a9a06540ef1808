/*
 * Holds the rich client's session id in a static field, so all instances share it; null is stored
 * as an empty string.
 */
using Selratia.Domain.Interfaces.Biz.AppState;

namespace Selratia.Services.Legacy.Auth;

public class RichClientColibriSessionIdProvider : IColibriSessionIdProvider
{
   record RcSession(string Session);

   static RcSession currentSession = new RcSession("");

   public string SessionId
   {
      get => currentSession.Session;
      set => currentSession = new RcSession(value ?? "");
   }
}

/*
 * Builds the claims principal for the calculation server. It holds a fixed set of user-group
 * claims, the groups currently reported by the injected group keeper, and a fixed user name. The
 * principal is rebuilt from those sources on every read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Selratia.Biz.AppState;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Services.Legacy.Auth;

public class CalcServerColibriClaimsPrincipalProvider(ICalcServerGroupKeeper calcServerGroupKeeper)
   : SelratiaClaimsPrincipalProviderBase
{
   private const string CalcServerUserName = "CalculationServer";

   private readonly System.Guid[] userGroupsForCalcServer =
   [
      USER_GROUP.Default,
      USER_GROUP.Administrator,
      USER_GROUP.Expert,
      USER_GROUP.Standard
   ];

   private ClaimsPrincipal? claimsPrincipal;

   public override ClaimsPrincipal ClaimsPrincipal
   {
      get
      {
         // The four fixed groups come first, so the calculation server always has them, whatever
         // the keeper returns.
         IReadOnlyCollection<Claim> calcServerUserGroupsClaim = userGroupsForCalcServer
            .Select(i => CreateGroupClaim(i)).ToList();
         // Groups are not de-duplicated, so a group that is both fixed and current appears twice.
         List<Claim> userGroupClaims = calcServerGroupKeeper.GetCurrentColibriGroups()
            .Select(i => CreateGroupClaim(i)).ToList();
         List<Claim> claims = [];
         claims.AddRange(calcServerUserGroupsClaim);
         claims.AddRange(userGroupClaims);
         claims.Add(new Claim(ClaimsIdentity.DefaultNameClaimType, CalcServerUserName));
         // The identity is built without an authentication type, so its IsAuthenticated is false.
         return new ClaimsPrincipal(new ClaimsIdentity(claims));
      }
      set => claimsPrincipal = value;
   }

   static Claim CreateGroupClaim(System.Guid i)
   {
      // This URI is the standard value of ClaimTypes.GroupSid, and the claim value is the GUID in
      // its default string form.
      return new Claim("http://schemas.microsoft.com/ws/2008/06/identity/claims/groupsid", i.ToString());
   }
}

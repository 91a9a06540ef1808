/*
 * Supplies the rich client's claims principal and lets a license type switch narrow its role
 * claims. The base principal is static and so shared by all instances. If none has been set, it
 * comes from the null-principal factory. When a switch is active, the role claims are cut down to
 * the permissions granted by both the base principal and the switch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Selratia.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Permissions;

namespace Selratia.Services.Legacy.Auth;

public class ColibriRichClientClaimsPrincipalProvider : SelratiaClaimsPrincipalProviderBase, IColibriRichClientLicenseTypeSwitcher
{
   private INullPrincipalFactory nullPrincipalFactory;
   /// <summary>
   /// Static, like ActiveLicenseType, so a principal set through one instance is seen by every
   /// instance.
   /// </summary>
   private static ClaimsPrincipal? claimsPrincipal;

   public ColibriRichClientClaimsPrincipalProvider(INullPrincipalFactory nullPrincipalFactory)
   {
      this.nullPrincipalFactory = nullPrincipalFactory;
   }

   static ILicenseTypeSwitch? ActiveLicenseType { get; set; }

   public bool SwitchActive => ActiveLicenseType != null;

   public void SwitchTo(ILicenseTypeSwitch licenseTypeSwitch)
   {
      ActiveLicenseType = licenseTypeSwitch;
   }

   public override ClaimsPrincipal ClaimsPrincipal
   {
      get
      {
         // While nothing has been set, each read calls the factory again; the result is not
         // stored.
         var cp = claimsPrincipal ?? CreateEmptyClaimsPrincipal();
         if (!SwitchActive)
         {
            return cp;
         }

         // A switch is active here, so the ?? [] applies only if GetPermissions itself returns
         // null.
         IReadOnlyCollection<Permission> activePermissions = ActiveLicenseType?.GetPermissions() ?? [];
         return new ClaimsPrincipal(GetActivePermissions(cp, activePermissions));
      }
      set => claimsPrincipal = value;
   }

   private ClaimsPrincipal CreateEmptyClaimsPrincipal()
   {
      return nullPrincipalFactory.CreateNullPrincipal();
   }

   /// <summary>
   /// Keeps every non-role claim and keeps only the role claims whose permission id is in both
   /// inputs. For example, base roles {A, B} with switch permissions {B, C} give a single role
   /// claim B.
   /// </summary>
   public static ClaimsIdentity GetActivePermissions(ClaimsPrincipal basePrincipal,
      IReadOnlyCollection<Permission> activeLicenseSwitchPermissions)
   {
      var baseClaims = basePrincipal.Claims.Where(i => i.Type != ClaimTypes.Role).ToList();
      var permitedClaims = basePrincipal.Claims.Where(i => i.Type == ClaimTypes.Role).ToList();
      var activeClaims = activeLicenseSwitchPermissions.Select(i => new Claim(ClaimTypes.Role, i.Id)).ToList();

      List<Claim> combinedClaims = [];
      combinedClaims.AddRange(baseClaims);
      // Both sides are keyed by the id found through Permission.GetPermissionItem, so a claim
      // value is matched by what it resolves to, not by its raw text.
      var joinedPermissions = activeClaims.Join(permitedClaims, i => (Permission.GetPermissionItem(i.Value)?.Id ?? string.Empty),
         j => (Permission.GetPermissionItem(j.Value)?.Id ?? string.Empty),
         (l, r) => new Claim(ClaimTypes.Role, Permission.GetPermissionItem(l.Value)?.Id ?? string.Empty)).ToList();
      combinedClaims.AddRange(joinedPermissions);
      return new ClaimsIdentity(combinedClaims);
   }
}

/*
 * Builds the principal used before anyone has logged in. Its permissions are the fixed Colibri
 * defaults, cut down to the ones the current licence grants. The permission set goes into an
 * identity from a claims identity factory resolved through the DI container. Every other argument
 * to that factory is an empty string or collection, null, false or default.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Selratia.Auth.Adapters.Facades;
using Selratia.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Licensing.Abstractions;
using Selratia.Permissions;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Services.Legacy.Auth;

public class NullPrincipalFactory : INullPrincipalFactory
{
   private readonly ILicenseManager licenseManager;
   private readonly IAppType appType;

   public NullPrincipalFactory(ILicenseManager licenseManager, IAppType appType)
   {
      this.licenseManager = licenseManager;
      this.appType = appType;
   }

   /// <summary>
   /// The result depends on the licence and the app type at the time of the call, and a new
   /// principal is built on each call.
   /// </summary>
   public ClaimsPrincipal CreateNullPrincipal()
   {
      var licensePermissions = licenseManager.GetLicensePermissions();
      var nullPrincipalPermissions = GetNullPrincipalPermissions();
      var combinedPermissions = CombinePermissions(nullPrincipalPermissions, licensePermissions);
      var claimsIdentity = DiContainer.CreateScoped<IClaimsIdentityFactory>()
         .CreateClaimsIdentity("", "", new Dictionary<System.Guid, string>(), combinedPermissions, null, false,
            new List<System.Tuple<IDictionary<System.Guid, string>, string>>(), "", "", null, default, null, null);
      return new ClaimsPrincipal(claimsIdentity);
   }

   /// <summary>
   /// Keeps only the user permissions that the licence also lists. For example, {CONNECT, TINT}
   /// against a licence of {TINT, X} gives {TINT}.
   /// </summary>
   private ISet<string> CombinePermissions(IEnumerable<string> userPermissionList, IEnumerable<string> licensePermissions)
   {
      HashSet<string> allowedPermissions = [];
      allowedPermissions.UnionWith(userPermissionList);
      // The HashSet uses the default case-sensitive string comparison. The license permission
      // strings must therefore match the upper-case ids produced below exactly.
      allowedPermissions.IntersectWith(licensePermissions);
      return allowedPermissions;
   }

   IEnumerable<string> GetNullPrincipalPermissions()
   {
      ISet<string> setAllowedPermissions = new HashSet<string>();
      // For an app that is not Colibri the set is empty, so the intersection and the principal's
      // permission set are empty as well.
      if (!appType.IsColibri)
      {
         return setAllowedPermissions;
      }

      setAllowedPermissions.Add(Permission.ConnectAllowed.Id);
      setAllowedPermissions.Add(Permission.RemoteConnectAllowed.Id);
      setAllowedPermissions.Add(Permission.CreateDbAllowed.Id);
      setAllowedPermissions.Add(Permission.ExitApplicationAllowed.Id);
      setAllowedPermissions.Add(Permission.CanW.Id);
      setAllowedPermissions.Add(Permission.DispenserConfigAllowed.Id);
      setAllowedPermissions.Add(Permission.TintingAllowed.Id);
      setAllowedPermissions.Add(Permission.ReportTemplateEdit.Id);
      setAllowedPermissions.Add(Permission.LicenseType.Id);
      // The ids are converted to upper case with ToUpperInvariant before they are compared with
      // the license permissions.
      return setAllowedPermissions.Select(i => i.ToUpperInvariant());
   }
}

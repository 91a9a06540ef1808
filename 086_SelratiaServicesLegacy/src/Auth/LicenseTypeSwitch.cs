/*
 * Defines a fixed set of named license types, one per licence plus a None entry. Each one carries
 * the permissions granted by that licence's modules. Every instance registers itself by display
 * name in a static dictionary as it is built. All lists those entries and FromName looks one up,
 * so switching code can move between licences by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Services;
using Selratia.Licensing.Entities;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;

namespace Selratia.Services.Legacy.Auth;

public class LicenseTypeSwitch : ILicenseTypeSwitch
{
   /// <summary>
   /// Static fields are initialised in the order they appear, so this dictionary must stay above
   /// the static instances. They add themselves to it in their constructors.
   /// </summary>
   private static readonly Dictionary<string, LicenseTypeSwitch> Dictionary = new Dictionary<string, LicenseTypeSwitch>();
   private readonly HashSet<System.Guid> permissionOids = [];

   private LicenseTypeSwitch(ColibriLicenseType? licenseType)
   {
      if (licenseType != null)
      {
         // The permission strings of all modules are parsed as GUIDs and merged into one set, so a
         // permission shared by several modules is counted once. A string that is not a valid GUID
         // makes Guid.Parse throw during static initialisation.
         permissionOids.UnionWith(licenseType.Modules.SelectMany(i => i.Permissions).Select(j => System.Guid.Parse(j)));
         this.Permissions = permissionOids.Select(Permission.GetPermissionItemByOid).ToList();
         // Dictionary.Add throws if two license types share a display name, which would make the
         // type's static initialisation fail.
         Dictionary.Add(licenseType.DisplayName, this);
         Name = licenseType.DisplayName;
      }
      else
      {
         // The None entry has no permissions and is keyed by the localized NONE literal as read
         // when the type is initialised.
         Name = LiteralsResx.NONE;
         Dictionary.Add(LiteralsResx.NONE, this);
         this.Permissions = [];
      }
   }

   IReadOnlyCollection<Permission> Permissions { get; }
   public string Name { get; }

   public IReadOnlyCollection<Permission> GetPermissions()
   {
      return this.Permissions;
   }

   public override string ToString()
   {
      return this.Name;
   }

   public static readonly LicenseTypeSwitch None = new LicenseTypeSwitch(null);
   public static readonly LicenseTypeSwitch ColorMatchExpert = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchExpert);
   public static readonly LicenseTypeSwitch ColorMatchStandard = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchStandard);
   public static readonly LicenseTypeSwitch ColorMatchLight = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchLite);
   public static readonly LicenseTypeSwitch ColorMatchBasic = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchBasic);
   public static readonly LicenseTypeSwitch ColorMatchBasicChina = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchBasicChina);
   public static readonly LicenseTypeSwitch ColorQualityExpert = new LicenseTypeSwitch(ColibriLicenseType.ColorQualityExpert);
   public static readonly LicenseTypeSwitch ColorQualityStandard = new LicenseTypeSwitch(ColibriLicenseType.ColorQualityStandard);
   public static readonly LicenseTypeSwitch ColorQualityBasic = new LicenseTypeSwitch(ColibriLicenseType.ColorQualityBasic);
   public static readonly LicenseTypeSwitch ColorQualityLiteChina = new LicenseTypeSwitch(ColibriLicenseType.ColorQualityLiteChina);
   public static readonly LicenseTypeSwitch ColorViewer = new LicenseTypeSwitch(ColibriLicenseType.ColorViewer);
   public static readonly LicenseTypeSwitch ColorTint = new LicenseTypeSwitch(ColibriLicenseType.ColorTint);
   public static readonly LicenseTypeSwitch ColorMatchInkSuite = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchInkSuite);
   public static readonly LicenseTypeSwitch ColorMatchInkStandard = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchInkStandard);
   public static readonly LicenseTypeSwitch ColorMatchInkBasic = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchInkBasic);
   public static readonly LicenseTypeSwitch ColorMatchInkLite = new LicenseTypeSwitch(ColibriLicenseType.ColorMatchInkLite);
   public static readonly LicenseTypeSwitch ColorQualityQcCorrectPrint = new LicenseTypeSwitch(ColibriLicenseType.ColorQualityQcCorrectPrint);
   public static readonly LicenseTypeSwitch ColorQualityPrintStandard = new LicenseTypeSwitch(ColibriLicenseType.ColorQualityPrintStandard);
   public static readonly LicenseTypeSwitch ColorQualityPrintBasic = new LicenseTypeSwitch(ColibriLicenseType.ColorQualityPrintBasic);

   /// <summary>
   /// Returns the dictionary's value collection directly, in the order of registration.
   /// </summary>
   public static IReadOnlyCollection<ILicenseTypeSwitch> All => Dictionary.Values;

   public static ILicenseTypeSwitch FromName(string? name)
   {
      // A null name is looked up as the empty string, and any name not registered throws a general
      // Exception.
      if (!Dictionary.TryGetValue(name ?? "", out var value))
      {
         throw new Exception($"License type '{name}' not found.");
      }

      return value;
   }
}

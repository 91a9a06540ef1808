/*
 * Wraps a loaded license data set and answers questions about it, mostly by reading the first row
 * of its License, Limits and Issuer tables. LicenseStatus, LicensePath, LicenseFile and the
 * test-period values are set from outside. Two optional filter sets narrow the answers:
 * PermissionFilter is intersected with the granted permission ids, and SpectroSupplierFilter is
 * checked first in IsDriverLicensed. Granted permissions combine the ids stored in the file with
 * every known permission whose SinceVersion is newer than the license version. Driver checks
 * compare supplier names only after reducing them to lower-case letters. Every member rereads
 * LicenseFile, so assigning a new data set changes all results at once.
 */
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Localization;
using Selratia.Licensing.Services;
using Selratia.Permissions;
using Semver;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Selratia.Licensing.Entities
{
    /// <summary>
    /// Contains the content of a license file. It can be loaded from a file
    /// using the AccessManager.
    /// </summary>
    public class SelratiaDeviceLicense : ISelratiaDeviceLicense
    {
        /// <summary>
        /// Returns the license status reason in the current language.
        /// </summary>
        public string LocalizedLicenseStatusReason => LicenseStatusService.GetLocalizedReason(LicenseStatus);

        /// <summary>
        /// Gets/sets the LicenseStatus.
        /// </summary>
        public LicenseStatus LicenseStatus { get; set; } = LicenseStatus.InvalidNoLicenseFileFound;
        
        /// <summary>
        /// The <see cref="LicenseType"/> as defined in the current license file.
        /// </summary>
        public LicenseType LicenseType => (LicenseType)(LicenseFile?.License[0]?.LicenseType ?? 0);


        /// <summary>
        /// License file path. May be null if no license file was located or found.
        /// </summary>
        public string LicensePath { get; set; }

        /// <summary>
        /// License file as loaded from file system, or same as <see cref="LicenseXml"/>.
        /// </summary>
        public SelratiaLicenseFileDS LicenseFile { get; set; }
        

        /// <summary>
        /// License file status.
        /// </summary>
        public LicenseFileStatus LicenseFileStatus { get; set; }


        /// <summary>
        /// Determines whether this isTimeBased.
        /// </summary>
        /// <returns>.</returns>
        public bool IsTimeBased 
        {
            get
            {
                // With no LicenseFile this reports true; otherwise only an expiration in year 9999
                // gives false, and any other year, earlier or later, gives true.
                if (LicenseFile == null) 
                    return true;

                // Expiration date is always set.
                return LicenseFile.Limits[0]?.ExpirationDate.Year != 9999;
            }
        }


        /// <summary>
        /// Gets or sets the available permission filter. May be null if
        /// no filter present. The license manager cannot be used to filter
        /// permission changes since the license manager can not be aware of
        /// permissions after initialization. Therefore no permissions
        /// unknown at the time of the creation of the license
        /// manager can be filtered, the filter must be set after initialization.
        /// </summary>
        /// <seealso cref="GetLicensePermissions"/>
        public ISet<string> PermissionFilter { get; set; }


        /// <summary>
        /// Gets or sets the available spectrophotometer suppliers filter. May be null if
        /// no filter.
        /// </summary>
        /// <seealso cref="GetLicensePermissions"/>
        public ISet<string> SpectroSupplierFilter { get; set; }


        /// <summary>
        /// Gets the time left until the user interface will be blocked.
        /// </summary>
        public TimeSpan RemainingTestPeriod { get; set; }


        
        /// <summary>
        /// Gets or sets the remaining test percent (how much of the test time is remaining).
        /// </summary>
        public double RemainingTestPeriodPercent { get; set; } = 100;


        /// <summary>
        /// Gets a list of allowed database servers.
        /// </summary>
        public IEnumerable<ILicenseAllowedDbConnection> AllowedDbConnections()
        {
            // A new list is built on every call, so callers may change the result without touching
            // the license, and each call rereads the data set.
            IList<ILicenseAllowedDbConnection> ret = new List<ILicenseAllowedDbConnection>();
            // No license file or no Connection table gives an empty list, which
            // RestrictAllowedConnections reads as false.
            if (LicenseFile?.Connection == null)
                return ret;

            foreach (SelratiaLicenseFileDS.ConnectionRow connection in LicenseFile.Connection)
            {
                // Each Connection row is copied field by field, keeping the row order of the
                // table.
                ret.Add(new LicenseAllowedDbConnection()
                {
                    Server = connection.Server,
                        Catalog = connection.Catalog,
                        ConnectViaAds = connection.ConnectViaADS
                });

            }
            return ret;
        }
    

        /// <summary>
        /// Raised if this license restricts allowed connections (see database license).
        /// </summary>
        public bool RestrictAllowedConnections
        {
            get
            {
                // Builds the whole list through AllowedDbConnections on every access and is true
                // as soon as it holds one row.
                return AllowedDbConnections().Any();
            }
        }


        /// <summary>
        /// Gets a list of allowed spectro suppliers.
        /// </summary>
        public IEnumerable<ILicenseAllowedDriverSupplier> AllowedDriverSuppliers()
        {
            // A new list per call, built the same way as AllowedDbConnections.
            IList<ILicenseAllowedDriverSupplier> ret = new List<ILicenseAllowedDriverSupplier>();
            // No license file or no Driver table gives an empty list.
            if (LicenseFile?.Driver == null)
                return ret;

            foreach (SelratiaLicenseFileDS.DriverRow driver in LicenseFile.Driver)
            {
                // The numeric DriverType column is cast directly to LicenseDriverType, so a number
                // with no named member passes through as an unnamed enum value.
                ret.Add(new LicenseAllowedDriverSupplier()
                {
                    LicenseDriverType = (LicenseDriverType)driver.DriverType,
                    SupplierName = driver.SupplierName
                });

            }
            return ret;
        }


        /// <summary>
        /// Gets the company name set in the license.
        /// </summary>
        public string Company =>  LicenseFile?.License[0].Company;


        /// <summary>
        /// Gets the contact person name set in the license.
        /// </summary>
        public string Contact => LicenseFile?.License[0].Contact;


        /// <summary>
        /// Gets the contact person email set in the license.
        /// </summary>
        public string Email => LicenseFile?.License[0].Email;


        /// <summary>
        /// The machine name set in the current license.
        /// </summary>
        public string MachineName => LicenseFile?.License[0]?.MachineName;


        /// <summary>
        /// The LicenseName1, typically on the form SPECTRO:COLORQUALITY set in the current license.
        /// LicenseName1 represents the first of many possible Permission Group names for
        /// the current license.
        /// </summary>
        public string LicenseName1 =>  LicenseFile?.License[0]?.LicenseName1;


        /// <summary>
        /// The LicenseName2 typically on the form SPECTRO:COLORQUALITY set in the current license.
        /// LicenseName2 represents the second of many possible Permission Group names for
        /// the current license.
        /// </summary>
        public string LicenseName2 =>  LicenseFile?.License[0]?.LicenseName2;


        /// <summary>
        /// The LicenseName3 typically on the form SPECTRO:COLORQUALITY set in the current license.
        /// LicenseName3 represents the third of many possible Permission Group names for
        /// the current license.
        /// </summary>
        public string LicenseName3 =>  LicenseFile?.License[0]?.LicenseName3;


        /// <summary>
        /// The LicenseID set in the current license.
        /// </summary>
        public string LicenseId =>  LicenseFile?.License[0]?.LicenseID;


        /// <summary>
        /// The LicenseID1 legacy. This is one of the two installation IDs for legacy licenses.
        /// </summary>
        public string LicenseId1Legacy =>  LicenseFile?.License[0]?.LicenseID1Legacy;


        /// <summary>
        /// The LicenseID1. This is one of the two installation IDs.
        /// </summary>
        public string LicenseId1 =>  LicenseFile?.License[0]?.LicenseID1;


        /// <summary>
        /// The LicenseID2. This is one of the two installation IDs.
        /// </summary>
        public string LicenseId2 =>  LicenseFile?.License[0]?.LicenseID2;


        /// <summary>
        /// The TestLicenseID set in the current license.
        /// </summary>
        public string TestLicenseId =>  LicenseFile?.License[0]?.TestLicenseID;


        /// <summary>
        /// The tolerance level set in the current license, or 0 if none is set.
        /// </summary>
        public int ToleranceLevel =>  LicenseFile?.License[0]?.ToleranceLevel ?? 0;
    
        
        /// <summary>
        /// The minimum acceptable/installable version, must be equal or greater.
        /// </summary>
        public SemVersion MinVersion => MajorMinorPatch(LicenseFile?.Limits[0]?.MinVersion);


        /// <summary>
        /// The maximum allowed/installable version, must be equal or less.
        /// </summary>
        public SemVersion MaxVersion => MajorMinorPatch(LicenseFile?.Limits[0]?.MaxVersion);


        /// <summary>
        /// The maximum number of recipes allowed in this instance.
        /// </summary>
        public long MaxRecipes => LicenseFile?.Limits[0]?.MaxRecipes ?? 0;


        /// <summary>
        /// The maximum number of startups (program runs) allowed in this instance. Historical usage, 'Uptime' has taken over.
        /// </summary>
        public long MaxStartups => LicenseFile?.Limits[0]?.MaxStartups ?? 0;


        /// <summary>
        /// The maximum amount of "uptime" in seconds (time actually executing) before locking down the user interface.
        /// </summary>
        public long MaxUpTime => LicenseFile?.Limits[0]?.MaxUpTime ?? 0;


        /// <summary>
        /// The date and time not to be exceeded.
        /// </summary>
        public DateTime ExpirationDate => LicenseFile?.Limits[0]?.ExpirationDate ?? new DateTime(1970, 1, 1);


        /// <summary>
        /// The value set for AlBeRe in this instance, or the empty string (or
        /// null) if none set. AlBeRe can contain letters ("Al", "Be" or "Re").
        /// </summary>
        public string AlBeRe => LicenseFile?.Limits[0]?.AlBeRe;


        /// <summary>
        /// The issuer date.
        /// </summary>
        public DateTime IssuerDate => LicenseFile?.Issuer[0]?.Date ?? new DateTime(1970, 1, 1);


        /// <summary>
        /// The issuer name.
        /// </summary>
        public string IssuerName => LicenseFile?.Issuer[0]?.Name;


        /// <summary>
        /// The machine name of the issuer machine.
        /// </summary>
        public string IssuerMachine => LicenseFile?.Issuer[0]?.Machine;


        /// <summary>
        /// Converts version string to semantic version object with 
        /// only 3 numbers (major.minor.patch).
        /// </summary>
        /// <param name="versionString">Version string, e.g. 3.5.1</param>
        /// <returns>The semantic version object.</returns>
        private static SemVersion MajorMinorPatch(string versionString)
        {
            var numbers = versionString.Split('.');
            return new SemVersion(
                        int.Parse(numbers[0]),
                        int.Parse(numbers[1]),
                        int.Parse(numbers[2])
            );
        }


        /// <summary>
        /// Returns the set LicenseVersion, or a default 3.0 if the version is not set (empty).
        /// </summary>
        /// <returns>.</returns>
        public string LicenseVersion 
        {
            get 
            {
                // An empty or missing LicenseVersion falls back to "3.0", which
                // GetLicensePermissions then parses to decide which permissions are newer than the
                // license.
                return (LicenseFile?.License[0]?.LicenseVersion?.Length > 0) ?
                    LicenseFile?.License[0]?.LicenseVersion : "3.0";
            }
        }


        /// <summary>
        /// Returns all permission group names present in the license file. This list will not
        /// be affected by the current PermissionFilter. Please see (<see cref="PermissionGroup"/>)
        /// for information about permission groups.
        /// </summary>
        /// <returns>.</returns>
        public ISet<string> GetPermissionGroupNames()
        {
            // A HashSet, so a group named in more than one column is returned once.
            ISet<string> ret = new HashSet<string>();
            // The three columns are joined with commas before splitting, so each column may itself
            // hold a comma-separated list, and a null column adds only an empty entry, e.g. "A,
            // B", null and "C" split into "A", " B", "" and "C".
            string[] groupNames = (LicenseName1 + "," + LicenseName2 + "," + LicenseName3).Split(',');

            foreach (string name1 in groupNames)
            {
                // Trimming first lets the length test drop entries that came from null or blank
                // columns and from doubled commas.
                string name = name1.Trim();
                if (name.Length <= 0)
                    continue;

                // Only names that PermissionGroup resolves are kept, and the group's own Name is
                // stored rather than the text from the file, so unknown names are skipped
                // silently.
                var permGroup = PermissionGroup.GetPermissionGroupByName(name);
                if (permGroup != null)
                {
                    ret.Add(permGroup.Name);
                }
            }
            return ret;
        }


        /// <summary>
        /// Returns localized string containing 'display name' of license (Computer|User)
        /// </summary>
        /// <returns>license for string.</returns>
        public string LicenseFor(IDeploymentTypeProvider deploymentType)
        {
            // ClickOnce deployments report the current user name from Environment, all others the
            // computer name, each after a localized label and a colon.
            if (deploymentType.IsClickOnce)
            {
                return Literals.USER + ": " + Environment.UserName;
            }
            else
            {
                return Literals.COMPUTER + ": " + Environment.MachineName;
            }
        }  


        /// <summary>
        /// Returns the value set for AlBeRe in this instance, with backwards compatible
        /// naming convention. See AlBeRe for documentation.
        /// </summary>
        /// <returns>the AlBeRe.</returns>
        public string Abr => LicenseFile?.Limits[0]?.AlBeRe;


        /// <summary>
        /// Returns the set of permission ids granted by this license.
        /// </summary>
        public ISet<string> GetLicensePermissions()
        {
            ISet<string> ret = new HashSet<string>();
            // Ids stored in the Permission table come first; a missing table only skips this step.
            if (LicenseFile?.Permission != null)
            {
                // Ids are set in the license file
                foreach (SelratiaLicenseFileDS.PermissionRow permission in LicenseFile.Permission)
                {
                    ret.Add(permission.Permission_OID);
                }
            }

            // Check for new license permissions since license was issued.
            double version = double.Parse(LicenseVersion, NumberFormatInfo.InvariantInfo);
            // LicenseVersion is parsed with invariant culture, so "3.0" reads as 3 on every
            // machine; each known permission whose SinceVersion parses higher is added, e.g. a 3.0
            // license gains a permission with SinceVersion "3.1" but not one with "3.0". Versions
            // compare as decimals, so "3.10" counts the same as "3.1".
            foreach (var permission in Permission.GetAllPermissions())
            {
                if (double.Parse(permission.SinceVersion, NumberFormatInfo.InvariantInfo) > version)
                {
                    // This must be a permission added AFTER the license was issued.
                    ret.Add(permission.Id);
                }
            }

            // Always intersect with filter if one is set.
            if (PermissionFilter != null)
            {
                // The filter is applied after both sources are merged, so it also removes
                // permissions that were added only through SinceVersion; a null filter leaves the
                // set as is.
                ret.IntersectWith(PermissionFilter);
            }
            return ret;
        }


        /// <summary>
        /// Check if the user has a specific permission
        /// </summary>
        /// <param name="permission">The <see cref="Permission"/> to check for.</param>
        /// <returns><c>true</c> if this instance has the provided permission.</returns>
        public bool HasPermission(Permission permission)
        {
            // Rebuilds the whole permission set on each call, so a changed filter or license file
            // takes effect at once.
            return GetLicensePermissions().Contains(permission.Id);
        }


        /// <summary>
        /// Clears the permission filter and the spectro supplier filter. Use at your own risk.
        /// </summary>
        public void ClearFilter()
        {
            // Afterwards GetLicensePermissions and IsDriverLicensed report the license contents
            // without any narrowing.
            PermissionFilter = null;
            SpectroSupplierFilter = null;
        }


        /// <summary>
        /// Return the internal xml for this license.
        /// Warning: Editing or changing the license column values might have unexpected results.
        /// </summary>
        /// <returns>the Xml.</returns>
        public string LicenseXml
        {
            get
            {
                // The data set is written to a new stream and its bytes are decoded as UTF-8; with
                // no LicenseFile nothing is written and the result is an empty string.
                MemoryStream memoryStream = new MemoryStream();
                LicenseFile?.WriteXml(memoryStream);
                return Encoding.UTF8.GetString(memoryStream.ToArray());
            }
        }


        /// <summary>
        /// Checks if a driver type and supplier name match any row in the list of allowed drivers.
        /// If the allowed list of drivers is empty, all drivers are allowed.
        /// </summary>
        /// <param name="licenseDriverType">The driver type.</param>
        /// <param name="supplierName">Name of the supplier.</param>
        /// <returns>if the driver is licensed.</returns>
        public bool IsDriverLicensed(LicenseDriverType licenseDriverType, string supplierName)
        {
            // The supplier filter comes first and tests the raw supplierName with the set's own
            // comparison, before any normalization, so a filter entry must match the caller's
            // spelling.
            if (SpectroSupplierFilter != null &&
                !SpectroSupplierFilter.Contains(supplierName))
                return false;

            // An existing but empty Driver table allows every driver. With no LicenseFile the left
            // side is null, which does not equal 0, so control goes on to the null check below and
            // returns false.
            if (LicenseFile?.Driver?.Count == 0)
                return true;

            // Both sides are reduced by MakeCommon, so e.g. "Ab-Cd 2" from the caller and "abcd"
            // in the file compare equal.
            supplierName = MakeCommon(supplierName);
            if (LicenseFile?.Driver == null)
                return false;

            foreach (SelratiaLicenseFileDS.DriverRow driver in LicenseFile.Driver)
            {
                string supplierNameComplient = MakeCommon(driver.SupplierName);

                // A row matches only when its numeric DriverType equals the requested type and the
                // normalized names are equal; the first match ends the search.
                if (driver.DriverType == (int)licenseDriverType && supplierNameComplient == supplierName)
                {
                    return true;
                }
            }
            // Rows exist, but none has both the requested type and the same normalized name.
            return false;
        }


        /// <summary>
        /// Keeps only characters for which char.IsLetter is true, so non-ASCII letters stay, then
        /// lowercases them with the current culture. A name with no letters at all, e.g. "1234",
        /// becomes the fixed fallback word below, so any two names without letters compare equal.
        /// </summary>
        private static string MakeCommon(string supplierName)
        {
            var sb = new StringBuilder(supplierName.Length);
            foreach (char x in supplierName)
            {
                if (char.IsLetter(x))
                {
                    sb.Append(x);
                }
            }
            supplierName = sb.ToString().ToLower();

            // Compatible with all types of Spectro devices.
            if (supplierName.Length == 0)
            {
                supplierName = "cyvavo";
            }
            return supplierName;
        }
    
        
        /// <summary>
        /// Returns the driver list for specified license type. this list will not
        /// be affected by the current DriverFilter.
        /// </summary>
        /// <param name="licenseDriverType">The license driver type.</param>
        /// <returns>the list.</returns>
        public string GetDriversStringList(LicenseDriverType licenseDriverType)
        {
            // An empty Driver table returns at once. When LicenseFile is null the null-conditional
            // yields null rather than 0, so control reaches the null check below, which also
            // returns an empty string.
            if (LicenseFile?.Driver.Count == 0)
            {
                return "";
            }

            var ret = new StringBuilder();
            string comma = "";
            if (LicenseFile?.Driver == null)
                return ret.ToString();

            foreach (SelratiaLicenseFileDS.DriverRow driver in LicenseFile.Driver)
            {
                // Only rows of the requested type are listed, in table order, with the raw
                // supplier names.
                if (driver.DriverType == (int)licenseDriverType)
                {
                    // The separator is written before every item except the first, e.g. suppliers
                    // A and B give "A, B".
                    ret.Append(comma);
                    ret.Append(driver.SupplierName);
                    comma = ", ";
                }
            }
            return ret.ToString();
        }
    }
}

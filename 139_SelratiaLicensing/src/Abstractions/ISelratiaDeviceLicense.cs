/*
 * Only the status, path and remaining-test-period members can be set, so validation results can be
 * written onto the licence after it is loaded. Everything else is read-only, from the identity
 * strings to the version bounds and expiry. Permissions, allowed connections and driver licensing
 * are queried through methods.
 */
using System;
using System.Collections.Generic;
using Selratia.Permissions;
using Semver;

namespace Selratia.Licensing.Abstractions;

/// <summary>
/// A loaded licence file with the result of its validation.
/// </summary>
public interface ISelratiaDeviceLicense
{
    LicenseStatus LicenseStatus { get; set; }
    LicenseFileStatus LicenseFileStatus { get; set; }
    LicenseType LicenseType { get; }
    string LicensePath { get; set; }
    string LocalizedLicenseStatusReason { get; }
    bool IsTimeBased { get; }
    /// <summary>
    /// The remaining test period is kept twice, once as a TimeSpan and once as a percentage, and
    /// the two can be set separately.
    /// </summary>
    TimeSpan RemainingTestPeriod { get; set; }
    double RemainingTestPeriodPercent { get; set; }
    IEnumerable<ILicenseAllowedDbConnection> AllowedDbConnections();
    bool RestrictAllowedConnections { get; }
    string Company { get; }
    string Contact { get; }
    string LicenseName1 { get; }
    string LicenseName2 { get; }
    string LicenseName3 { get; }
    string LicenseId { get; }
    string LicenseId1Legacy { get; }
    string LicenseId1 { get; }
    string LicenseId2 { get; }
    string TestLicenseId { get; }
    int ToleranceLevel { get; }
    SemVersion MinVersion { get; }
    SemVersion MaxVersion { get; }
    DateTime ExpirationDate { get; }
    string AlBeRe { get; }
    string Abr { get; }
    DateTime IssuerDate { get; }
    string LicenseVersion { get; }
    string LicenseXml { get; }
    /// <summary>
    /// Takes the deployment type provider, so the licence string can differ between deployments.
    /// </summary>
    string LicenseFor(IDeploymentTypeProvider deploymentType);
    ISet<string> GetLicensePermissions();
    bool HasPermission(Permission permission);
    /// <summary>
    /// Driver licensing is checked per driver type and supplier name, and GetDriversStringList
    /// returns a single string for a whole driver type.
    /// </summary>
    bool IsDriverLicensed(LicenseDriverType licenseDriverType, string supplierName);
    string GetDriversStringList(LicenseDriverType licenseDriverType);
}

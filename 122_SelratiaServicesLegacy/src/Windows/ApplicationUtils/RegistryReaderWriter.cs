/*
 * Exposes the licence registration and usage counters of the running program through one lazily
 * created shared instance. Every member forwards directly to a LicenseRegistryReaderWriter, which
 * receives the program's version and deployment type once, at construction.
 */
using System;
using Selratia.Domain.Interfaces.Services;
using Selratia.Licensing.Services;
using Selratia.Services.ApplicationUtils;

namespace Selratia.Services.Legacy.ApplicationUtils;

/// <summary>
/// The licence registration and usage counters of this version, kept in the registry by
/// LicenseRegistryReaderWriter for the running program's version and deployment type.
/// </summary>
public sealed class RegistryReaderWriter : IRegistryReaderWriter
{
    /// <summary>
    /// Lazy&lt;T&gt; with its default mode runs the factory at most once, even when several threads
    /// read Instance at the same time.
    /// </summary>
    private static readonly Lazy<RegistryReaderWriter> Lazy = new(() => new RegistryReaderWriter());

    public static RegistryReaderWriter Instance => Lazy.Value;

    private readonly LicenseRegistryReaderWriter registry;

    private RegistryReaderWriter()
    {
        // The version and deployment type are supplied only here, so every later call works with
        // the values fixed when the instance was built.
        registry = LicenseRegistryReaderWriter.Instance(new VersionHelper(), new DeploymentTypeProvider());
    }

    /// <summary>
    /// The members from here on add no logic; results, side effects and exceptions are exactly
    /// those of the wrapped registry object.
    /// </summary>
    public bool IsFirstRequest => registry.IsFirstRequest;
    public bool IsExistingLastUsageTimeStamp => registry.IsExistingLastUsageTimeStamp;
    public void CreateNewRequest() => registry.CreateNewRequest();
    public void UpdateExistingRequest() => registry.UpdateExistingRequest();
    public bool InstallTestLicense() => registry.InstallTestLicense();
    public bool InstallPermanentLicense() => registry.InstallPermanentLicense();
    public void InitTestLicense(DateTime registrationDateTime) => registry.InitTestLicense(registrationDateTime);
    public DateTime RegistrationDateTime => registry.RegistrationDateTime;
    public void UpdateLastUsageTimeStamp() => registry.UpdateLastUsageTimeStamp();
    public void IncrementRecipeCounter() => registry.IncrementRecipeCounter();
    public long IncrementStartupCounter() => registry.IncrementStartupCounter();
    public void AddTotalUpTime(long upTime) => registry.AddTotalUpTime(upTime);
    public DateTime LastUsageTimeStamp => registry.LastUsageTimeStamp;
    public string TestLicenseId => registry.TestLicenseId;
    public string LicenseId2 => registry.LicenseId2;
    public bool IsPermanentLicenseInUseForThisVersion => registry.IsPermanentLicenseInUseForThisVersion;
    public bool IsLicenseForThisVersionInstalled => registry.IsLicenseForThisVersionInstalled;
}

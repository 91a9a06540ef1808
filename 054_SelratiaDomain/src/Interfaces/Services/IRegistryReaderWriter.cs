/*
 * Declares persisted licensing and usage state. It covers creating or updating a request,
 * installing a test or permanent license, and initializing the test license from a registration
 * time. It also keeps counters for recipes, startups and total up-time, plus read-only timestamps,
 * license ids and flags for the license of this version.
 */
using System;

namespace Selratia.Domain.Interfaces.Services;

public interface IRegistryReaderWriter
{
    bool IsFirstRequest { get; }
    bool IsExistingLastUsageTimeStamp { get; }
    void CreateNewRequest();
    void UpdateExistingRequest();
    bool InstallTestLicense();
    bool InstallPermanentLicense();
    void InitTestLicense(DateTime registrationDateTime);
    DateTime RegistrationDateTime { get; }
    void UpdateLastUsageTimeStamp();
    void IncrementRecipeCounter();
    long IncrementStartupCounter();
    void AddTotalUpTime(long upTime);
    DateTime LastUsageTimeStamp { get; }
    string TestLicenseId { get; }
    string LicenseId2 { get; }
    bool IsPermanentLicenseInUseForThisVersion { get; }
    bool IsLicenseForThisVersionInstalled { get; }
}

/*
 * Finds, reads and verifies a signed license text, then checks it against the machine, the black
 * lists, the product version, the requested license type and, for time-based licenses, the clock
 * and stored registry data. LoadAndValidate is the entry point. It calls Load, which picks a
 * location (ClickOnce storage, the file the registry names, or a probe of both standard names) and
 * reads it from a URL or a file. The static parser then cuts out the data and signature blocks and
 * verifies them. The result carries a LicenseFileStatus, and LoadAndValidate then sets
 * LicenseStatus, stopping at the first check that fails. The registry reader-writer is shared
 * state: probing can record which license is installed, and validation updates its timestamps.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Selratia.Framework;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Entities;
using Selratia.Licensing.Logging;
using Microsoft.Extensions.Logging;

namespace Selratia.Licensing.Services;

/// <summary>
/// Each instance builds its own black lists, paths and logger from the given providers, while the
/// machine profile and the registry reader-writer come from their Instance methods.
/// </summary>
public class LicenseLoader
{
    private readonly IDeploymentTypeProvider deploymentTypeProvider;
    private readonly IColibriVersionProvider versionProvider;
    /// <summary>
    /// Holds which license kind is installed, its LicenseId2, the test license ID and the
    /// registration and last-usage timestamps that the time-based checks read and update.
    /// </summary>
    private readonly LicenseRegistryReaderWriter registryReaderWriter;
    private readonly LicensingPaths paths;
    private readonly HardwareBlackList hardwareBlackList;
    private readonly LicenseBlackList licenseBlackList;
    private readonly MachineProfile machineProfile;
    private readonly IColibriLicensingHttpClient httpClient;
    private readonly ILogger log;
    public LicenseLoader(
        IColibriVersionProvider versionProvider, IDeploymentTypeProvider deploymentTypeProvider,
        ISessionTypeProvider sessionTypeProvider, IColibriLicensingHttpClient httpClient
        )
    {
        this.versionProvider = versionProvider;
        this.deploymentTypeProvider = deploymentTypeProvider;
        this.httpClient = httpClient;
        hardwareBlackList = new HardwareBlackList();
        // Only the license black list receives the HTTP client; the hardware black list is built
        // without arguments.
        licenseBlackList = new LicenseBlackList(versionProvider, deploymentTypeProvider, sessionTypeProvider, httpClient);
        machineProfile = MachineProfile.Instance();
        registryReaderWriter = LicenseRegistryReaderWriter.Instance(versionProvider, deploymentTypeProvider);
        paths = new LicensingPaths(versionProvider, deploymentTypeProvider, sessionTypeProvider, true);
        log = LicensingLogging.CreateLogger<LicenseLoader>();
    }

    /// <summary>
    /// Loads the specific license from a licenseLocation (valid URL, otherwise a filename) applies to finding a standard license. After this,
    /// the license is ready for use in the application.
    /// </summary>
    public ISelratiaDeviceLicense Load(LicenseType licType, string licenseLocation = null)
    {
        // Blocks the caller until the async load finishes. Running it through Task.Run means the
        // awaited download resumes on a pool thread rather than on the caller's context. An
        // exception from LoadAsync, such as a failed download, reaches the caller wrapped in an
        // AggregateException through Result.
        return Task.Run(async () => { return await LoadAsync(licType, licenseLocation); }).Result;
    }

    /// <summary>
    /// Loads the specific license from a licenseLocation (valid URL, otherwise a filename) applies to finding a standard license. After this,
    /// the license is ready for use in the application.
    /// If no license is found, then the Path to the (clickOnce) user application folder is returned.
    /// </summary>
    private async Task<ISelratiaDeviceLicense> LoadAsync(LicenseType licType, string licenseLocation = null)
    {
        // Starts from an empty license, so a location that cannot be resolved still yields an
        // object whose LicenseFile is null.
        var ret = new SelratiaDeviceLicense();
        ret.LicenseFile = null;
        ret.LicensePath = null;
        string alternativeClickOnceAppDataLocation = null;
        if (licenseLocation == null) // This is only the ClickOnce case.
        {
            // ClickOnce has two candidates: the standard path is tried first, and the AppData copy
            // is read only if that yields no parsed license.
            if (deploymentTypeProvider.IsClickOnce)
            {
                if (licType == LicenseType.Emeas)
                {
                    licenseLocation = paths.GetStandardLicenseFileNamePath("eMeas.license");
                    alternativeClickOnceAppDataLocation =                            //AppData(Roaming)
                        paths.GetStandardLicenseFileNamePathForClickOnceInstalledLicenses("eMeas.license");
                }
                else
                {
                    licenseLocation = paths.GetStandardLicenseFileNamePath("selratia.license"); //IsolatedStorage
                    alternativeClickOnceAppDataLocation =                                 //AppData(Roaming)
                        paths.GetStandardLicenseFileNamePathForClickOnceInstalledLicenses("selratia.license");
                }
            }
            else // normal case - no ClickOnce
            {
                // we need to get the license location dynamic
                // first try: use the one registered in the registry
                if (registryReaderWriter.IsLicenseForThisVersionInstalled)
                {
                    // The registry tells whether the permanent or the test license is in use for
                    // this version, which picks the file name.
                    licenseLocation =
                        paths.GetStandardLicenseFileNamePath(registryReaderWriter.IsPermanentLicenseInUseForThisVersion
                            ? "Selratia.license"
                            : "SelratiaTest.license");
                }
                else // second try: if not there use a smart selection of the license.
                {
                    // The probe may return null, in which case nothing is read and the empty
                    // license is returned with a null path.
                    licenseLocation = GetLocationOfExistingLicense(licType);
                }
            }
        }

        if (licenseLocation != null)
        {
            // A location starting with "http" (which also covers "https") or "ftp" is downloaded
            // as bytes; anything else is treated as a file path. Both routes parse with
            // acceptOldSignature false.
            if (licenseLocation.StartsWith("http") || licenseLocation.StartsWith("ftp"))
            {
                ret = Load(await httpClient.GetByteArrayAsync(licenseLocation), false);
            }
            else
            {
                ret = LoadFromFilePrivate(licenseLocation);
            }
        }

        // On success LicensePath is replaced by the standard license folder from paths,
        // overwriting the file name set while loading.
        if (ret.LicenseFile != null)
        {
            ret.LicensePath = paths.LicensePath;
            return ret;
        }

        // if no license file is found, we will return the Path to the (clickOnce) user application folder.
        if (!String.IsNullOrEmpty(alternativeClickOnceAppDataLocation))
        {
            // The fallback copy reports the ClickOnce user folder as its path; if it also fails,
            // the path is cleared just below.
            ret = LoadFromFilePrivate(alternativeClickOnceAppDataLocation);
            ret.LicensePath = paths.LocalUserClickOnceLicensePath;
        }

        if (ret.LicenseFile == null)
        {
            // if no license file can be found, we clear in this case the license path.
            ret.LicensePath = null;
        }

        return ret;
    }

    /// <summary>
    /// Loads the specific license from a string.
    /// </summary>
    public static SelratiaDeviceLicense LoadFromString(string text)
    {
        // Unlike the file and URL routes, string input is parsed with acceptOldSignature true, so
        // a failed signature check does not stop parsing. "Memory" marks the source as
        // LicensePath.
        var ret = Load(System.Text.Encoding.UTF8.GetBytes(text), true);
        ret.LicensePath = "Memory";
        return ret;
    }

    /// <summary>
    /// Loads the specific license from a license file path. After this,
    /// the license is ready for use in the application.
    /// </summary>
    public static SelratiaDeviceLicense LoadFromFile(string fileName, bool acceptOldSignature = false) =>
        LoadFromFilePrivate(fileName, acceptOldSignature);

    /// <summary>
    /// A missing file gives FileNotFound without throwing. Open or read errors become
    /// VerificationFailed. Parse failures are already turned into a status inside Load, so on
    /// return LicensePath is the given file name, whatever the status.
    /// </summary>
    private static SelratiaDeviceLicense LoadFromFilePrivate(string fileName, bool acceptOldSignature = false)
    {
        var logger = LicensingLogging.CreateLogger<LicenseLoader>();
        var ret = new SelratiaDeviceLicense();

        try
        {
            if (!File.Exists(fileName))
            {
                ret.LicenseFileStatus = LicenseFileStatus.FileNotFound;
                return ret;
            }
            var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The whole file is read into one buffer sized by its length before decoding.
            var fsLen = (int)fs.Length;
            var bytearray = new byte[fsLen];
            fs.ReadExactly(bytearray, 0, fsLen);
            fs.Close();
            ret = Load(bytearray, acceptOldSignature);
            ret.LicensePath = fileName;
            logger.LogInformation("License loaded from {FileName}", fileName);
        }
        catch (Exception exc)
        {
            logger.LogInformation(exc, "Load License file failed!");
            ret.LicenseFileStatus = LicenseFileStatus.VerificationFailed;
        }

        return ret;
    }

    /// <summary>
    /// Decodes the bytes as UTF-8 and parses them; any exception, including a null array, becomes
    /// VerificationFailed instead of propagating.
    /// </summary>
    private static SelratiaDeviceLicense Load(byte[] byteArray, bool acceptOldSignature)
    {
        var logger = LicensingLogging.CreateLogger<LicenseLoader>();
        var ret = new SelratiaDeviceLicense();
        try
        {
            var fileContent = System.Text.Encoding.UTF8.GetString(byteArray, 0, byteArray.Length);
            return Load(ret, fileContent, acceptOldSignature);
        }
        catch (Exception exc)
        {
            logger.LogInformation(exc, "Load License file failed!");
            ret.LicenseFileStatus = LicenseFileStatus.VerificationFailed;
        }

        return ret;
    }
    /// <summary>
    /// Loads the specific license from the content of a license file. After this,
    /// the license is ready for use in the application.
    /// </summary>
    public static SelratiaDeviceLicense LoadFromFileContent(string fileContent)
    {
        var ret = new SelratiaDeviceLicense();
        try
        {
            // Uses acceptOldSignature false, so content with a bad signature returns
            // VerificationFailed with no LicenseFile.
            return Load(ret, fileContent, false);
        }
        catch (Exception exc)
        {
            LicensingLogging.CreateLogger<LicenseLoader>().LogInformation(exc, "Load License file failed!");
            ret.LicenseFileStatus = LicenseFileStatus.VerificationFailed;
        }

        return ret;
    }

    /// <summary>
    /// The core parser fills the given license object and reports the outcome only through
    /// LicenseFileStatus; every exception is caught here.
    /// </summary>
    private static SelratiaDeviceLicense Load(SelratiaDeviceLicense ret, string fileContent, bool acceptOldSignature)
    {
        var logger = LicensingLogging.CreateLogger<LicenseLoader>();
        try
        {
            // LastIndexOf takes the last occurrence of each marker. The data block is the text
            // between the end of the begin marker (20 characters) and the start of the end marker.
            // For example, begin at 0 and end at 120 gives Substring(20, 100). If the end marker
            // is missing, the length goes negative, Substring throws, and the catch reports
            // VerificationFailed.
            int pos1Data = fileContent.LastIndexOf("-----BEGIN-DATABLOCK", StringComparison.Ordinal);
            int pos2Data = fileContent.LastIndexOf("-----END-DATABLOCK", StringComparison.Ordinal);

            string dataBlock = fileContent.Substring(
                pos1Data + "-----BEGIN-DATABLOCK".Length,
                pos2Data - pos1Data - "-----BEGIN-DATABLOCK".Length);
            // The signature block is cut out the same way, using its own marker pair.
            pos1Data = fileContent.LastIndexOf("-----BEGIN-SIGNATURE", StringComparison.Ordinal);
            pos2Data = fileContent.LastIndexOf("-----END-SIGNATURE", StringComparison.Ordinal);
            string signature = fileContent.Substring(pos1Data + "-----BEGIN-SIGNATURE".Length,
                pos2Data - pos1Data - "-----BEGIN-SIGNATURE".Length);
            var keyPublic = new KeyStorePublic();

            var encrypter = new AsymmetricEncrypter();
            // The signature is checked over the data block text exactly as cut, before Base64
            // decoding. When verification fails and acceptOldSignature is true, parsing continues
            // anyway.
            if (!encrypter.IsVerified(keyPublic.TryGetPublicLicenseKey(), dataBlock, signature))
            {
                if (!acceptOldSignature)
                {
                    ret.LicenseFileStatus = LicenseFileStatus.VerificationFailed;
                    return ret;
                }
            }

            // The data block is Base64 text. Invalid Base64 throws FormatException, which ends as
            // VerificationFailed.
            byte[] bArr = Convert.FromBase64String(dataBlock);
            ret.LicenseFile = new SelratiaLicenseFileDS();

            var microsoftStreamStream = new MemoryStream();
            microsoftStreamStream.Write(bArr, 0, bArr.Length);
            // The stream is rewound after writing; otherwise ReadXml would start at the end and
            // read nothing.
            microsoftStreamStream.Seek(0, SeekOrigin.Begin);
            ret.LicenseFile.ReadXml(microsoftStreamStream);
            // Ok is set only after ReadXml has completed without throwing.
            ret.LicenseFileStatus = LicenseFileStatus.Ok;
        }
        catch (Exception exc)
        {
            logger.LogInformation(exc, "Load License file failed!");
            ret.LicenseFileStatus = LicenseFileStatus.VerificationFailed;
        }

        return ret;
    }

    /*
     * this method tries to find an existing license file to return the path or NULL if not found.
     * the following rules are applied for locations to search for:
     *  1. Location of the selratia.license in IsolatedStorage
     *  2. Location of the selratiaTest.license in IsolatedStorage
     */
    private string GetLocationOfExistingLicense(LicenseType licType)
    {
        // Both standard candidates are fully validated with the requested type. A path is returned
        // only when exactly one of them is valid, and the registry then records that choice. When
        // both or neither are valid, the result is null.
        var fullName = paths.GetStandardLicenseFileNamePath("Selratia.license");
        var fullTestName = paths.GetStandardLicenseFileNamePath("SelratiaTest.license");
        bool permanentIsOk = LoadAndValidate(licType, fullName).LicenseStatus == LicenseStatus.Ok;

        if (LoadAndValidate(licType, fullTestName).LicenseStatus == LicenseStatus.Ok)
        {
            if (!permanentIsOk)
            {
                // we found a test license, so we use it and save it to registry.
                registryReaderWriter.InstallTestLicense();
                return fullTestName;
            }
        }
        else if (permanentIsOk) // when no test license was found but permanent license, then we use it.
        {
            registryReaderWriter.InstallPermanentLicense();
            return fullName;
        }

        return null;
    }

    /// <summary>
    /// Checks whether the path of the given license is the application path.
    /// </summary>
    /// <returns> Returns true if the license path equals the application path, else false </returns>
    public bool AreClickOnceApplicationAndLicensePathsTheSame(ISelratiaDeviceLicense selratiaDeviceLicense)
    {
        // Uses ordinary string equality, which is ordinal and case-sensitive, so any difference in
        // case or a trailing separator makes it false.
        return selratiaDeviceLicense.LicensePath == paths.ApplicationPath;
    }

    /// <summary>
    /// Loads a license and validates it against the machine, the black lists, the version, the license type and the expiration date.
    /// </summary>
    public ISelratiaDeviceLicense LoadAndValidate(LicenseType licenseType, string licenseFileName,
        string licenseLocation = null)
    {
        // Status == Ok is the only case where the use of the license is permitted.
        ISelratiaDeviceLicense license = new SelratiaDeviceLicense();
        // The machine black list is checked before any file is read, so a listed machine never
        // loads a license.
        if (hardwareBlackList.IsOnBlackList())
        {
            log.LogInformation("Licensing failed, reason: BL");
            license.LicenseStatus = LicenseStatus.BlackListMachine;
            return license;
        }

        // An explicit file name takes precedence over licenseLocation; with neither given, Load
        // resolves the location itself.
        if (licenseFileName != null)
        {
            license = Load(licenseType, licenseFileName);
        }
        else
        {
            if (!string.IsNullOrEmpty(licenseLocation)) // When someone wants to use other file.                          
                license = Load(licenseType, licenseLocation);
            else // Else use the Clickonce or Local Way to Get File
                license = Load(licenseType);
        }

        // A file-level failure returns with LicenseStatus left as initialized; callers have to
        // look at LicenseFileStatus for the reason.
        if (license.LicenseFileStatus != LicenseFileStatus.Ok)
        {
            log.LogInformation("Loading of license file failed, reason: {Reason}", license.LicenseFileStatus);
            return license;
        }

        if (!deploymentTypeProvider.IsClickOnce)
        {
            // Outside ClickOnce, the license must carry the same LicenseId2 that the registry
            // stores.
            if (!license.LicenseId2.Equals(registryReaderWriter.LicenseId2))
            {
                log.LogInformation("Licensing failed, reason: L - LicenseID2 doesn't match or is not available");
                license.LicenseStatus = LicenseStatus.NotFound;
                return license;
            }
        }
        // Both IDs are looked up in the license black list; a hit reports the same status as a
        // listed machine.
        if (licenseBlackList.IsLicenseId2OnBlackList(license.LicenseId2))
        {
            log.LogInformation("Licensing failed, reason: BL");
            license.LicenseStatus = LicenseStatus.BlackListMachine;
            return license;
        }
        if (licenseBlackList.IsLicenseIdOnBlackList(license.LicenseId))
        {
            log.LogInformation("Licensing failed, reason: BL");
            license.LicenseStatus = LicenseStatus.BlackListMachine;
            return license;
        }

        log.LogInformation("License file successfully loaded.");

        // The hardware match is skipped only when all three hold: a ClickOnce deployment, a
        // license path equal to the application path, and LicenseId1 equal to the fixed dash
        // string.
        bool isHardwareMatchToBeChecked = true;

        // Skip the Hardware checking if ClickOnce scheme
        if (deploymentTypeProvider.IsClickOnce
            && AreClickOnceApplicationAndLicensePathsTheSame(license)
            && license.LicenseId1 == "-------------")
        {
            log.LogInformation("Licensing: Network Deployed");
            isHardwareMatchToBeChecked = false;

            //time-based license 
            if (!registryReaderWriter.IsExistingLastUsageTimeStamp)
            {
                //first starting: initialize history data
                if (license.IsTimeBased)
                {
                    // On the first start of a time-based license, when no last-usage timestamp
                    // exists yet, the registry history is started at the current UTC time.
                    registryReaderWriter.InitTestLicense(DateTime.UtcNow);
                }
            }
        }


        if (isHardwareMatchToBeChecked)
        {
            // try to match with new or legacy hash
            int iResNew = 10; /* max default value */
            // Both scores start at 10, so a comparison that throws counts as a mismatch unless the
            // tolerance is 10 or more.
            int iResLegacy = 10; /* max default value */

            try
            {
                iResLegacy = machineProfile.CompareHashToCurrentMachine(
                    license.LicenseId1Legacy,
                    s => log.LogWarning("LicenseCheck Legacy ID: {Message}", s));
            }
            catch (Exception exception)
            {
                log.LogInformation("LicenseCheck Legacy ID: {Message}", exception.Message);
            }

            try
            {
                iResNew = machineProfile.CompareHashToCurrentMachine(
                    license.LicenseId1,
                    s => log.LogWarning("LicenseCheck ID: {Message}", s));
            }
            catch (Exception exception)
            {
                log.LogInformation("LicenseCheck ID: {Message}", exception.Message);
            }

            // The check fails only when both hashes exceed the tolerance. For example, with
            // tolerance 2, legacy 10 (it threw) and new 1, the license passes.
            if (iResLegacy > license.ToleranceLevel
                && iResNew > license.ToleranceLevel)
            {
                log.LogInformation("LicenseID1Legacy: failed ({Tolerance} )", iResLegacy);
                log.LogInformation("LicenseID1: failed ({Tolerance} )", iResNew);
                license.LicenseStatus = LicenseStatus.LockingMachineChanged;
                return license;
            }
            log.LogInformation("LicenseID1: ok");
        }
        // everything ok so far: 

        // check for version

        bool isVersionValid = true;

        var version = versionProvider.SemVer;

        // Prerelease and metadata are stripped before the range check, and both bounds are
        // inclusive. For example, 2.3.0-beta is compared as 2.3.0 and passes against a minimum of
        // 2.3.0.
        var noPreReleaseVersion = version.WithoutPrereleaseOrMetadata();
        if(noPreReleaseVersion.CompareSortOrderTo(license.MinVersion) < 0)
        {
            isVersionValid = false;
            log.LogInformation("Licensing: version too old! (min: {MinVersion}, current: {CurrentVersion})", license.MinVersion, noPreReleaseVersion);
        }
        else if(noPreReleaseVersion.CompareSortOrderTo(license.MaxVersion) > 0)
        {
            isVersionValid = false;
            log.LogInformation("Licensing: version too new! (max: {MaxVersion}, current: {CurrentVersion})", license.MaxVersion, noPreReleaseVersion);
        }
                
        if (isVersionValid)
        {
            // The prerelease tag decides which letter AlBeRe must contain: A for alpha; B for
            // beta, gamma and bug-fix; R for release and release candidate.
            var vt = VersionType.GetVersionTypeFromString(version.Prerelease);

            isVersionValid = vt.Enum switch
            {
                VersionType.VersionTypeEnum.Alpha => license.AlBeRe.Contains('A'),
                VersionType.VersionTypeEnum.Beta => license.AlBeRe.Contains('B'),
                VersionType.VersionTypeEnum.Release => license.AlBeRe.Contains('R'),
                VersionType.VersionTypeEnum.ReleaseCandidate => license.AlBeRe.Contains('R'),
                VersionType.VersionTypeEnum.Gamma => license.AlBeRe.Contains('B'),
                VersionType.VersionTypeEnum.BugFix => license.AlBeRe.Contains('B'),
                _ => throw new InvalidEnumArgumentException("versionType", (int)vt.Enum, vt.Enum.GetType()) // this can never happen, because we have full enum range
            };
            if (isVersionValid == false)
            {
                log.LogInformation("Invalid License version type {VersionType}", version.Prerelease);
            }
        }

        if (isVersionValid == false)
        {
            log.LogInformation("Licensing: invalid version");
            // The reported status depends on the requested type, not on the loaded license's type.
            license.LicenseStatus = licenseType ==
                                    LicenseType.Emeas
                ? LicenseStatus.InvalidEmeasVersionNumber
                : LicenseStatus.InvalidVersionNumber;
            return license;
        }

        log.LogInformation("Licensing: version ok");


        // Check the License Type now
        if (licenseType != LicenseType.All)
        {
            // Every requested flag must be present in the license's type, and LicenseType.All
            // skips the check. For example, a request for Emeas fails against a license whose type
            // lacks that flag.
            if ((licenseType & license.LicenseType) != licenseType)
            {
                log.LogInformation("Licensing: Wrong license type");
                license.LicenseStatus = LicenseStatus.InvalidLicenseType;
                return license;
            }
        }

        log.LogInformation("Licensing: license type OK");

        // now everything is verified and ok
        if (!license.IsTimeBased)
        {
            // A license without an expiry is fully valid once it reaches this point.
            license.LicenseStatus = LicenseStatus.Ok;
            return license;
        }

        // Each failed time check sets the flag and overwrites the status, so when several fail the
        // last one in order decides the reason: tampered ID, expired, registration date, then time
        // running back.
        var licenseStatus = LicenseStatus.UnknownError;
        log.LogInformation("Time based license found ({ExpirationDate})", license.ExpirationDate);
            
        bool testLicenseTimedOut = false;
        try
        {
            // check time based license       
            // check if test license id equals registry's 
            string testLicenseIdReg = registryReaderWriter.TestLicenseId;
            if (isHardwareMatchToBeChecked)
            {
                // The test license ID is compared only when hardware matching applies. An ID that
                // is not a valid GUID throws and ends as GenericError.
                if (testLicenseIdReg == null ||
                    new Guid(testLicenseIdReg) != new Guid(license.TestLicenseId))
                {
                    testLicenseTimedOut = true;
                    licenseStatus = LicenseStatus.TestLicenseTampered;
                }
            }

            // is the current time over license's expiration date?
            if (DateTime.UtcNow > license.ExpirationDate)
            {
                testLicenseTimedOut = true;
                licenseStatus = LicenseStatus.TestLicenseExpired;
            }

            DateTime start = license.IssuerDate;

            // The percentage compares time left with the full span since issue. For example, a
            // 100-day license with 25 days left gives 25. The lower of this and any stored value
            // is kept, and it is clamped at 0 after expiry.
            var licensePeriod = license.ExpirationDate - start;
            license.RemainingTestPeriod = license.ExpirationDate - DateTime.UtcNow;
            var remainingTestPeriodPercent = license.RemainingTestPeriod.TotalSeconds / licensePeriod.TotalSeconds * 100;
            license.RemainingTestPeriodPercent = license.RemainingTestPeriodPercent > remainingTestPeriodPercent
                ? remainingTestPeriodPercent
                : license.RemainingTestPeriodPercent;
            if (license.RemainingTestPeriodPercent < 0)
                license.RemainingTestPeriodPercent = 0;

            if (registryReaderWriter.RegistrationDateTime > DateTime.UtcNow)
            {
                testLicenseTimedOut = true;
                licenseStatus = LicenseStatus.RegistrationDateTampered;
            }


            //whether time is running back
            if (registryReaderWriter.LastUsageTimeStamp > DateTime.UtcNow)
            {
                testLicenseTimedOut = true;
                licenseStatus = LicenseStatus.TimeRunningBack;
            }

            // The last-usage timestamp is updated even after a failed check, as long as nothing
            // threw before this point.
            registryReaderWriter.UpdateLastUsageTimeStamp();
        }
        catch (Exception exc)
        {
            log.LogError(exc, "{Message}", exc.Message);
            // Any exception in the time checks blocks use of the license with GenericError.
            testLicenseTimedOut = true;
            licenseStatus = LicenseStatus.GenericError;
        }

        if (testLicenseTimedOut == false)
        {
            license.LicenseStatus = LicenseStatus.Ok;
            return license;
        }

        log.LogInformation("Test license has expired. Reason Code: {ReasonCode}", licenseStatus);

        license.LicenseStatus = licenseStatus;

        return license;
    }
}

/*
 * Keeps licensing state in the 32-bit registry view: under the current user for ClickOnce
 * deployments and under the local machine otherwise. Every value is encrypted through one lazily
 * created RijndaelEnhanced instance. A single lazily built object opens or creates the key chain
 * in its constructor. It holds a product key (hkColibri) for IDs, counters and timestamps, and a
 * per-version subkey (hkVersion) for the license type. Instance must run before any use, because
 * the Lazy factory reads the static provider fields that Instance sets. CreateNewRequest seeds the
 * IDs and resets the test-license state, and later calls update counters and timestamps on the
 * same keys.
 */
using System;
using System.Globalization;
using System.Security.AccessControl;
using System.Security.Principal;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Licensing.Abstractions;
using Selratia.Licensing.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Win32;

namespace Selratia.Licensing.Services
{
    /// <summary>
    /// One shared object per process, reached only through Instance; the registry location is fixed
    /// by the providers in effect when it is first built.
    /// </summary>
    public sealed class LicenseRegistryReaderWriter
    {
        /// <summary>
        /// Hold the arguments of the most recent Instance call; only the Lazy factory reads them,
        /// and only on its first Value access.
        /// </summary>
        private static IColibriVersionProvider? versionProvider;
        private static IDeploymentTypeProvider? deploymentTypeProvider;

        public static LicenseRegistryReaderWriter Instance(IColibriVersionProvider version,
            IDeploymentTypeProvider deploymentType)
        {
            versionProvider = version;
            deploymentTypeProvider = deploymentType;
            // Providers passed on later calls are stored, but the already built object is returned
            // unchanged.
            return Lazy.Value;
        }

        private LicenseRegistryReaderWriter()
        {
        }

        /// <summary>
        /// The version subkey name drops any prerelease tag: SemVer 3.1.4-beta gives "3.1.4", so
        /// every prerelease of one version shares a license type.
        /// </summary>
        private LicenseRegistryReaderWriter(IColibriVersionProvider versionProvider, IDeploymentTypeProvider deploymentType)
        {
            var regKeyValue = $"{versionProvider.SemVer.Major}.{versionProvider.SemVer.Minor}.{versionProvider.SemVer.Patch}";

            // Registry32 makes 64-bit and 32-bit processes read and write the same keys.
            RegistryKey keyForCurrentUserOrLocalMachine = deploymentType.IsClickOnce
                ? RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32)
                : RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

            // The existing key is opened read-only; CreateSubKey, used only when it is absent,
            // returns a writable key.
            var hkSoftware = keyForCurrentUserOrLocalMachine.OpenSubKey(SoftwareKey) ??
                             keyForCurrentUserOrLocalMachine.CreateSubKey(SoftwareKey);
            if (hkSoftware != null)
            {
                var cyvavoKey = hkSoftware.OpenSubKey(CyvavoKey);
                // A read-only handle cannot create subkeys, so SOFTWARE is reopened writable
                // before CyvavoKey is created.
                if (cyvavoKey == null)
                {
                    hkSoftware = keyForCurrentUserOrLocalMachine.OpenSubKey(SoftwareKey, true);
                    if (hkSoftware != null)
                    {
                        cyvavoKey = hkSoftware.CreateSubKey(CyvavoKey);
                    }
                }

                if (cyvavoKey != null)
                {
                    // The product key is opened writable because the setters write to it. If it is
                    // missing, the parent is reopened writable and the key is created with
                    // ReadWriteSubTree.
                    hkColibri = cyvavoKey.OpenSubKey(ColibriKey, true);
                    if (hkColibri == null)
                    {
                        cyvavoKey = hkSoftware.OpenSubKey(CyvavoKey, true);
                        if (cyvavoKey != null)
                        {
                            hkColibri = cyvavoKey.CreateSubKey(ColibriKey,
                                RegistryKeyPermissionCheck.ReadWriteSubTree);
                        }
                    }
                }
            }

            // Grants Everyone full control so that other accounts on the machine can update the
            // values later. A null key makes the call throw inside its try block, and the
            // exception is only logged.
            GiveFullControlToEveryone(hkColibri);

            // If the chain could not be opened or created, both key fields stay null.
            if (hkColibri == null)
            {
                return;
            }

            hkVersion = hkColibri.OpenSubKey(regKeyValue, true);
            /* Test Colibri-Key on Write permission */
            hkColibri.SetValue("Test", "Test");
            hkColibri.DeleteValue("Test");

            // Each major.minor.patch gets its own subkey, so installing a license for one version
            // leaves the others untouched. Permissions are applied whether the key is new or
            // existing.
            if (hkVersion == null)
            {
                hkVersion = hkColibri.CreateSubKey(regKeyValue, RegistryKeyPermissionCheck.ReadWriteSubTree);
                GiveFullControlToEveryone(hkVersion);
            }
            else
            {
                GiveFullControlToEveryone(hkVersion);
            }
        }

        /// <summary>
        /// A missing value reads as null, because GetValue defaults to "" and Decrypt maps empty
        /// text to null. The check is true until both IDs exist.
        /// </summary>
        public bool IsFirstRequest => LicenseId2 == null || TestLicenseId == null;
        /// <summary>
        /// Checks only that the raw value is present, without decrypting it.
        /// </summary>
        public bool IsExistingLastUsageTimeStamp => hkColibri?.GetValue(LastUsageTimestampKey) != null;

        /// <summary>
        /// The ID setters write only when no ID is stored, so existing IDs survive. Counters and
        /// timestamps are reset in every case.
        /// </summary>
        public void CreateNewRequest()
        {
            LicenseId2 = Guid.NewGuid().ToString().ToUpper();
            TestLicenseId = Guid.NewGuid().ToString().ToUpper();
            InitTestLicense(DateTime.UtcNow);
        }

        /// <summary>
        /// Refreshes only the registration time; IDs and counters keep their values.
        /// </summary>
        public void UpdateExistingRequest()
        {
            RegistrationDateTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Writes into the version subkey. A failing SetValue throws rather than returning false,
        /// so the result is always true.
        /// </summary>
        public bool InstallTestLicense()
        {
            LicenseType = TestLicenseString;
            return true;
        }

        public bool InstallPermanentLicense()
        {
            LicenseType = PermanentLicenseString;
            return true;
        }

        /// <summary>
        /// Sets the registration time, zeroes the startup, uptime and recipe counters, and stamps
        /// the last usage as now (UTC).
        /// </summary>
        public void InitTestLicense(DateTime registrationDateTime)
        {
            RegistrationDateTime = registrationDateTime;
            InitStartupCounter();
            InitTotalUpTime();
            InitRecipeCounter();
            InitLastUsageTimeStamp();
        }

        private void InitStartupCounter()
        {
            hkColibri.SetValue(StartupsCounterKey, Encrypt("0"));
        }

        private void InitTotalUpTime()
        {
            hkColibri.SetValue(UpTimeCounterKey, Encrypt("0"));
        }

        private void InitLastUsageTimeStamp()
        {
            // Dates are written with invariant formatting so that the getters' invariant Parse
            // reads them back the same way under any user culture.
            hkColibri.SetValue(LastUsageTimestampKey,
                Encrypt(DateTime.UtcNow.ToString(DateTimeFormatInfo.InvariantInfo)));
        }

        private void InitRecipeCounter()
        {
            hkColibri.SetValue(RecipeCounterKey, Encrypt("0"));
        }

        /// <summary>
        /// A missing value gives Decrypt(null) → null, and Parse(null) throws. That exception, like
        /// any decrypt or format failure, yields DateTime.MinValue.
        /// </summary>
        public DateTime RegistrationDateTime
        {
            get
            {
                try
                {
                    return DateTime.Parse(Decrypt((string)hkColibri.GetValue(RegistrationDatetimeKey)),
                        DateTimeFormatInfo.InvariantInfo);
                }
                catch
                {
                    return DateTime.MinValue;
                }
            }
            private set => hkColibri.SetValue(RegistrationDatetimeKey,
                Encrypt(value.ToString(DateTimeFormatInfo.InvariantInfo)));
        }

        /// <summary>
        /// If the stored stamp is 10:00 and the clock now reads 09:00, nothing is written. An
        /// unreadable stamp reads as MaxValue, so it is never overwritten here.
        /// </summary>
        public void UpdateLastUsageTimeStamp()
        {
            // Only update if new DateTime is greater than old one!
            if (LastUsageTimeStamp <= DateTime.UtcNow)
            {
                hkColibri.SetValue(LastUsageTimestampKey,
                    Encrypt(DateTime.UtcNow.ToString(DateTimeFormatInfo.InvariantInfo)));
            }
        }

        /// <summary>
        /// An unreadable counter reads as long.MaxValue - 1, so this write stores long.MaxValue
        /// rather than restarting at 1.
        /// </summary>
        public void IncrementRecipeCounter()
        {
            hkColibri.SetValue(RecipeCounterKey,
                Encrypt((RecipeCounter + 1).ToString(CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// A stored "-5" becomes -4, which is below zero, so 1 is written and returned instead. The
        /// returned value is the one persisted.
        /// </summary>
        public long IncrementStartupCounter()
        {
            var startupCounter = StartupCounter + 1;
            if (startupCounter < 0)
            {
                startupCounter = 1;
            }

            hkColibri.SetValue(StartupsCounterKey, Encrypt(startupCounter.ToString(CultureInfo.InvariantCulture)));
            return startupCounter;
        }

        /// <summary>
        /// An unreadable total counts as 0 (TryParse fails), so the new total equals upTime. The
        /// stored number is written with invariant formatting.
        /// </summary>
        public void AddTotalUpTime(long upTime)
        {
            var totalUpTime = TotalUpTime + upTime;
            hkColibri.SetValue(UpTimeCounterKey,
                Encrypt(totalUpTime.ToString(DateTimeFormatInfo.InvariantInfo)));
        }

        /// <summary>
        /// Any read or parse failure yields long.MaxValue - 1, a large count rather than zero.
        /// </summary>
        private long StartupCounter
        {
            get
            {
                long result;
                try
                {
                    result = long.Parse(Decrypt((string)hkColibri.GetValue(StartupsCounterKey)));
                }
                catch
                {
                    result = long.MaxValue - 1;
                }

                return result;
            }
        }

        private long TotalUpTime
        {
            get
            {
                // A missing value gives Decrypt → null, which TryParse rejects, so absent uptime
                // reads as 0.
                return !long.TryParse(Decrypt((string)hkColibri.GetValue(UpTimeCounterKey)),
                    NumberStyles.Integer,
                    DateTimeFormatInfo.InvariantInfo,
                    out var result)
                    ? 0
                    : result;
            }
        }

        /// <summary>
        /// Failures yield DateTime.MaxValue here, unlike RegistrationDateTime, which falls back to
        /// MinValue.
        /// </summary>
        public DateTime LastUsageTimeStamp
        {
            get
            {
                try
                {
                    return DateTime.Parse(Decrypt((string)hkColibri.GetValue(LastUsageTimestampKey)),
                        DateTimeFormatInfo.InvariantInfo);
                }
                catch
                {
                    return DateTime.MaxValue;
                }
            }
        }

        public long RecipeCounter
        {
            get
            {
                long result;
                try
                {
                    result = long.Parse(Decrypt((string)hkColibri.GetValue(RecipeCounterKey)));
                }
                catch
                {
                    result = long.MaxValue - 1;
                }

                return result;
            }
        }

        /// <summary>
        /// Reads as null when absent. The setter writes only while no ID is stored, which makes the
        /// ID write-once.
        /// </summary>
        public string TestLicenseId
        {
            get => Decrypt((string)hkColibri.GetValue(TestLicenseIdKey, ""));
            private set
            {
                if (TestLicenseId == null)
                {
                    hkColibri.SetValue(TestLicenseIdKey,
                        Encrypt(value));
                }
            }
        }

        /// <summary>
        /// Same write-once rule as TestLicenseId: once a value exists, assignments are ignored.
        /// </summary>
        public string LicenseId2
        {
            get => Decrypt((string)hkColibri.GetValue(LicenseId2Key, ""));
            private set
            {
                if (LicenseId2 == null)
                {
                    hkColibri.SetValue(LicenseId2Key,
                        Encrypt(value));
                }
            }
        }

        /// <summary>
        /// Compares the decrypted type from the version subkey; a missing type reads as null and
        /// matches neither string.
        /// </summary>
        public bool IsPermanentLicenseInUseForThisVersion => LicenseType == PermanentLicenseString;
        public bool IsLicenseForThisVersionInstalled => LicenseType == PermanentLicenseString ||
                                                        LicenseType == TestLicenseString;

        /// <summary>
        ///     Erstellt vollen Zugriff für Jeder auf den Key.
        /// </summary>
        /// <param name="regKey">der Key.</param>
        private static void GiveFullControlToEveryone(RegistryKey regKey)
        {
            try
            {
                // The current ACL is read and the new Allow rule is added to it, so existing rules
                // are kept. ContainerInherit and ObjectInherit carry the rule to subkeys created
                // later.
                var sec =
                    regKey.GetAccessControl();
                var rule =
                    new RegistryAccessRule(
                        new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                        RegistryRights.FullControl,
                        InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                        PropagationFlags.None,
                        AccessControlType.Allow);
                sec.AddAccessRule(rule);
                regKey.SetAccessControl(sec);
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging its message at information level, so
                // permission failures never stop the caller.
                Log.LogInformation("{Message}", ex.Message);
            }
        }

        #region Privates

        /// <summary>
        /// Every value is encrypted and decrypted with these two constants; values written under
        /// other constants cannot be read back by these getters.
        /// </summary>
        private const string PassPhrase = "<PASS_PHRASE_PLACEHOLDER>";
        private const string InitVectorKey = "<INIT_VECTOR_16>";

        /// <summary>
        /// Together these form the path SOFTWARE\CyvavoKey\ColibriKey\&lt;version&gt; under the
        /// chosen hive.
        /// </summary>
        private const string SoftwareKey = "SOFTWARE";
        private const string CyvavoKey = "Cyvavo";
        private const string ColibriKey = "Colibri 3";

        /// <summary>
        /// Value names for hkColibri, except LicenseTypeRegistryKey, which is stored in hkVersion.
        /// </summary>
        private const string LicenseId2Key = "L2{FDE6B1EB-4AF5-43FB-8572-79938984E7B5}";
        private const string LicenseTypeRegistryKey = "LT{1A2020AD-61EC-484E-992B-6114964F87ED}";
        private const string TestLicenseIdKey = "TL{34789F7D-8C4A-4b1F-8F59-662730026619}";
        private const string RegistrationDatetimeKey = "RT{6985F31D-1EE0-406C-98E6-99E28062B744}";
        private const string LastUsageTimestampKey = "LU{AD88F37B-C7E6-4567-A2C9-857CA9626C3C}";
        private const string StartupsCounterKey = "SU{A570BEC6-610F-4887-ADC6-1C1E357F14E4}";
        private const string UpTimeCounterKey = "UP{579D466F-E99B-4EA0-9941-84B0432EC135}";
        private const string RecipeCounterKey = "RC{F00CCAEC-51D8-4A7b-B690-821BC541AC92}";

        /// <summary>
        /// Stored in the version subkey, so the license type applies only to the current
        /// major.minor.patch.
        /// </summary>
        private string LicenseType
        {
            get => Decrypt((string)hkVersion.GetValue(LicenseTypeRegistryKey, ""));
            set => hkVersion.SetValue(LicenseTypeRegistryKey,
                Encrypt(value));
        }

        private const string PermanentLicenseString = "PermanentLicense";
        private const string TestLicenseString = "TestLicense";

        // Singleton
        private static readonly Lazy<LicenseRegistryReaderWriter> Lazy = new(() =>
            new LicenseRegistryReaderWriter(versionProvider, deploymentTypeProvider)!);

        /// <summary>
        /// Assigned only in the constructor; they are null when the key chain could not be opened
        /// or created.
        /// </summary>
        private readonly RegistryKey hkColibri;
        private readonly RegistryKey hkVersion;
        private static readonly ILogger Log = LicensingLogging.CreateLogger<LicenseRegistryReaderWriter>();

        /// <summary>
        /// Null or empty input returns null without touching the cipher; this is how absent
        /// registry values become null.
        /// </summary>
        private string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            InitKey();
            return rijndaelKey.Decrypt(text);
        }

        /// <summary>
        /// Unlike Decrypt, it has no null or empty guard and passes the text straight to the
        /// cipher.
        /// </summary>
        private string Encrypt(string text)
        {
            InitKey();
            return rijndaelKey.Encrypt(text);
        }

        private RijndaelEnhanced? rijndaelKey;

        /// <summary>
        /// The cipher is built on the first Encrypt or Decrypt call and reused for the object's
        /// lifetime.
        /// </summary>
        private void InitKey()
        {
            rijndaelKey ??= new RijndaelEnhanced(PassPhrase, InitVectorKey);
        }

        #endregion
    }
}

/*
 * Reads and writes string settings keyed by Guid and turns them into typed values such as
 * observer, illuminants, spectra, QC sample names, external QC job settings, method rules and
 * export settings. Typed reads go through GetStatus, which looks the key up in a dictionary built
 * from the status cache and falls back to the repository. Writes go through SetStatus, which
 * clears the cache, takes a process-wide semaphore and saves through the repository.
 * AssureInitializationAsync waits for any running load, then LoadAsync, holding the same
 * semaphore, copies the default observer, illuminant, active illuminants and user lights into
 * ColorimetryGlobals. QC sample names and the change log flag are kept in fields after their first
 * read and are not refreshed by later writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Computation;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DbEntities.SystemManagement;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Tuples;
using Selratia.Domain.RepositoryExtensions;

namespace Selratia.Biz.StatusBizServices
{
    public class ColibriStatusPoco : IColibriStatusPoco
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ISerializationService serializationService;
        private readonly ICxF3ExportSettingsFactory cxF3ExportSettingsFactory;
        private readonly ILightFactory lightFactory;
        private readonly ISpectrumHelper spectrumHelper;
        private readonly IStatusRepository statusRepository;
        private readonly IColibriStatusCache colibriStatusCache;

        public ColibriStatusPoco(IColibriLoggerSingleton logger,
            ICxF3ExportSettingsFactory cxF3ExportSettingsFactory,
            ISerializationService serializationService,
            ILightFactory lightFactory,
            ISpectrumHelper spectrumHelper,
            IStatusRepository statusRepository,
            IColibriStatusCache colibriStatusCache)
        {
            this.logger = logger;
            this.cxF3ExportSettingsFactory = cxF3ExportSettingsFactory;
            this.serializationService = serializationService;
            this.lightFactory = lightFactory;
            this.spectrumHelper = spectrumHelper;
            this.statusRepository = statusRepository;
            this.colibriStatusCache = colibriStatusCache;
        }

        /// <summary>
        /// The semaphore below is static, so every instance in the process shares one gate with a
        /// single slot. LoadAsync and SetStatusFromSingleton exclude each other through it, while
        /// GetStatusFromSingleton never takes it.
        /// </summary>
        private const int SemaphoreSlimCount = 1;
        private static readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(SemaphoreSlimCount, SemaphoreSlimCount);
        /// <summary>
        /// Bounds both the polling loop in AssureInitializationAsync and the semaphore wait in
        /// LoadAsync, so one initialization can wait about four minutes in total (2 + 2) before it
        /// fails.
        /// </summary>
        private static readonly TimeSpan TimeOut = TimeSpan.FromMinutes(2);
        /// <summary>
        /// Splits the QC sample name lists; GetOverwriteCustomPropertiesIds uses its own ';' array.
        /// </summary>
        public static readonly char[] QcSampleNameSeparator = { ';' };

        /// <summary>
        /// Semaphore waits get no cancellation, so a caller's token cannot abort them; only TimeOut
        /// ends them.
        /// </summary>
        private static CancellationToken Token => CancellationToken.None;

        /// <summary>
        /// True while the single slot is taken (CurrentCount 0 &lt; 1).
        /// </summary>
        private static bool IsLoadingInProgress => SemaphoreSlim.CurrentCount < SemaphoreSlimCount;

        /// <summary>
        /// A call to this method triggers the loading of the initialization data.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        /// Flag if the loading was successful.
        /// </returns>
        public virtual async Task<bool> AssureInitializationAsync(CancellationToken cancellationToken = default)
        {
            try
            {
                logger.Debug("Make sure status is available.");

                // The linked source ends the polling loop on caller cancellation or after TimeOut.
                // It is disposed before LoadAsync, which receives the caller's original token.
                using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    cts.CancelAfter(TimeOut);

                    // Wait until no other loading is in progress or the timeout is reached
                    while (IsLoadingInProgress)
                    {
                        // The sleep ignores cancellation, so cancellation is seen only at the
                        // check after each 200 ms pause.
                        await Framework.Time.SleepService.WaitAsync(TimeSpan.FromMilliseconds(200), CancellationToken.None).ConfigureAwait(false);
                        if (cts.Token.IsCancellationRequested) break;
                    }
                }

                // Reached even when the loop ended by timeout or cancellation; LoadAsync then does
                // its own bounded wait. Any exception, including a semaphore timeout, ends in the
                // catch and becomes false.
                return await LoadAsync(cancellationToken);
            }
            catch (Exception ex)
            {
                logger.Error("Exception in Init.", ex);
                return false;
            }
        }

        /// <summary>
        /// A new dictionary is built on every call, so each GetStatus enumerates all cached items.
        /// Dictionary.Add throws ArgumentException if two items share an Oid.
        /// </summary>
        protected virtual async Task<Dictionary<Guid, Status>> LoadFromDbAsync(CancellationToken cancellation = default)
        {
            var temp = new Dictionary<Guid, Status>();

            foreach (var status in await colibriStatusCache.GetAllColibriStatusItemsAsync(cancellation))
            {
                temp.Add(status.Oid, status);
            }

            return temp;
        }

        private async Task<bool> LoadAsync(CancellationToken cancellationToken)
        {
            logger.Info("Try to load all status data.");

            var waitSuccess = false;

            try
            {
                // Only TimeOut bounds this wait; the caller's token plays no part.
                waitSuccess = await SemaphoreSlim.WaitAsync(TimeOut, Token).ConfigureAwait(false);
                
                if (!waitSuccess)
                {
                    throw new Exception($"Could not retrieve semaphore to load within waiting time of '{TimeOut}'.");
                }

                await LoadFromDbAsync(cancellationToken);

                // Each property getter here calls GetStatus, which does not take the semaphore, so
                // reading them while this method holds it does not block. The
                // StdIlluminantObserver default is set last, after these globals are assigned.
                ColorimetryGlobals.OBSERVER = DefaultObserver;
                ColorimetryGlobals.ILLUMINANT = DefaultIlluminant;
                ColorimetryGlobals.ActiveIlluminants = ActiveIlluminants;

                ColorimetryGlobals.SetUserDefinedLight1(UserDefinedLight1);
                ColorimetryGlobals.SetUserDefinedLight2(UserDefinedLight2);

                StdIlluminantObserver.SetDefault(ColorimetryGlobals.StdIllObs);

                logger.Info("Successfully loaded status table.");

                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Could not load status table.", ex);
                // Rethrown, so AssureInitializationAsync logs it again and returns false.
                throw;
            }
            finally
            {
                // Releases only after a successful wait; releasing a semaphore with maximum count
                // 1 that is not held would throw SemaphoreFullException.
                if (waitSuccess)
                {
                    SemaphoreSlim.Release();
                }
            }
        }

        /// <summary>
        /// Task.Run plus Result blocks the calling thread, and a failing load surfaces wrapped in
        /// AggregateException. A key missing from the cache is fetched from the repository. Null
        /// comes back when neither source has the row or its value is null.
        /// </summary>
        private string GetStatusFromSingleton(Guid key)
        {
            if (!Task.Run(() => LoadFromDbAsync()).Result.TryGetValue(key, out var status))
            {
                status = statusRepository.GetSingle(key, CancellationToken.None);
            }

            return status?.StatusValue;
        }

        /// <summary>
        /// The cache is cleared before the semaphore is taken, so the LoadFromDbAsync below reads
        /// fresh data. If the semaphore times out, the method throws. Any failure inside the try
        /// block is logged and rethrown to the caller.
        /// </summary>
        private void SetStatusFromSingleton(Guid key, string value)
        {
            Task.Run(() => colibriStatusCache.ClearCacheAsync()).Wait();

            // Synchronous wait of up to TimeOut. Because the semaphore is static, a writer blocks
            // while LoadAsync or another write in any instance holds it.
            var waitSuccess = SemaphoreSlim.Wait(TimeOut, Token);

            if (!waitSuccess)
            {
                throw new Exception($"Could not retrieve semaphore to set a value within waiting time of '{TimeOut}'.");
            }

            try
            {
                // Both branches fetch the row again from the repository, create it if absent, and
                // save. The cache only decides whether an unchanged value can skip the write.
                // Example: cached "5" with value "5" returns without saving; cached "5" with value
                // "6" saves "6".
                if (Task.Run(() => LoadFromDbAsync()).Result.TryGetValue(key, out var status))
                {
                    if (status.StatusValue == value)
                    {
                        // Returning inside try still runs finally, so the semaphore is released.
                        return;
                    }

                    var existingStatus = statusRepository.GetSingle(key, CancellationToken.None);
                    if (existingStatus == null)
                    {
                        existingStatus = new Status
                        {
                            Oid = key,
                            StatusValue = value
                        };
                    }

                    // A row fetched from the repository needs the new value; a freshly created one
                    // already holds it.
                    existingStatus.StatusValue = value;
                    var rc = statusRepository.Save(existingStatus, Token);
                    logger.InfoFormat("Saving of local status affected {0} row(s). Key: '{1}'", rc, key);
                }
                else
                {
                    // The key is not cached: the same get-or-create-then-save path runs, logged at
                    // debug level.
                    var stat = statusRepository.GetSingle(key, CancellationToken.None);
                    if (stat == null)
                    {
                        stat = new Status
                        {
                            Oid = key,
                            StatusValue = value
                        };
                    }

                    stat.StatusValue = value;
                    var rc = statusRepository.Save(stat, Token);
                    logger.DebugFormat("Creating new status affected {0} row(s).", rc);
                }
            }
            catch (Exception ex)
            {
                logger.ErrorFormat("Could not set status ( key={0}, value={1} ), reason: {2}.", key, value, ex);
                throw;
            }
            finally
            {
                if (waitSuccess)
                {
                    SemaphoreSlim.Release();
                }
            }
        }

        public string GetStatus(Guid key)
        {
            return GetStatusFromSingleton(key);
        }

        public void SetStatus(Guid key, string value)
        {
            SetStatusFromSingleton(key, value);
        }

        /// <summary>
        /// Static, so the first read by any instance fixes the value for every instance until the
        /// setter changes it.
        /// </summary>
        private static bool? changeLogEnabled;

        public bool IsQcSampleNameActive(string sampleName)
        {
            return SingletonIsQcSampleNameActive(sampleName);
        }

        /// <summary>
        /// Filled on the first GetAllQcSampleNames call per instance and never rebuilt, so a later
        /// SetStatus of the list is not seen here.
        /// </summary>
        List<string> qcSampleNames;

        /// <summary>
        /// Built on first use per instance and never rebuilt; keys are the inactive names.
        /// </summary>
        Hashtable inactiveQcSampleNames;

        private bool SingletonIsQcSampleNameActive(string sampleName)
        {
            if (inactiveQcSampleNames == null)
            {
                inactiveQcSampleNames = new Hashtable();

                string status = GetStatus(STATUS.QC_SAMPLE_NAMES_INACTIVE);
                if (status != null)
                {
                    // Split keeps empty entries: "A;;B" gives "A", "" and "B", so an empty sample
                    // name then counts as inactive.
                    string[] names = status.Split(QcSampleNameSeparator);

                    foreach (string name in names)
                    {
                        // Hashtable.Add throws ArgumentException when a name repeats in the stored
                        // list.
                        inactiveQcSampleNames.Add(name, name);
                    }
                }
            }
            // The lookup uses string equality, so it is case-sensitive. With no stored status the
            // table is empty and every name is active.
            return !inactiveQcSampleNames.ContainsKey(sampleName);
        }

        public SPECTRUM_COMPATIBILITY_WARNING GetCompatibleWarningLevel()
        {
            return SingletonGetCompatibleWarningLevel();
        }

        private SPECTRUM_COMPATIBILITY_WARNING SingletonGetCompatibleWarningLevel()
        {
            string level = GetStatus(STATUS.COMPATIBLE_WARNING_LEVEL);
            if (!string.IsNullOrEmpty(level))
            {
                try
                {
                    // int.Parse throws on non-numeric or overflowing text, which the catch
                    // absorbs. Enum.ToObject does not check that the number is a defined member,
                    // so "7" yields value 7 whether or not such a member exists.
                    var x = int.Parse(level);
                    SPECTRUM_COMPATIBILITY_WARNING warningLevel = (SPECTRUM_COMPATIBILITY_WARNING)Enum.ToObject(typeof(SPECTRUM_COMPATIBILITY_WARNING), x);
                    return warningLevel;
                }
                catch
                {
                    // eat, probably the state is corrupt 
                }
            }

            // Returned when the status is missing, empty or unparsable.
            return SPECTRUM_COMPATIBILITY_WARNING.Remark;
        }
        public IList<string> GetOverwriteCustomPropertiesIds()
        {
            List<string> returnValue = new List<string>();

            var status = GetStatus(STATUS.OverwriteCustomProperties);

            if (string.IsNullOrEmpty(status))
                return returnValue;

            // RemoveEmptyEntries drops blanks: "a;;b;" gives "a" and "b". A missing or empty
            // status returns an empty list, never null.
            var arrayOfCp = status.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);

            returnValue.AddRange(arrayOfCp);

            return returnValue;
        }

        public List<string> GetAllQcSampleNames()
        {
            return SingletonGetAllQcSampleNames();
        }

        private List<string> SingletonGetAllQcSampleNames()
        {
            if (qcSampleNames == null)
            {
                qcSampleNames = new List<string>();

                string status = GetStatus(STATUS.QC_SAMPLE_NAMES);
                if (status != null)
                {
                    string[] names = status.Split(QcSampleNameSeparator);
                    // A stored "" yields one empty name, so the list has one entry and is not
                    // null.
                    qcSampleNames.AddRange(names);
                }
            }
            // Null, not an empty list, when nothing was stored. Otherwise the cached list itself
            // is returned, so caller edits change what later calls see.
            if (qcSampleNames.Count == 0)
            {
                return null;
            }
            return qcSampleNames;
        }

        /// <summary>
        /// These getters return the raw stored string, or null when the key is absent.
        /// </summary>
        public string GetClassNameOfExternalQcJob()
        {
            return GetStatus(STATUS.EXTERNAL_QC_JOB_CLASS);
        }

        public string GetDllNameOfExternalQcJob()
        {
            return GetStatus(STATUS.EXTERNAL_QC_JOB_DLL);
        }

        public string GetExternalQcJobRequestUrl()
        {
            return GetStatus(STATUS.EXTERNAL_QC_JOB_REQUEST_URL);
        }

        public string GetExternalQcJobResponseUrl()
        {
            return GetStatus(STATUS.EXTERNAL_QC_JOB_RESPONSE_URL);
        }

        public string GetExternalQcJobQsisUrl()
        {
            return GetStatus(STATUS.EXTERNAL_QC_JOB_QSIS_URL);
        }

        public string GetExternalQcJobUser()
        {
            return GetStatus(STATUS.EXTERNAL_QC_JOB_USER);
        }

        public string GetExternalQcJobPassword()
        {
            return GetStatus(STATUS.EXTERNAL_QC_JOB_PASSWORD);
        }

        public string GetExternalQcJobSource()
        {
            return GetStatus(STATUS.EXTERNAL_QC_JOB_SOURCE);
        }

        /// <summary>
        /// Each setter goes through SetStatus, so it clears the status cache and waits for the
        /// shared semaphore.
        /// </summary>
        public void SetExternalQcJobRequestUrl(string url)
        {
            SetStatus(STATUS.EXTERNAL_QC_JOB_REQUEST_URL, url);
        }

        public void SetExternalQcJobResponseUrl(string url)
        {
            SetStatus(STATUS.EXTERNAL_QC_JOB_RESPONSE_URL, url);
        }

        public void SetExternalQcJobQsisUrl(string url)
        {
            SetStatus(STATUS.EXTERNAL_QC_JOB_QSIS_URL, url);
        }

        public void SetExternalQcJobSource(string source)
        {
            SetStatus(STATUS.EXTERNAL_QC_JOB_SOURCE, source);
        }

        /// <summary>
        /// Position matters: slot i holds the i-th rule, and SetExternalMethodRules and
        /// GetExternalMethodRules map rules to keys by index. The 50 keys cap how many rules can be
        /// stored.
        /// </summary>
        private readonly Guid[] allRules = 
        {
            new Guid("{B7D2970A-B091-41bc-85D8-049DE264B112}"),
            new Guid("{8A31FC92-FB27-4e58-8D90-3692CD405362}"),
            new Guid("{BD85385A-2820-4d05-88BE-594DB0EEAE61}"),
            new Guid("{DFB83249-A2C2-4637-AB5A-DC5051611856}"),
            new Guid("{AFEC3A72-ADDD-4279-9040-F543CB2F42C7}"),
            new Guid("{6BBBD631-0368-4882-9D70-9623BBFD470B}"),
            new Guid("{B1B53D31-2934-4236-BA5D-4DADB27A144A}"),
            new Guid("{1949326E-4B46-4994-9FAB-F81AEDBB5AC1}"),
            new Guid("{4401F55F-B6AA-4531-BBF8-2405EF451279}"),
            new Guid("{CF3A314E-F7D9-4d4d-BF51-4A8E6B46B605}"),
            new Guid("{1EA2DB2D-4563-490f-BEE5-35A209B2C4F6}"),
            new Guid("{43EC3362-3DC4-42f6-9283-6A81E09F6AD0}"),
            new Guid("{7EF64BC4-D73B-4d1a-9E21-A36452B35110}"),
            new Guid("{60DAC4E3-52F0-4e1a-A1C1-0F8C6E153218}"),
            new Guid("{6DB069C5-C5F8-4692-8C10-AD2B64C5CC8F}"),
            new Guid("{C99E747D-5B48-40ff-8CE5-B9038286F105}"),
            new Guid("{ABAA327E-1718-4efa-A67E-1B7340665341}"),
            new Guid("{EF11A37B-8510-45d8-A113-4B513D452D32}"),
            new Guid("{CE6DAF6F-9D55-4cb0-8CE1-34CED9F80295}"),
            new Guid("{EC5FF73B-1FD7-49f3-A30E-DA1ACEAFC440}"),
            new Guid("{32EE46D3-F1A6-414e-B155-AD668EF9994A}"),
            new Guid("{52F969A5-ABD2-48c2-893D-F6166C978FBD}"),
            new Guid("{CA3CF2F0-7B41-4c2d-9724-6DB5BD2CDAD0}"),
            new Guid("{13A8E72E-FF18-497b-AF8B-074F29A58852}"),
            new Guid("{D0399E75-B5A8-43d9-93ED-BD1F851616CB}"),
            new Guid("{CA8FEF1F-1933-4955-BDB1-B66358DD8253}"),
            new Guid("{C3A7EAB0-57F3-4c60-AAB0-D48A165332F7}"),
            new Guid("{AF46087F-B4EC-48da-98D8-6ADF5443AF5A}"),
            new Guid("{9CA70F99-5E63-4c36-A56C-8653B6488D6D}"),
            new Guid("{A0D4B7CF-926F-4fcf-83B9-FCC351D6A297}"),
            new Guid("{1B8914CD-3FC0-4ac8-8C00-FA2B48123CE0}"),
            new Guid("{A84B944A-6346-484d-B285-BBE166ECD14D}"),
            new Guid("{12D05190-59BD-4178-9569-9FCB314DBD97}"),
            new Guid("{F7DBF251-123C-4e0a-9F4D-A4E2939E0178}"),
            new Guid("{9A38D346-05D7-452a-991C-E17BE6FDADE8}"),
            new Guid("{D3A7C982-A61F-438d-992C-41471E3F7225}"),
            new Guid("{B3000691-6F4B-4682-A08E-E1B04F67C95B}"),
            new Guid("{21F7621A-775F-4f2a-B0D0-F170FA198111}"),
            new Guid("{32A9CA6A-6A83-4e1f-AB3E-97A8DE463FDB}"),
            new Guid("{F7246AD5-B85F-44ba-AFDF-8259CE18B8D7}"),
            new Guid("{3443E38E-A648-45bb-951D-DC6C95EB246F}"),
            new Guid("{6C84C5F2-C892-4c1f-B003-711148608C1A}"),
            new Guid("{7507C0C1-1644-4d62-9B71-4B6DA35E9EB8}"),
            new Guid("{635CBEE3-669A-4de3-8EFF-6D4A50FB4CA5}"),
            new Guid("{AC08E82A-7A13-4627-9151-8FE857FC1887}"),
            new Guid("{6490A133-F275-498b-BECE-B06A216832F0}"),
            new Guid("{25CCC5B6-2B50-4385-ADAE-9DDDCEB0988D}"),
            new Guid("{E3736461-7E8B-40c5-9A7C-7D93BEA0FCF8}"),
            new Guid("{EBF4FD8A-36D0-43c3-88D7-98DC27CD5FDE}"),
            new Guid("{AC8CFBE3-D161-4f0a-BCC0-297AE5400E7C}"),
            // NOTE Adding a new one, in the middle of the list will break the handling of
            // Already defined rules for methods !!!!
        };

        public List<ExternalMethodRule> GetExternalMethodRules()
        {
            List<ExternalMethodRule> methodRules = new List<ExternalMethodRule>();
            // Keys are read in array order and null or empty slots are skipped, so the result
            // follows slot order with the gaps closed.
            foreach (Guid guid in allRules)
            {
                var methodRule = GetStatus(guid);
                if (!string.IsNullOrEmpty(methodRule))
                {
                    // Each non-empty stored value is parsed by the ExternalMethodRule constructor.
                    methodRules.Add(new ExternalMethodRule(methodRule));
                }
            }


            return methodRules;
        }
        public void SetExternalMethodRules(List<ExternalMethodRule> rules)
        {
            // Walks the list and the key array in step, rule i going to key i; rules past the 50th
            // are not stored. Example: 3 rules write keys 0 to 2, and keys 3 to 49 are set to ""
            // where a value exists.
            using (var enumerator = ((IEnumerable<ExternalMethodRule>)rules).GetEnumerator())
            {
                foreach (Guid guid in allRules)
                {
                    if (enumerator.MoveNext())
                    {
                        // A null entry uses up its slot without writing, so that slot keeps its
                        // old value and GetExternalMethodRules still returns it.
                        if (enumerator.Current != null)
                        {
                            SetStatus(guid, enumerator.Current.GetValue());
                        }
                    }
                    else if (GetStatus(guid) != null)
                    {
                        // Cleared to "" rather than deleted; GetExternalMethodRules treats "" as
                        // absent. The null check avoids creating rows for slots that never had
                        // one.
                        SetStatus(guid, "");
                    }
                }
            }
        }

        /// <summary>
        /// Any Guid is accepted and read from the same store as the named keys.
        /// </summary>
        public string GetExternalConfiguration(Guid externalGuid)
        {
            return GetStatus(externalGuid);
        }

        public void SetExternalConfiguration(Guid externalGuid, string data)
        {
            SetStatus(externalGuid, data);
        }

        public OBSERVER DefaultObserver
        {
            get
            {
                string status = GetStatus(STATUS.DEFAULT_OBSERVER);
                OBSERVER result = OBSERVER._2;
                if (status != null)
                {
                    // int.Parse throws on non-numeric text, and any integer is cast without
                    // checking that it is a defined member. A missing key gives OBSERVER._2.
                    result = (OBSERVER)int.Parse(status);
                }
                else
                {
                    logger.InfoFormat("No DefaultObserver from status table? Default value: {0} (see also COL-8037)", result);
                }
                return result;
            }
            set
            {
                logger.InfoFormat("Set DefaultObserver: {0}", value);
                // Stored as the enum's integer, which the getter parses back.
                SetStatus(STATUS.DEFAULT_OBSERVER, ((int)value).ToString(CultureInfo.InvariantCulture));
            }
        }

        public virtual StdObserver DefaultStdObserver
        {
            // Converts through the integer value of OBSERVER in both directions.
            get { return StdObserver.FromInt((int)DefaultObserver); }
            set { DefaultObserver = (OBSERVER)value.Observer; }
        }

        public string DefaultIlluminant
        {
            get
            {
                string status = GetStatus(STATUS.DEFAULT_ILLUMINANT);
                // The D65 string is used only when the key is absent; a stored empty string is
                // returned as it is.
                string result = StdIlluminant.D65.ToString();
                if (status != null)
                {
                    result = status;
                }
                else
                {
                    logger.InfoFormat("No DefaultIlluminant from status table? Default value: {0} (see also COL-8037)", result);
                }
                return result;
            }
            set
            {
                logger.InfoFormat("Set DefaultIlluminant: {0}", value);
                SetStatus(STATUS.DEFAULT_ILLUMINANT, value);
            }
        }

        public virtual StdIlluminant DefaultStdIlluminant
        {
            // Parsed by StdIlluminant.FromString, so the stored string must be one it accepts.
            get { return StdIlluminant.FromString(DefaultIlluminant); }
            set { DefaultIlluminant = value.Illuminant; }
        }

        public string[] ActiveIlluminants
        {
            get
            {
                string status = GetStatus(STATUS.ACTIVE_ILLUMINANTS);
                if (status == null)
                {
                    // An absent key means every illuminant is active; a stored "" would instead
                    // give one empty entry.
                    return lightFactory.GetAllIlluminants();
                }
                else
                {
                    return status.Split(',');
                }
            }
            set
            {
                // The comma join matches the getter's Split(','), so a name containing a comma
                // would not round-trip.
                string illuminants = string.Join(",", value);
                SetStatus(STATUS.ACTIVE_ILLUMINANTS, illuminants);
            }
        }

        public string[] AllIlluminants
        {
            get
            {
                return lightFactory.GetAllIlluminants();
            }
        }

        public double[] UserDefinedLight1
        {
            get
            {
                string status = GetStatus(STATUS.USER_LIGHT_1);
                if (status == null)
                {
                    // The fallback is an 83-element array of 1.0, created anew on each call so
                    // callers may change it freely.
                    double[] ones = new double[83];
                    for (int i = 0; i < 83; i++)
                    {
                        ones[i] = 1.0;
                    }
                    return ones;
                }
                // Parsed by spectrumHelper; the setter uses SpectrumArrayToString on the way back.
                return spectrumHelper.SpectrumStringToArray(status);
            }
            set
            {
                string arrayToSpectrumString = spectrumHelper.SpectrumArrayToString(value);
                SetStatus(STATUS.USER_LIGHT_1, arrayToSpectrumString);
            }
        }

        public double[] UserDefinedLight2
        {
            get
            {
                // Same fallback and parsing as UserDefinedLight1, under its own key.
                string status = GetStatus(STATUS.USER_LIGHT_2);
                if (status == null)
                {
                    double[] ones = new double[83];
                    for (int i = 0; i < 83; i++)
                    {
                        ones[i] = 1.0;
                    }
                    return ones;
                }
                return spectrumHelper.SpectrumStringToArray(status);
            }
            set
            {
                string arrayToSpectrumString = spectrumHelper.SpectrumArrayToString(value);
                SetStatus(STATUS.USER_LIGHT_2, arrayToSpectrumString);
            }
        }

        public uint DefaultSyncMaxBatchSize
        {
            get
            {
                var result = GetStatus(STATUS.DefaultSyncMaxBatchSize);
                // 5000 covers a missing or empty value and anything uint.TryParse rejects, such as
                // "-1" or "abc"; "0" parses to 0. There is no setter.
                if (string.IsNullOrEmpty(result))
                    return 5000;

                uint conversion;
                if (uint.TryParse(result, out conversion))
                {
                    return conversion;
                }
                return 5000;
            }

        }

        public virtual StdIlluminantObserver[] DbFavouredStdIllObs
        {
            get
            {
                string status = GetStatus(StatusKey.DbFavouredStdIllObsGuid);
                // A missing or empty value gives StdIlluminantObserver.InitialDefaults.
                if (string.IsNullOrEmpty(status))
                {
                    return StdIlluminantObserver.InitialDefaults;
                }

                return StdIlluminantObserver.IdListStringToArray(status);
            }
            set
            {
                string idListString = StdIlluminantObserver.ArrayToIdListString(value);
                SetStatus(StatusKey.DbFavouredStdIllObsGuid, idListString);
            }
        }

        public bool UseExtendedDetailsView
        {
            get
            {
                string status = GetStatus(StatusKey.UseExtendedDetailsViewGuid);
                // A missing or empty value gives true. bool.TryParse accepts "True" or "false" in
                // any case; other text such as "yes" also gives true.
                if (string.IsNullOrEmpty(status))
                {
                    return true;
                }

                var conversion = false;
                if (bool.TryParse(status, out conversion))
                {
                    return conversion;
                }
                return true;
            }
            set
            {
                // bool.ToString writes "True" or "False", which the getter parses back.
                string strValue = value.ToString();
                SetStatus(StatusKey.UseExtendedDetailsViewGuid, strValue);
            }
        }

        public virtual DboSchemaVersionInfo DbVersion
        {
            get
            {
                // Blocks on Task.Run plus Result, and repository errors arrive wrapped in
                // AggregateException. Nothing is cached, so each read queries again.
                return Task.Run(() => statusRepository.GetDbVersionAsync(Token)).Result;
            }
        }

        public virtual CxF3ExportSettings CxF3ExportSettings
        {
            get
            {
                var blob = GetStatus(StatusKey.CxF3ExportSettingsGuid);

                if (string.IsNullOrEmpty(blob))
                {
                    // The factory default is returned when nothing is stored, and also after a
                    // logged deserialization failure, so callers never see that error.
                    return cxF3ExportSettingsFactory.CreateCxF3ExportSettings();
                }

                try
                {
                    var cxf3Settings =
                        serializationService.Deserialize<CxF3ExportSettings>(blob, SerializationContext.BlobDeblob);

                    return cxf3Settings;
                }
                catch (Exception e)
                {
                    logger.Error("Error during deserialization of CxF3ExportSettings.", e);
                    // On error we use default.
                    return cxF3ExportSettingsFactory.CreateCxF3ExportSettings();
                }
            }

            set
            {
                try
                {
                    // Serialization or SetStatus failures are logged and swallowed, and the stored
                    // blob stays unchanged.
                    var blob = serializationService.Serialize(value, SerializationContext.BlobDeblob);
                    SetStatus(StatusKey.CxF3ExportSettingsGuid, blob);
                }
                catch (Exception e)
                {
                    logger.Error("Error during serialization of CxF3ExportSettings.", e);
                }
            }
        }

        public bool ChangeLogEnabled
        {
            get
            {
                // Read once. A missing or unparsable value leaves TryParse's out value false, so
                // the flag becomes false.
                if (!changeLogEnabled.HasValue)
                {
                    bool status;
                    bool.TryParse(GetStatus(STATUS.ChangeLogEnabled), out status);
                    changeLogEnabled = status;
                }
                return changeLogEnabled.Value;
            }
            set
            {
                // Only the in-memory flag changes; nothing is written to the status store.
                changeLogEnabled = value;
            }
        }


        public IngredientUserGroupVisibility DefaultIngredientUserGroupVisibility
        {
            // Passes the enum property's value to FromEnumOrDefault.
            get {return IngredientUserGroupVisibility.FromEnumOrDefault(DefaultIngredientUserGroupVisibilityEnum);}
            // A null value stores the default visibility type.
            set {DefaultIngredientUserGroupVisibilityEnum = value?.TypeEnum ?? IngredientUserGroupVisibility.Default().TypeEnum;}
        }

        public IngredientUserGroupVisibilityEnum? DefaultIngredientUserGroupVisibilityEnum
        {
            get
            {
                // A missing or non-numeric value gives the default type, and any integer is cast
                // without a range check, so this getter never returns null.
                var visibilityEnum = int.TryParse(GetStatus(STATUS.DefaultIngredientUserGroupVisibility), out var result) ? (IngredientUserGroupVisibilityEnum)result : IngredientUserGroupVisibility.Default().TypeEnum;
                return visibilityEnum;
            }
            set
            {
                // Null writes the default type's integer.
                int val = (int)(value ?? IngredientUserGroupVisibility.Default().TypeEnum);
                var strVal = val.ToString();
                SetStatus(STATUS.DefaultIngredientUserGroupVisibility, strVal);
            }
        }
    }
}

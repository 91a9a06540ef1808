/*
 * Adapts the application's persistence interface onto the data layer. Most reads build a fresh
 * typed dataset, hand it to a short-lived data object inside a using block to be filled, and
 * return it; other calls go straight to shared helpers such as Samples, Results and the folder
 * browser. Saves follow the same pattern, and most of them return quietly on a null dataset.
 * Search overloads with fewer arguments fill in true for the omitted wildcard flags and end in a
 * single ExtendedSearchDO call. All database access relies on the process-wide connection string
 * that InitWithConnectionString sets and Dispose clears, so initialization must come first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.DataLayer;
using Selratia.Domain;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Tuples;

namespace Selratia.BusinessLayer
{
    public class DBColibriPersistenceManager : ISelratiaPersistenceManager, IDisposable
    {
        /// <summary>
        /// Stores the string in the shared singleton that the data layer reads, so it must run
        /// before any query. Calling it again replaces the value for every manager instance and for
        /// any other code reading that singleton.
        /// </summary>
        internal void InitWithConnectionString(string connectionString)
        {
            DataLayer.ConnectionString.Instance.Value = connectionString;
        }

        /// <summary>
        /// Releases no resources of its own; it clears the shared connection string. Afterwards
        /// ConnectionString returns null and GetDatabaseVersion returns null until
        /// InitWithConnectionString runs again.
        /// </summary>
        public void Dispose()
        {
            DataLayer.ConnectionString.Instance.Value = null;
        }

        /// <summary>
        /// Read from the singleton on every access, not cached, so it always reflects the latest
        /// InitWithConnectionString or Dispose call.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return DataLayer.ConnectionString.Instance.Value;
            }
        }

        public string DataSource
        {
            get
            {
                // A connection string that starts with http, in any case, is returned whole
                // instead of being parsed for keys.
                if (ConnectionString.ToLower().StartsWith("http"))
                    return ConnectionString;
                // Accepts the key "Data Source=" or "Server=" in any case. If neither is present,
                // an InvalidOperationException is thrown.
                // "(local)" is replaced so callers get a real host name, e.g. "(local)\SQLEXPRESS"
                // becomes "PC01\SQLEXPRESS" on machine PC01.
                return ReadConnectionStringValue("Data Source=", "Server=", "The connection string has no data source.")
                    .Replace("(local)", System.Environment.MachineName);
            }
        }

        /// <summary>
        /// Same parsing rules as DataSource, with the key "Initial Catalog=" or "Database=".
        /// HTTP endpoints are returned unchanged.
        /// </summary>
        public string InitialCatalog
        {
            get
            {
                if (ConnectionString.ToLower().StartsWith("http"))
                    return ConnectionString;
                return ReadConnectionStringValue("Initial Catalog=", "Database=", "The connection string has no initial catalog.");
            }
        }

        /// <summary>
        /// Value of the first key present (case-insensitive), up to the next ';' or the end of the
        /// string. Throws an InvalidOperationException with the given message when neither key is
        /// present.
        /// </summary>
        private string ReadConnectionStringValue(string key, string alternateKey, string missingMessage)
        {
            // The search is ordinal and case-insensitive, so "data source=" also matches; it finds
            // the first occurrence anywhere in the string.
            var start = ConnectionString.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            if (start < 0)
            {
                // key is reassigned so that the later Substring skips the length of whichever key
                // actually matched: "Server=" is 7 characters, while "Data Source=" is 12.
                key = alternateKey;
                start = ConnectionString.IndexOf(key, StringComparison.OrdinalIgnoreCase);
            }
            if (start < 0)
                throw new InvalidOperationException(missingMessage);
            // For "Server=db1;Database=x", the text after "Server=" is "db1;Database=x", and
            // cutting at the first ';' gives "db1". With no ';' the rest of the string is
            // returned, and surrounding spaces are kept because nothing trims them.
            var value = ConnectionString.Substring(start + key.Length);
            var end = value.IndexOf(';');
            return end >= 0 ? value.Substring(0, end) : value;
        }

        public void InPlaceBlobberLoadBlobs(DataRow dataRow)
        {
            DataLayer.SharedBlob.InplaceBlobber.Instance.LoadAllBlobs(dataRow);
        }

        public void InPlaceBlobberPreLoadBlobs(DataRow dataRow)
        {
            DataLayer.SharedBlob.InplaceBlobber.Instance.PreloadAllBlobs(dataRow);
        }

        public FolderBO GetFolderBO(FolderType folderType, Guid folderOid)
        {
            // Guid.Empty selects the whole folder set of the given type, passing true as the
            // second argument. Any other id loads that single folder, and folderType plays no part
            // in that branch.
            if (folderOid != Guid.Empty)
            {
                return Data.DataBrowser.Folders.GetFolder(folderOid);
            }

            return Data.DataBrowser.Folders.GetFolders(folderType, true);
        }

        /// <summary>
        /// Defaults withUserGroupCheck to true.
        /// </summary>
        public FolderBO GetChildFolderBO(FolderType folderType, Guid parentFolderOid)
        {
            return GetChildFolderBO(folderType, parentFolderOid, true);
        }

        public FolderBO GetChildFolderBO(FolderType folderType, Guid parentFolderOid, bool withUserGroupCheck)
        {
            return Data.DataBrowser.Folders.GetChildFolders(folderType, parentFolderOid, withUserGroupCheck);
        }

        public UserGroupDS GetUserGroupDS(Guid userGroupOid)
        {
            // The data object lives only for this call. The dataset it filled is returned after
            // the using block has disposed the data object, and the later read methods follow the
            // same pattern.
            using (var dataLayer = new UserGroupDO())
            {
                var ds = new UserGroupDS();
                dataLayer.GetUserGroups(ds);
                return ds;
            }
        }

        public RoleDS GetAllRoles()
        {
            using (var dataLayer = new UserGroupDO())
            {
                var ds = new RoleDS();
                dataLayer.GetRoles(ds);
                return ds;
            }
        }

        public ColibriUserDS GetSelratiaUserDS()
        {
            using (var dataLayer = new UserGroupDO())
            {
                var ds = new ColibriUserDS();
                dataLayer.GetColibriUser(ds);
                return ds;
            }
        }

        public RoleDS GetRoleDS()
        {
            using (var dataLayer = new UserGroupDO())
            {
                var ds = new RoleDS();
                dataLayer.GetRoles(ds);
                return ds;
            }
        }

        /// <summary>
        /// Same pattern as GetRoleDS, except that the user id is passed to the data layer's
        /// GetRoles overload.
        /// </summary>
        public RoleDS GetUserRoleDS(Guid userOid)
        {
            using (var dataLayer = new UserGroupDO())
            {
                var ds = new RoleDS();
                dataLayer.GetRoles(ds, userOid);
                return ds;
            }
        }

        public SampleBO GetSampleDS(Guid sampleOid)
        {
            return Samples.GetSample(sampleOid);
        }

        public ImageDS GetSelratiaImage(Guid imageOid)
        {
            using (var dataLayer = new ImageDO())
            {
                var ds = new ImageDS();
                dataLayer.GetImage(ds, imageOid);
                return ds;
            }
        }

        public ImageDS GetSelratiaImage(string hashkey)
        {
            using (var dataLayer = new ImageDO())
            {
                var ds = new ImageDS();
                dataLayer.GetImage(ds, hashkey);
                return ds;
            }
        }

        public DesignDS GetDesign(Guid designOid)
        {
            using (var designDO = new DesignDO())
            {
                var ds = new DesignDS();
                designDO.GetDesign(ds, designOid);
                return ds;
            }
        }

        public DesignDS GetDesignByJobOID(Guid jobOid)
        {
            using (var designDO = new DesignDO())
            {
                var ds = new DesignDS();
                designDO.GetDesignsByJob(ds, jobOid);
                return ds;
            }
        }

        /// <summary>
        /// Builds the settings object directly from the folder id; any loading happens inside the
        /// ReportSettingsBO constructor.
        /// </summary>
        public ReportSettingsBO GetReportSettingsByFolderOID(Guid folderOid)
        {
            return new ReportSettingsBO(folderOid);
        }

        public SampleBO GetSamplesByListOfSampleOIDs(ICollection<Guid> sampleOiDs)
        {
            return Samples.GetSamplesByListOfSampleOids(sampleOiDs);
        }

        public SampleBO GetSampleDSByFolder(Guid folderOid)
        {
            return Samples.GetSamplesByFolder(folderOid);
        }

        public SampleBO GetSampleDSByFullShade(Guid fullShadeOid)
        {
            return Samples.GetSamplesByFullShadeSample(fullShadeOid);
        }

        public SampleDS GetSampleDSByGroupingSample(Guid groupingSampleOid)
        {
            return Samples.GetSamplesByGroupingSample(groupingSampleOid);
        }

        public SampleDS GetSampleDSByMasterStandard(Guid masterStandardOid)
        {
            return Samples.GetSamplesByMasterSample(masterStandardOid);
        }

        public SampleDS GetSampleDSByResultDS(ResultDS result)
        {
            // Starts the lookup with 0 and an empty string set as the extra arguments.
            return Samples.GetSamplesByResult(result, 0, new HashSet<string>());
        }

        public SampleDS GetSampleDSByJob(Guid jobOid)
        {
            return Samples.GetSampleByFolderViaResult(jobOid);
        }

        public ResultDS GetResultDS(Guid resultOid)
        {
            return Results.GetResult(resultOid);
        }

        public ResultDS GetResultDSByFolder(Guid folderOid)
        {
            return Results.GetAllResultsByFolder(folderOid);
        }

        public PropertiesDS GetPropertiesDS(CustomPropertiesType tableType, Guid recordOid, int sequence)
        {
            using (var dataLayer = new CustomPropertiesDO())
            {
                PropertiesDS ds = new PropertiesDS();
                // A single retrieve-criteria row selects the properties: 0 first, then the table
                // type's Name, the record id and the sequence. GetProperty reads these criteria to
                // fill the same dataset.
                ds.RetrieveCriteria.AddRetrieveCriteriaRow(0, tableType.Name, recordOid, sequence);
                dataLayer.GetProperty(ds);
                return ds;
            }
        }

        public Guid GetSelratiaUserOIDByUserName(string userName)
        {
            // Loads every user row and scans them in memory. Both sides are lower-cased, so
            // "Admin" matches "admin", and rows whose name is null are skipped.
            var ds = GetSelratiaUserDS();
            var enumarator = ds.ColibriUser.GetEnumerator();
            // userName must not be null, because ToLower is called on it before the scan starts.
            userName = userName.ToLower();
            while (enumarator.MoveNext())
            {
                ColibriUserDS.ColibriUserRow itemColibriUserRow = (ColibriUserDS.ColibriUserRow)enumarator.Current;
                if (itemColibriUserRow != null && !itemColibriUserRow.IsNameNull() && itemColibriUserRow.Name.ToLower() == userName)
                {
                    // The first matching row wins; later rows with the same name are never
                    // reached.
                    return itemColibriUserRow.ColibriUser_OID;
                }
            }

            // Guid.Empty signals that no user matched, so callers must check for it rather than
            // expect an exception.
            return Guid.Empty;
        }

        public ColorantSetListDS GetColorantSetListDS()
        {
            return Data.ColorantSet.ColorantSets.GetColorantSetList();
        }

        public ColorantSetDS GetColorantSetDS(Guid colorantSetOid)
        {
            return Data.ColorantSet.ColorantSets.GetColorantSetDs(colorantSetOid);
        }

        public SpectrumConditionsDS GetSlots()
        {
            // Defaults to active slots only.
            return GetSlots(true);
        }

        public SpectrumConditionsDS GetSlots(bool onlyActiveSlots)
        {
            using (var dataLayer = new SpectrumConditionsDO())
            {
                var ds = new SpectrumConditionsDS();
                dataLayer.GetSlots(ds, onlyActiveSlots);
                return ds;
            }
        }

        public TranslationDS GetTranslationDS()
        {
            using (var dataLayer = new TranslationDO())
            {
                var ds = new TranslationDS();
                dataLayer.GetTranslation(ds);
                return ds;
            }
        }

        public StatusDS GetAllStatus()
        {
            using (var dataLayer = new StatusDO())
            {
                var ds = new StatusDS();
                dataLayer.GetAllStatus(ds);
                return ds;
            }
        }

        public void Save(FolderDS ds)
        {
            Data.DataBrowser.Folders.SaveFolders(ds);
        }

        public void Save(UserGroupDS ds)
        {
            using (var dataLayer = new UserGroupDO())
            {
                dataLayer.SaveColibriUserGroup(ds);
            }
        }

        public void Save(RoleDS ds)
        {
            using (var dataLayer = new UserGroupDO())
            {
                dataLayer.SaveRole(ds);
            }
        }

        public void Save(ColibriUserDS ds)
        {
            using (var dataLayer = new UserGroupDO())
            {
                dataLayer.SaveColibriUser(ds);
            }
        }

        /// <summary>
        /// Returns false for a null dataset without calling the helper; otherwise it returns
        /// whatever SaveSamples reports.
        /// </summary>
        public bool Save(SampleDS ds)
        {
            return ds != null && Samples.SaveSamples(ds);
        }

        public void Save(IEnumerable<SampleBO> samples)
        {
            Samples.SaveSamples(samples);
        }

        public void Save(ResultDS ds)
        {
            // Unlike the folder, user-group, role, user and sample-list saves above, this and the
            // following Save overloads return without error on a null dataset.
            if (ds == null) return;
            Results.SaveResults(ds);
        }

        public void Save(PropertiesDS ds)
        {
            if (ds == null) return;
            using (var dataLayer = new CustomPropertiesDO())
            {
                dataLayer.SaveProperty(ds);
            }
        }

        public void Save(ColorantSetDS ds)
        {
            if (ds == null) return;
            using (var dataLayer = new ColorantSetDO())
            {
                dataLayer.SaveColorantSet(ds);
            }
        }

        public void Save(StatusDS ds)
        {
            if (ds == null) return;
            using (var dataLayer = new StatusDO())
            {
                dataLayer.SaveStatus(ds);
            }
        }

        public void Save(ImageDS ds)
        {
            if (ds == null) return;
            using (var dataLayer = new ImageDO())
            {
                dataLayer.SaveImages(ds);
            }
        }

        public void Save(DesignDS ds)
        {
            if (ds == null) return;
            using (var dataLayer = new DesignDO())
            {
                dataLayer.SaveDesigns(ds);
            }
        }

        public void Save(BrandDS ds)
        {
            if (ds == null) return;
            using (var dataLayer = new BrandDO())
            {
                dataLayer.SaveBrand(ds);
            }
        }

        public void Save(FeasibilityDS ds)
        {
            if (ds == null) return;
            using (var dataLayer = new FeasibilityDO())
            {
                dataLayer.SaveFeasibility(ds);
            }
        }

        /// <summary>
        /// The omitted flag defaults to true, so wildcards are appended to the name.
        /// </summary>
        public void Search(BrandSearchDS searchDs)
        {
            Search(searchDs, true);
        }

        public void Search(BrandSearchDS searchDs, bool appendWildcardsToName)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchBrand(searchDs, appendWildcardsToName);
            }
        }

        public void Search(JobSearchDS searchDs)
        {
            // Defaults are chained: this calls the two-argument overload with true, which calls
            // the three-argument one with true, so wildcards are appended to both the id and the
            // name.
            Search(searchDs, true);
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId)
        {
            Search(searchDs, appendWildcardsToId, true);
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchJob(searchDs, appendWildcardsToId, appendWildcardsToName);
            }
        }

        /// <summary>
        /// The four-, five- and six-argument overloads call SearchJob directly instead of chaining,
        /// and each passes every flag through unchanged.
        /// </summary>
        public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchJob(searchDs, appendWildcardsToId, appendWildcardsToName, appendWildcardsToCustomProperties);
            }
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchJob(searchDs, appendWildcardsToId, appendWildcardsToName, appendWildcardsToCustomProperties, allGroups);
            }
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups, bool appendWildcardsToBrandName)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchJob(searchDs, appendWildcardsToId, appendWildcardsToName, appendWildcardsToCustomProperties, allGroups, appendWildcardsToBrandName);
            }
        }

        /// <summary>
        /// Unlike the other one-argument search overloads, this one supplies no wildcard flag and
        /// calls the data layer's own single-argument SearchStandard, so that default is decided
        /// there.
        /// </summary>
        public void Search(StandardSearchDS searchDs)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchStandard(searchDs);
            }
        }

        public void Search(StandardSearchDS searchDs, bool appendWildcardsToName)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchStandard(searchDs, appendWildcardsToName);
            }
        }

        public void Search(MasterStandardSearchDS searchDs)
        {
            Search(searchDs, true);
        }

        public void Search(MasterStandardSearchDS searchDs, bool appendWildcardsToName)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchMasterStandard(searchDs, appendWildcardsToName);
            }
        }

        public void Search(DependentStandardSearchDS searchDs)
        {
            Search(searchDs, true);
        }

        public void Search(DependentStandardSearchDS searchDs, bool appendWildcardsToName)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchDependentStandard(searchDs, appendWildcardsToName);
            }
        }

        public void Search(UserGroupSearchDS searchDs)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchColibriUserGroup(searchDs);
            }
        }

        public void Search(SubstrateSearchDS searchDs)
        {
            Search(searchDs, true);
        }

        public void Search(SubstrateSearchDS searchDs, bool appendWildcardsToName)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchSubstrate(searchDs, appendWildcardsToName);
            }
        }

        public void Search(ColibriUserSearchDS searchDs)
        {
            Search(searchDs, true);
        }

        public void Search(ColibriUserSearchDS searchDs, bool appendWildcardsToName)
        {
            using (var ex = new ExtendedSearchDO())
            {
                ex.SearchColibriUser(searchDs, appendWildcardsToName);
            }
        }

        public bool LoadSharedBlobIfNeeded(DataRow row)
        {
            // The state is captured before loading so it can be compared afterwards.
            var originalRowState = row.RowState;

            bool successfulOperation = DataLayer.SharedBlob.SharedBlobManager.LoadSharedBlobIfNeeded(row);

            // Loading a blob writes into the row, which can mark it Modified. For a row that was
            // Unchanged, AcceptChanges puts it back to Unchanged so the loaded data does not look
            // like an edit. Added or Modified rows, and failed loads, keep their pending changes.
            if (successfulOperation && originalRowState == DataRowState.Unchanged)
            {
                row.AcceptChanges();
            }

            return successfulOperation;
        }

        public void SaveSharedBlobIfNeeded(DataRow row)
        {
            DataLayer.SharedBlob.SharedBlobManager.SaveBlobs(row);
        }

        public DatabaseVersion GetDatabaseVersion()
        {
            // With no connection string there is nothing to query, so null is returned instead of
            // a version, and callers must handle null.
            if (string.IsNullOrEmpty(ConnectionString))
            {
                return null;
            }

            return new DatabaseVersion();
        }

        public ResultDS GetResultDSByPhysicalSample(Guid physicalSampleOid)
        {
            return Results.GetResultByPhysicalSample(physicalSampleOid);
        }
    }
}

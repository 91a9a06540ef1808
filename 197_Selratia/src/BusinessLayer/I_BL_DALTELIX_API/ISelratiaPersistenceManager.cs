#region using

using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Domain.Constants;

#endregion

namespace Selratia.BusinessLayer.I_BL_DALTELIX_API
{
    /// <summary>
    /// Disposable, so callers should release instances with using or Dispose once persistence work
    /// is done.
    /// </summary>
    public interface ISelratiaPersistenceManager: IDisposable
    {
        #region Methods

        #region Get
        /// <summary>
        /// Gets a <see cref="FolderBO"/> by the folderType and FolderOID.
        /// This method does not check for usergroups.
        /// </summary>
        /// <param name="folderType"></param>
        /// <param name="folderOid"></param>
        /// <returns></returns>
        FolderBO? GetFolderBO(FolderType folderType, Guid folderOid);

        /// <summary>
        /// Gets a <see cref="FolderBO"/> by the folderType and the OID of the parent folder and checks for usergroups.
        /// </summary>
        /// <param name="folderType"></param>
        /// <param name="parentFolderOid"></param>
        /// <returns></returns>
        FolderBO? GetChildFolderBO(FolderType folderType, Guid parentFolderOid);

        /// <summary>
        /// Gets a <see cref="FolderBO"/> by the folderType and the OID of the parent folder.
        /// </summary>
        /// <param name="folderType"></param>
        /// <param name="parentFolderOid"></param>
        /// <param name="withUserGroupCheck"></param>
        /// <returns></returns>
        FolderBO? GetChildFolderBO(FolderType folderType, Guid parentFolderOid, bool withUserGroupCheck);

        /// <summary>
        /// Returns datasets for user groups, users and roles; the user role lookup is filtered by
        /// the given user OID.
        /// </summary>
        UserGroupDS GetUserGroupDS(Guid userGroupOid);
        ColibriUserDS GetSelratiaUserDS();
        RoleDS GetRoleDS();
        RoleDS GetUserRoleDS(Guid userOid);
        /// <summary>
        /// Despite its name, this returns a SampleBO wrapper rather than a bare SampleDS.
        /// </summary>
        SampleBO GetSampleDS(Guid sampleOid);
        /// <summary>
        /// Loads every sample in the collection in a single result; an empty collection is a
        /// boundary case callers should expect.
        /// </summary>
        SampleBO GetSamplesByListOfSampleOIDs(ICollection<Guid> sampleOiDs);

        /// <summary>
        /// This method loads all samples in the given folder.
        /// </summary>
        /// <param name="folderOid"></param>
        /// <returns></returns>
        SampleBO GetSampleDSByFolder(Guid folderOid);

        /// <summary>
        /// This method loads all samples with the given <paramref name="fullShadeOid"/>.<br />
        /// Such samples would be all individual patterns of a special interval.
        /// </summary>
        /// <param name="fullShadeOid"></param>
        /// <returns></returns>
        SampleBO GetSampleDSByFullShade(Guid fullShadeOid);

        /// <summary>
        /// This method loads all samples, which are referenced from <paramref name="groupingSampleOid"/> via the KORRESPONDENZ_GROUPING_INTERVAL_ENTRY table.
        /// </summary>
        /// <param name="groupingSampleOid"></param>
        /// <returns></returns>
        SampleDS GetSampleDSByGroupingSample(Guid groupingSampleOid);

        /// <summary>
        /// This method loads all individual samples for which <paramref name="masterStandardOid"/> is the reference standard in the MasterStandardDS table.
        /// </summary>
        /// <param name="masterStandardOid"></param>
        /// <returns></returns>
        SampleDS GetSampleDSByMasterStandard(Guid masterStandardOid);

        /// <summary>
        /// This method loads all samples which are derived from the samples
        /// inside <paramref name="result"/>.
        /// </summary>
        /// <param name="result">The resultDS with the samples oids as handles, the data shall be retrieved.</param>
        /// <returns></returns>
        SampleDS GetSampleDSByResultDS(ResultDS result);


        /// <summary>
        /// This method loads all samples, which is in jobOid.
        /// </summary>
        /// <param name="jobOid">Oid of Job.</param>
        /// <returns></returns>
        SampleDS GetSampleDSByJob(Guid jobOid);

        /// <summary>
        /// Loads one result by its OID; the overload below loads all results held in a folder.
        /// </summary>
        ResultDS GetResultDS(Guid resultOid);

        ResultDS GetResultDSByFolder(Guid folderOid);

        /// <summary>
        /// This method retrieves a PropertiesDS for a given <paramref name="tableType"/>.
        /// </summary>
        /// <param name="tableType"></param>
        /// <param name="recordOid"></param>
        /// <param name="sequence"></param>
        /// <returns></returns>
        PropertiesDS GetPropertiesDS(CustomPropertiesType tableType, Guid recordOid, int sequence);

        /// <summary>
        /// gets Selratia User OID by User name
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        Guid GetSelratiaUserOIDByUserName(String userName);

        /// <summary>
        /// The list dataset enumerates colorant sets, while GetColorantSetDS loads the full data of
        /// one set.
        /// </summary>
        ColorantSetListDS GetColorantSetListDS();
        ColorantSetDS GetColorantSetDS(Guid colorantSetOid);
        SpectrumConditionsDS GetSlots();
        /// <summary>
        /// The parameterless overload takes no activity filter; pass true to keep only active
        /// slots.
        /// </summary>
        SpectrumConditionsDS GetSlots(bool showOnlyActive);
        TranslationDS GetTranslationDS();
        StatusDS GetAllStatus();

        /// <summary>
        /// Gets all samples for a physical sample.
        /// </summary>
        /// <param name="physicalSampleOid"></param>
        /// <returns></returns>
        ResultDS GetResultDSByPhysicalSample(Guid physicalSampleOid);

        /// <summary>
        /// Gets images for an design. Hashkey needs to be null
        /// </summary>
        /// <param name="imageOid">Primary Key</param>
        /// <returns></returns>
        ImageDS GetSelratiaImage(Guid imageOid);

        /// <summary>
        /// Gets an image by a given hashkey.
        /// </summary>
        /// <param name="hashkey">The hashkey of the image.</param>
        /// <returns></returns>
        ImageDS GetSelratiaImage(string hashkey);

        /// <summary>
        /// A design can be loaded directly by its OID, or through the job that refers to it.
        /// </summary>
        DesignDS GetDesign(Guid designOid);

        DesignDS GetDesignByJobOID(Guid jobOid);

        /// <summary>
        /// This method loads the report settings given the Folder Oid
        /// that specifies the borrowing path.<br />
        /// This method does not fill the "dynamic blobs".
        /// </summary>
        /// <param name="folderOid"></param>
        /// <returns></returns>
        ReportSettingsBO GetReportSettingsByFolderOID(Guid folderOid);

        #endregion
        #region Save

        /// <summary>
        /// One Save overload per dataset type; only the SampleDS overload reports success through
        /// its bool return.
        /// </summary>
        void Save(FolderDS ds);
        void Save(UserGroupDS ds);
        void Save(RoleDS ds);
        void Save(ColibriUserDS ds);
        bool Save(SampleDS ds);
        /// <summary>
        /// Saves several sample business objects in one call.
        /// </summary>
        void Save(IEnumerable<SampleBO> samples);
        void Save(ResultDS ds);
        void Save(PropertiesDS properties);
        void Save(ColorantSetDS ds);
        void Save(StatusDS ds);
        void Save(ImageDS ds);
        void Save(DesignDS ds);
        void Save(BrandDS ds);
        void Save(FeasibilityDS ds);

        #endregion
        #region Search
        /// <summary>
        /// FolderType and paging parameters must be set
        /// </summary>
        /// <param name="searchDs"></param>
        void Search(BrandSearchDS searchDs);

        /// <summary>
        /// FolderType and paging parameters must be set
        /// </summary>
        /// <param name="searchDs"></param>
        /// <param name="appendWildcardsToName"></param>
        void Search(BrandSearchDS searchDs, bool appendWildcardsToName);

        /// <summary>
        /// FolderType and paging parameters must be set
        /// </summary>
        /// <param name="searchDs"></param>
        void Search(JobSearchDS searchDs);

        /// <summary>
        /// FolderType and paging parameters must be set
        /// </summary>
        /// <param name="searchDs"></param>
        /// <param name="appendWildcardsToId"></param>
        void Search(JobSearchDS searchDs, bool appendWildcardsToId);

        /// <summary>
        /// FolderType and paging parameters must be set
        /// </summary>
        /// <param name="searchDs"></param>
        /// <param name="appendWildcardsToId"></param>
        /// <param name="appendWildcardsToName"></param>
        void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName);

        /// <summary>
        /// FolderType and paging parameters must be set
        /// </summary>
        /// <param name="searchDs"></param>
        /// <param name="appendWildcardsToId"></param>
        /// <param name="appendWildcardsToName"></param>
        /// <param name="appendWildcardsToCustomProperties"></param>
        void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties);

        /// <summary>
        /// FolderType and paging parameters must be set
        /// </summary>
        /// <param name="searchDs"></param>
        /// <param name="appendWildcardsToId"></param>
        /// <param name="appendWildcardsToName"></param>
        /// <param name="appendWildcardsToCustomProperties"></param>
        /// <param name="allGroups"></param>
        void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups);

        /// <summary>
        /// FolderType and paging parameters must be set
        /// </summary>
        /// <param name="searchDs"></param>
        /// <param name="appendWildcardsToId"></param>
        /// <param name="appendWildcardsToName"></param>
        /// <param name="appendWildcardsToCustomProperties"></param>
        /// <param name="allGroups"></param>
        /// <param name="appendWildcardsToBrandName"></param>
        void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties, bool allGroups, bool appendWildcardsToBrandName);

        /// <summary>
        /// Each overload without a bool leaves the name unwildcarded; the bool variants choose
        /// whether wildcards are added to the name.
        /// </summary>
        void Search(MasterStandardSearchDS searchDs);
        void Search(MasterStandardSearchDS searchDs, bool appendWildcardsToName);

        void Search(StandardSearchDS searchDs);
        void Search(StandardSearchDS searchDs, bool appendWildcardsToName);

        void Search(DependentStandardSearchDS searchDs);
        void Search(DependentStandardSearchDS searchDs, bool appendWildcardsToName);

        /// <summary>
        /// User-group search has no wildcard option.
        /// </summary>
        void Search(UserGroupSearchDS searchDs);

        void Search(SubstrateSearchDS searchDs);
        void Search(SubstrateSearchDS searchDs, bool appendWildcardsToName);

        void Search(ColibriUserSearchDS searchDs);
        void Search(ColibriUserSearchDS searchDs, bool appendWildcardsToName);

        #endregion

        /// <summary>
        /// for database-access. Gets the connection-string of the database.
        /// </summary>
        string ConnectionString { get; }
        /// <summary>
        /// Shared-blob helpers move blob columns of the row to and from a shared blob table; the
        /// load reports through its return value whether anything was loaded.
        /// </summary>
        bool LoadSharedBlobIfNeeded(DataRow row);
        void SaveSharedBlobIfNeeded(DataRow row);
        /// <summary>
        /// Reads the version stored in the connected database.
        /// </summary>
        DatabaseVersion GetDatabaseVersion();

        /// <summary>
        /// This method tries to locate blobs which may reside in a shared blob table.
        /// </summary>
        /// <param name="dataRow"></param>
        void InPlaceBlobberPreLoadBlobs(DataRow dataRow);

        /// <summary>
        /// Counterpart of InPlaceBlobberPreLoadBlobs, which locates blobs that may reside in the
        /// shared blob table.
        /// </summary>
        void InPlaceBlobberLoadBlobs(DataRow dataRow);

        /// <summary>
        /// Gets the data source of the database connection.
        /// </summary>
        string DataSource { get; }

        /// <summary>
        /// Gets the Initial Catalog of the database connection.
        /// </summary>
        string InitialCatalog { get; }

        #endregion
    }
}

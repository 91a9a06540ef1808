/*
 * Answers the persistence-manager interface from one ExportQCJob held in memory rather than from a
 * database. Reads of folders, samples, results, spectrum conditions and designs return the job's
 * own FolderBo, SampleBo, ResultBo, SpectrumConditionsBo and DesignBO, several of them ignoring
 * the OID passed in. Other reads give empty datasets, null or false. GetSampleDSByFolder is the
 * only read that builds a new dataset from the job's export samples.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;


namespace Selratia.BusinessObject.Export
{
    /// <summary>
    /// Lets code written against ISelratiaPersistenceManager read an ExportQCJob's data without a
    /// database connection.
    /// </summary>
    public class ExportQCJobPersistenceManager : ISelratiaPersistenceManager, IDisposable
    {
        /// <summary>
        /// Job whose in-memory data the reads below return; set once in the constructor.
        /// </summary>
        private readonly ExportQCJob exportQcJob;

        public ExportQCJobPersistenceManager(ExportQCJob job)
        {
            this.exportQcJob = job;
        }

        #region IDisposable
        /// <summary>
        /// Will not be implemented for ExportQcJobPersistenceManager
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Yields null, the default for string.
        /// </summary>
        public string? ConnectionString => default;
        #endregion


        #region ApplicationDBService

        /// <summary>
        /// Gets the one and only folder with the folderOid
        /// </summary>
        /// <param name="folderType"></param>
        /// <param name="folderOid">The oid of the folder that should be loaded.</param>
        /// <returns>FolderBO that contains one Folder and its parent folders if the folder exists in QCJob; else empty FolderBO without any rows</returns>
        public FolderBO GetFolderBO(FolderType folderType, Guid folderOid)
        {
            // When the folder exists, the whole FolderBo is returned, so callers get every folder
            // of the job and not only the requested one; folderType is not used.
            FolderBO folderBo = this.exportQcJob.FolderBo;
            if (folderBo.Folder.FindByFolder_OID(folderOid) != null)
            {
                return folderBo;
            }

            // An unknown OID gives a new empty FolderBO, not null.
            return new FolderBO();
        }


        /// <summary>
        /// Gets the children of the parentFolder
        /// </summary>
        /// <param name="folderType"></param>
        /// <param name="parentFolderOid">The parent folder OID of the child folder</param>
        /// <returns>FolderBO that contains N Folders, where N is the number of children in QcJob: all children are added!</returns>
        public FolderBO GetChildFolderBO(FolderType folderType, Guid parentFolderOid)
        {
            // Both parentFolderOid and folderType are ignored: every folder of the job is
            // returned.
            return this.exportQcJob.FolderBo;
        }

        public UserGroupDS GetUserGroupDS(Guid userGroupOid)
        {
            throw new NotImplementedException();
        }

        public ColibriUserDS GetSelratiaUserDS()
        {
            throw new NotImplementedException();
        }

        public RoleDS GetRoleDS()
        {
            throw new NotImplementedException();
        }

        public RoleDS GetUserRoleDS(Guid userOid)
        {
            throw new NotImplementedException();
        }

        public SampleBO GetSampleDS(Guid sampleOid)
        {
            // Delegates to the job's SampleBo to get the dataset of the single sample with this
            // OID.
            return exportQcJob.SampleBo.GetSingleSampleDS(sampleOid);
            
        }

        public SampleBO GetSamplesByListOfSampleOIDs(ICollection<Guid> sampleOiDs)
        {
            throw new NotImplementedException();
        }

        public SampleBO GetSampleDSByFolder(Guid folderOid)
        {
            // Builds a new SampleBO and merges into it the single-sample dataset of each export
            // sample whose FolderIDs contain the folder OID; an unknown folder gives an empty
            // SampleBO.
            SampleBO sampleBo = new SampleBO();
         
            foreach (var item in exportQcJob.ExportSamples.Samples)
            {
                if( item.FolderIDs.Contains(folderOid)){
                    // The cast expects SampleImpl; an item of any other type throws
                    // InvalidCastException.
                    sampleBo.Merge(((SampleImpl)item).SingleSampleDS);
                }
            } 
            return sampleBo;
        }

        public SampleBO GetSampleDSByFullShade(Guid fullShadeOid)
        {
            // The OID is ignored; the job's whole SampleBo is returned.
            return exportQcJob.SampleBo;
        }

        public SampleDS GetSampleDSByGroupingSample(Guid groupingSampleOid)
        {
            throw new NotImplementedException();
        }

        public SampleDS GetSampleDSByMasterStandard(Guid masterStandardOid)
        {
            // The OID is ignored; the job's whole SampleBo is returned as a SampleDS.
            return exportQcJob.SampleBo;
        }

        public SampleDS GetSampleDSByResultDS(ResultDS result)
        {
            // Returns a new empty SampleDS whatever result is passed.
            return new SampleDS();
        }

        public SampleDS GetSampleDSByJob(Guid jobOid)
        {
            // Returns a new empty SampleDS for any job OID.
            return new SampleDS();
        }

        public ResultDS GetResultDS(Guid resultOid)
        {
            // Every result OID gets the job's whole ResultBo.
            return exportQcJob.ResultBo;
        }

        public ResultDS GetResultDSByFolder(Guid folderOid)
        {
            // Every folder OID gets the job's whole ResultBo.
            return exportQcJob.ResultBo;
        }

        public PropertiesDS GetPropertiesDS(CustomPropertiesType tableType, Guid recordOid, int sequence)
        {
            // Properties are never loaded here: an empty PropertiesDS is returned for any table
            // type, record and sequence.
            return new PropertiesDS();
        }

        public Guid GetSelratiaUserOIDByUserName(string userName)
        {
            throw new NotImplementedException();
        }

        public ColorantSetListDS GetColorantSetListDS()
        {
            throw new NotImplementedException();
        }

        public ColorantSetDS GetColorantSetDS(Guid colorantSetOid)
        {
            throw new NotImplementedException();
        }

        public SpectrumConditionsDS GetSlots()
        {
            // Delegates with showOnlyActive set to true.
            return GetSlots(true);
        }

        public SpectrumConditionsDS GetSlots(bool showOnlyActive)
        {
            // Returns the job's spectrum conditions whatever showOnlyActive is.
            return exportQcJob.SpectrumConditionsBo;
        }

        public TranslationDS GetTranslationDS()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns a new empty StatusDS.
        /// </summary>
        public StatusDS GetAllStatus()
        {
            return new StatusDS();
        }

        public void Save(FolderDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(UserGroupDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(RoleDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(ColibriUserDS ds)
        {
            throw new NotImplementedException();
        }

        public bool Save(SampleDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(IEnumerable<SampleBO> samples)
        {
            throw new NotImplementedException();
        }

        public void Save(ResultDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(PropertiesDS properties)
        {
            throw new NotImplementedException();
        }

        public void Save(ColorantSetDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(StatusDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(ImageDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(DesignDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(BrandDS ds)
        {
            throw new NotImplementedException();
        }

        public void Save(FeasibilityDS ds)
        {
            throw new NotImplementedException();
        }

        public void Search(BrandSearchDS searchDs)
        {
            throw new NotImplementedException();
        }

        public void Search(BrandSearchDS searchDs, bool appendWildcardsToName)
        {
            throw new NotImplementedException();
        }

        public void Search(JobSearchDS searchDs)
        {
            throw new NotImplementedException();
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId)
        {
            throw new NotImplementedException();
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName)
        {
            throw new NotImplementedException();
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName, bool appendWildcardsToCustomProperties)
        {
            throw new NotImplementedException();
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName,
            bool appendWildcardsToCustomProperties, bool allGroups)
        {
            throw new NotImplementedException();
        }

        public void Search(JobSearchDS searchDs, bool appendWildcardsToId, bool appendWildcardsToName,
            bool appendWildcardsToCustomProperties, bool allGroups, bool appendWildcardsToBrandName)
        {
            throw new NotImplementedException();
        }

        public void Search(MasterStandardSearchDS searchDs)
        {
            throw new NotImplementedException();
        }

        public void Search(MasterStandardSearchDS searchDs, bool appendWildcardsToName)
        {
            throw new NotImplementedException();
        }

        public void Search(StandardSearchDS searchDs)
        {
            throw new NotImplementedException();
        }

        public void Search(StandardSearchDS searchDs, bool appendWildcardsToName)
        {
            throw new NotImplementedException();
        }

        public void Search(DependentStandardSearchDS searchDs)
        {
            throw new NotImplementedException();
        }

        public void Search(DependentStandardSearchDS searchDs, bool appendWildcardsToName)
        {
            throw new NotImplementedException();
        }

        public void Search(UserGroupSearchDS searchDs)
        {
            throw new NotImplementedException();
        }

        public void Search(SubstrateSearchDS searchDs)
        {
            throw new NotImplementedException();
        }

        public void Search(SubstrateSearchDS searchDs, bool appendWildcardsToName)
        {
            throw new NotImplementedException();
        }

        public void Search(ColibriUserSearchDS searchDs)
        {
            throw new NotImplementedException();
        }

        public void Search(ColibriUserSearchDS searchDs, bool appendWildcardsToName)
        {
            throw new NotImplementedException();
        }

        public bool LoadSharedBlobIfNeeded(DataRow row)
        {
            // Reports false for every row, and no blob is loaded.
            return false;
        }

        public void SaveSharedBlobIfNeeded(DataRow row)
        {
            throw new NotImplementedException();
        }

        public DatabaseVersion GetDatabaseVersion()
        {
            throw new NotImplementedException();
        }

        public ResultDS GetResultDSByPhysicalSample(Guid physicalSampleOid)
        {
            throw new NotImplementedException();
        }

        public FolderBO GetChildFolderBO(FolderType folderType, Guid parentFolderOid, bool withUserGroupCheck)
        {
            // Same result as the two-argument overload: folderType, the parent OID and
            // withUserGroupCheck are all ignored.
            return this.exportQcJob.FolderBo;
        }

        public ImageDS GetSelratiaImage(Guid imageOid)
        {
            // Returns null for any image OID, so callers must handle a missing image.
            return null;
        }

        public ImageDS GetSelratiaImage(string hashkey)
        {
            throw new NotImplementedException();
        }

        public DesignDS GetDesign(Guid designOid)
        {
            // The OID is ignored; the job's DesignBO is returned.
            return this.exportQcJob.DesignBO;
        }

        public DesignDS GetDesignByJobOID(Guid jobOid)
        {
            // Returns the job's DesignBO for any job OID.
            return this.exportQcJob.DesignBO;
        }

        public ReportSettingsBO? GetReportSettingsByFolderOID(Guid folderOid)
        {
            // Returns null for every folder, so callers must handle missing report settings.
            return null;
        }

        public string DataSource => throw new NotImplementedException();
        public string InitialCatalog => throw new NotImplementedException();

        public void InPlaceBlobberLoadBlobs(DataRow dataRow)
        {
            throw new NotImplementedException();
        }

        public void InPlaceBlobberPreLoadBlobs(DataRow dataRow)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}

/*
 * Serves as the common base for folder-like business objects that each wrap one row of a folder
 * dataset, identified by a fixed folder OID. The folder, result, sample, report-settings and
 * custom-property data are loaded lazily on first access and cached in fields. Property accessors
 * look the folder row up again on every call. Partner (user group) links are rows in the
 * UserGroup_Folder table, and adding or removing them can cascade up the parent chain or down
 * through subfolders, saving as it goes. Save persists only when something changed, then clears
 * the caches, and Reload drops every loaded dataset so the next access refetches it.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Selratia.Biz;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Recipe;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Persistence.SqlServer.Legacy;

#endregion

namespace Selratia.BusinessObject;

/// <summary>
/// Derived types supply FolderType and may override CreateResult, AddFolderAccessFromParentFolder
/// and Delete; everything else works off the folder OID passed to a constructor.
/// </summary>
public abstract class FolderImpl : BOImpl, IFolder
{
    #region Private enums

    /// <summary>
    /// Decides which result implementation CreateResult builds, which subfolders the partner
    /// cascades and access checks visit, and which siblings the name-uniqueness queries compare
    /// against.
    /// </summary>
    public abstract FolderType FolderType
    {
        get;
        set;
    }

    #endregion

    #region Private fields

    /// <summary>
    /// Shared by all instances and filled once, under a lock, by the first ContainingSampleType
    /// call.
    /// </summary>
    private static readonly IDictionary<FolderType, SAMPLE_TYPE> FolderToSampleMapping = new Dictionary<FolderType, SAMPLE_TYPE>();
    /// <summary>
    /// Set only in the constructors; FolderRow, the lazy loaders and the cache removals all key on
    /// this value.
    /// </summary>
    private readonly Guid folderOid = Guid.Empty;
    private bool isNew;
    /// <summary>
    /// These three stay null until first use, and Reload and Delete set them back to null to force
    /// a fresh read from persistence.
    /// </summary>
    private FolderBO folderBo;
    private ResultBO resultBo;
    private SampleBO sampleBo;
    private readonly CustomPropertiesType propertiesTableType;
    /// <summary>
    /// Set by the Blob setter when the blob text changes. While it is true the Blob accessors skip
    /// reloading the shared blob, so the pending edit is not overwritten; Save then writes the
    /// shared blob and clears the flag.
    /// </summary>
    private bool needSaveBlob;
    private ICustomPropertyContainer properties;
    /// <summary>
    /// ResultList is built once by AllResult and then edited in place by RemoveResult.
    /// DeletedResultList holds removed results that were already persisted, so the next Save can
    /// call SaveChildren on them.
    /// </summary>
    protected List<IResult> ResultList;
    protected List<IResult> DeletedResultList;
    protected IBOPool BoPool;
    private ReportSettingsBO reportSettingsBo;

    /// <summary>
    /// CalculateColorPreview turns this off for its own Save so that a recomputed preview does not
    /// change the stored modification user and time.
    /// </summary>
    protected bool UpdateUserAndTimeOnSave = true;
    #endregion

    #region Constructors



    /// <summary>
    /// Uses an already loaded folder dataset, so the FolderBO getter does not query again;
    /// folderRow is only read for its OID.
    /// </summary>
    protected FolderImpl(FolderBO folder, FolderDS.FolderRow folderRow,
        CustomPropertiesType propertiesTableType)
    {
        folderBo = folder;
        folderOid = folderRow.Folder_OID;
        this.propertiesTableType = propertiesTableType;
    }

    /// <summary>
    /// Only the OID is stored here; the folder dataset is loaded on the first FolderRow or FolderBO
    /// access.
    /// </summary>
    protected FolderImpl(Guid folderGuid, CustomPropertiesType propertiesTableType)
    {
        folderOid = folderGuid;
        this.propertiesTableType = propertiesTableType;
    }

    #endregion

    #region Public/BO Members

    public override bool IsNew
    {
        [System.Diagnostics.DebuggerStepThrough]
        get { return isNew; }
        [System.Diagnostics.DebuggerStepThrough]
        set { isNew = value; }
    }

    /// <summary>
    /// Goes through FolderRow, so reading it loads the folder dataset and throws if this folder's
    /// row is not in it.
    /// </summary>
    public override DataRowState RowState => FolderRow.RowState;

    #endregion

    #region IFolder Members

    /// <summary>
    /// The pool is created on first use and shared by SetResultDS and SampleBO, which fill it with
    /// samples.
    /// </summary>
    public IBOPool BOPool => BoPool ?? (BoPool = new BOPoolImpl());

    /// <summary>
    /// Gets the properties dataset of this folder.
    /// </summary>
    public PropertiesDS PropertiesDS => Properties.PropertiesDS;

    /// <summary>
    /// Gets all the properties relative to the current implementation type 
    /// (job template, job, standard template, standard, etc.)
    /// </summary>
    public ICustomPropertyContainer Properties
    {
        get
        {
            // The container is keyed by the properties table type chosen at construction and this
            // OID; Reload nulls it so it is rebuilt on the next access.
            return properties ?? (properties = new CustomPropertyContainerImpl(propertiesTableType, OID));
        }
        set { properties = value; }
    }

    /// <summary>
    /// Methods copies the CustomProperties from the implementation object  
    /// to the newGuid.
    /// </summary>
    /// <param name="newGuid"></param>
    public void CopyProperties(Guid newGuid)
    {
        Properties.CopyProperties(newGuid);
    }

    public ICustomPropertyContainer CloneProperties(Guid newGuid)
    {
        return Properties.CloneProperties(newGuid);
    }

    public void SaveProperties()
    {
        Properties.SaveProperties();
    }

    public override Guid OID
    {
        [System.Diagnostics.DebuggerStepThrough]
        get { return folderOid; }
    }

    /// <summary>
    /// Without a parent and with a signed-in principal, exactly one group is added: the default
    /// folder-access group, or else the first partner of the current user. Without a principal,
    /// every partner of the current user is added. With a parent, each of the parent's partners is
    /// copied with the type that GetPartnerFolderType finds for it. Nothing is saved here, because
    /// AddPartner is called without its populate flags.
    /// </summary>
    public virtual void AddFolderAccessFromParentFolder()
    {
        var parent = ParentFolder;

        if (parent == null)
        {
            var userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            if (userState.Principal != null)
            {
                // add user's UserGroups with default partnerFolderType
                var oid = userState.GetFolderAccessDefaultGroupOid(ServiceLocator.ObjectFactory.Create<IColibriLogger>());
                if (oid == Guid.Empty)
                {
                    foreach (var partner in ColibriBusinessObjectFactory.GetAllPartnersEnumOfCurrentUser())
                    {
                        oid = partner.OID;
                        // Only the first enumerated partner is wanted as a fallback default; a
                        // later partner is never considered.
                        break; // take only the first
                    }
                }
                if (oid != Guid.Empty)
                {
                    var partner = ColibriBusinessObjectFactory.GetPartner(oid);
                    AddPartner(partner, PARTNER_FOLDER_TYPE.Unspecified);
                }
            }
            else
            {
                // add all UserGroups with default partnerFolderType
                var enumerator = ColibriBusinessObjectFactory.GetAllPartnersEnumOfCurrentUser();
                if (enumerator != null)
                {
                    foreach (var partner in enumerator)
                    {
                        AddPartner(partner, PARTNER_FOLDER_TYPE.Unspecified);
                    }
                }
            }
        }
        else
        {
            var enumerator = parent.AllPartnerEnum;
            while (enumerator.MoveNext())
            {
                var partner = enumerator.Current;
                AddPartner(partner, GetPartnerFolderType(partner));
            }
        }
    }

    /// <summary>
    /// Scans the loaded UserGroup_Folder rows, skipping deleted ones. The first row whose group OID
    /// matches the partner decides the result: its stored type, or Unspecified if the type is null.
    /// When no row matches, the result is also Unspecified.
    /// </summary>
    public PARTNER_FOLDER_TYPE GetPartnerFolderType(IPartner partner)
    {
        var enumerator = FolderBO.UserGroup_Folder.GetEnumerator();
        if (enumerator == null)
        {
            throw new Exception("Enumerator is null!");
        }
        while (enumerator.MoveNext())
        {
            var row = (FolderDS.UserGroup_FolderRow)enumerator.Current;
            if (row.RowState != DataRowState.Deleted)
            {
                if (row.ColibriUserGroup_OID == partner.OID)
                {
                    if (!row.IsTypeNull())
                    {
                        return (PARTNER_FOLDER_TYPE)row.Type;
                    }
                    break;
                }
            }
        }
        return PARTNER_FOLDER_TYPE.Unspecified;
    }

    /// <returns>Returns false if there are no changes in DataSet</returns>
    public override bool Save()
    {
        #region cleaning old dataset

        if (folderBo != null)
        {
            // Each loaded dataset is passed through UpdatePreparation.UnchangeChanges before the
            // HasChanges checks below, so those checks see the datasets only after that step.
            UpdatePreparation.UnchangeChanges(folderBo);
        }
        if (resultBo != null)
        {
            UpdatePreparation.UnchangeChanges(resultBo);
        }
        if (sampleBo != null)
        {
            UpdatePreparation.UnchangeChanges(sampleBo);
        }

        #endregion

        // if no changes, then ready to return
        if (folderBo != null && folderBo.HasChanges()
            || resultBo != null && resultBo.HasChanges()
            || sampleBo != null && sampleBo.HasChanges()
            || reportSettingsBo != null && reportSettingsBo.HasChanges()
            || HasPropertyChanges())
        {
            #region Save my changes

            if (folderBo != null)
            {
                var folderRow = FolderRow;
                // The modification time is stored in UTC, and the user name comes from the current
                // claims principal. An empty or missing name is written as DB null rather than as
                // an empty string.
                if (UpdateUserAndTimeOnSave)
                {
                    folderRow.ModificationDate = DateTime.UtcNow;
                    var userName = ServiceLocator.ObjectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal?.Identity?.Name;
                    if (string.IsNullOrEmpty(userName))
                        folderRow.SetColibriUserNull();
                    else
                        folderRow.ColibriUser = userName;
                }

                // The shared blob is written before the folder dataset, and the flag is reset so a
                // later Save without a new blob edit does not write it again.
                if (needSaveBlob)
                {
                    SelratiaPersistenceManager.Instance.SaveSharedBlobIfNeeded(folderRow);
                    needSaveBlob = false;
                }
                SelratiaPersistenceManager.Instance.Save(FolderBO);
            }

            // Runs even when only properties or report settings changed; it does nothing unless
            // results were loaded.
            SaveResultChildren();

            // Uses the field, not Properties, so an unloaded container is not created just to be
            // saved.
            properties?.Save();
            BoPool?.Clear();
            // Removes this folder from the factory cache so a later factory lookup rebuilds it
            // from the saved state.
            ColibriBusinessObjectFactory.RemoveFromCache(OID);
            isNew = false;

            // Results removed through RemoveResult are no longer in AllResult, so their children
            // are saved here; the list is then dropped so they are not saved twice.
            if (DeletedResultList != null)
            {
                foreach (var result in DeletedResultList)
                {
                    result.SaveChildren();
                }
                DeletedResultList = null;
            }
            // Goes through the property, so report settings are fetched from the factory here if
            // they were not loaded before.
            ReportSettingsBO?.Save();
            #endregion
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Explicitly saves Result children.
    /// </summary>
    public void SaveResultChildren()
    {
        // Does nothing unless the result dataset is loaded. All result children write their sample
        // changes into one shared SampleDS, which is saved before the result dataset. A change log
        // is used only when change logging is enabled and this folder is an IJob.
        if (resultBo != null)
        {
            var samples = new SampleDS();
            var results = AllResult;
            IChangeLog log = null;
            if (ColibriStatus.ChangeLogEnabled && this is IJob job)
                log = job.ChangeLog;
            foreach (var result in results)
            {
                var changeLogResult = (IBO)result;
                ((ResultImpl)changeLogResult).SaveChildren(samples, log);

                ColibriBusinessObjectFactory.RemoveFromCache(changeLogResult.OID);
            }
            SelratiaPersistenceManager.Instance.Save(samples);

            if (log != null)
            {
                // Only rows with sequence 1 are logged, so adding or removing a standard logs one
                // entry even when its result has several sequence rows. The scan reads the Added
                // and Deleted row states, so it runs before the result dataset is saved.
                foreach (ResultDS.ResultRow row in resultBo.Result)
                {
                    if (row.RowState == DataRowState.Added
                        && row.Sequence == 1)
                    {
                        log.AddChangeLog(EventType.AddStandardToJob, "Standard Added");
                    }
                    else if (row.RowState == DataRowState.Deleted
                        && (int)row[resultBo.Result.SequenceColumn, DataRowVersion.Original] == 1)
                    {
                        log.AddChangeLog(EventType.DeleteStandardFromJob, "Standard Removed");
                    }
                }
            }

            SelratiaPersistenceManager.Instance.Save(resultBo);
        }
    }

    /// <summary>
    /// Clears the shared blob data on the folder row when the row is still present in the loaded
    /// dataset. It then drops the result list, the deleted-result list, every loaded dataset and
    /// the property container, and removes this folder from the factory cache, so the next access
    /// reads everything fresh.
    /// </summary>
    public override void Reload()
    {
        if (folderBo != null)
        {
            needSaveBlob = false;
            // if it is still in DB then we need to reload or it will be saved without good OID
            if (FolderBO.Folder.FindByFolder_OID(OID) != null)
            {
                FolderRow.SetSharedBlobDataNull();
            }
        }
        ResultList = null;
        DeletedResultList = null;
        folderBo = null;
        resultBo = null;
        sampleBo = null;
        properties = null;
        ColibriBusinessObjectFactory.RemoveFromCache(OID);
    }

    public FolderBO FolderBO
    {
        get
        {
            if (folderBo == null)
            {
                // Loaded with FolderType.Unknown and keyed only by this OID.
                folderBo = SelratiaPersistenceManager.Instance.GetFolderBO(FolderType.Unknown, OID);
            }
            return folderBo;
        }
    }

    public FolderDS.FolderRow FolderRow
    {
        get
        {
            // Looked up by primary key on every access rather than cached, so the row from the
            // current folderBo is always used after a reload.
            var restulRow = FolderBO.Folder.FindByFolder_OID(folderOid);

            if (restulRow == null)
            {
                // Reached when the folder dataset does not contain this OID; every accessor built
                // on FolderRow throws in that case.
                throw new ApplicationException("Cannot access entity Folder_OID " + folderOid);
            }

            return restulRow;
        }
    }

    public ResultBO ResultBO
    {
        get
        {
            if (resultBo == null)
            {
                // On first access the results are fetched by folder OID, and SetResultDS also
                // loads the job's samples into the pool.
                var resultDs = SelratiaPersistenceManager.Instance.GetResultDSByFolder(OID);

                SetResultDS(resultDs);
            }
            return resultBo;
        }
    }

    /// <summary>
    /// Keeps any result dataset that is already loaded. Unlike SetResultDS, it neither clears nor
    /// refills the BO pool.
    /// </summary>
    public void PreloadResultBO(ResultDS resultDs)
    {
        if (resultBo == null)
        {
            resultBo = resultDs as ResultBO ?? new ResultBO(resultDs);
        }
    }

    /// <summary>
    /// Replaces any loaded result dataset, but it does not reset ResultList, so results already
    /// built from the old dataset stay cached. The pool is cleared and refilled with the samples
    /// fetched by job OID before the new dataset is wrapped.
    /// </summary>
    public void SetResultDS(ResultDS resultDs)
    {
        BOPool.Clear();
        var sampleDs = SelratiaPersistenceManager.Instance.GetSampleDSByJob(OID);
        BOPool.PutSamples(sampleDs);
        if (resultDs is ResultBO bo)
            resultBo = bo;
        else
            resultBo = new ResultBO(resultDs);
    }

    public SampleBO SampleBO
    {
        get
        {
            // Archived and historized samples are removed right after loading. The AcceptChanges
            // call leaves the pruned dataset with no pending changes, so Save does not treat the
            // pruning as edits.
            if (sampleBo == null)
            {
                sampleBo = SelratiaPersistenceManager.Instance.GetSampleDSByFolder(OID);
                sampleBo.RemoveSamplesWithStatus(SampleLifeCycleStatus.Archived);
                sampleBo.RemoveSamplesWithStatus(SampleLifeCycleStatus.Historized);
                sampleBo.AcceptChanges();
                BOPool.PutSamples(sampleBo);
            }
            return sampleBo;
        }
    }

    public string ID
    {
        get
        {
            if (FolderRow.IsIDNull())
            {
                return null;
            }
            return FolderRow.ID;
        }
        set
        {
            // A null, empty or whitespace-only ID is stored as DB null, and the getter then
            // returns null.
            if (value == null || value.Trim().Length == 0)
            {
                FolderRow.SetIDNull();
            }
            else
            {
                FolderRow.ID = value;
            }
        }
    }

    public string Name
    {
        get => FolderRow.Name;
        set
        {
            // Writes only on a real change, so assigning the same name leaves the row untouched.
            if (FolderRow.Name != value)
            {
                FolderRow.Name = value;
            }
        }
    }

    public string Memo
    {
        get
        {
            if (FolderRow.IsMemoNull())
            {
                return null;
            }
            return FolderRow.Memo;
        }
        set
        {
            // Null clears the column; other values are written only when they differ from the
            // stored memo.
            if (value == null)
            {
                FolderRow.SetMemoNull();
                return;
            }
            if (FolderRow.IsMemoNull() || FolderRow.Memo != value)
            {
                FolderRow.Memo = value;
            }
        }
    }

    /// <summary>
    /// The sample attaches itself to the folder. Both the cached sample dataset and the stored
    /// color preview are then dropped, so the next SampleBO read and ColorPreview read recompute
    /// them.
    /// </summary>
    public void AddSample(ISample sample)
    {
        sample.AddToFolder(this);
        sampleBo = null; // we force re-reading of sample bo
        FolderRow.SetColorPreviewNull();
    }

    public void RemoveSample(ISample sample)
    {
        sample.RemoveFromFolder(this);
        sampleBo = null; // we force re-reading of sample bo
        FolderRow.SetColorPreviewNull();
    }

    /// <summary>
    /// Builds a fresh snapshot list on each read, skipping deleted and archived rows; every
    /// SampleImpl wraps the shared SampleBO. Historized samples were already removed when SampleBO
    /// loaded.
    /// </summary>
    public IEnumerator<ISample> AllSamplesEnum
    {
        get
        {
            List<ISample> list = new List<ISample>();
            var enumerator = SampleBO.Sample.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var row = (SampleDS.SampleRow)enumerator.Current;
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row.IsStatusNull() || row.Status != SampleLifeCycleStatus.Archived.Code)
                    {
                        list.Add(new SampleImpl(SampleBO, row));
                    }
                }
            }
            return list.GetEnumerator();
        }
    }

    public IEnumerator<IResult> AllResultEnum => AllResult.GetEnumerator();

    /// <summary>
    /// Built once and cached. Rows that are deleted, that have a null Folder_OID or that belong to
    /// another folder are skipped. Several rows can share one Result_OID, and only the first
    /// creates a result. The list is then sorted and fulltone samples are assigned, which casts
    /// each result to ResultImpl. The returned read-only wrapper is created over the live list on
    /// each call.
    /// </summary>
    public IList<IResult> AllResult
    {
        get
        {
            if (ResultList == null)
            {
                ResultList = new List<IResult>();
                var enumerator = ResultBO.Result.GetEnumerator();
                Dictionary<Guid, IResult> map = new Dictionary<Guid, IResult>();
                while (enumerator.MoveNext())
                {
                    var row = (ResultDS.ResultRow)enumerator.Current;
                    if (row.RowState != DataRowState.Deleted)
                    {
                        if (!map.ContainsKey(row.Result_OID))
                        {
                            if (!row.IsFolder_OIDNull() && row.Folder_OID == OID)
                            {
                                var result = CreateResult(row);
                                ResultList.Add(result);
                                map.Add(row.Result_OID, result);
                            }
                        }
                    }
                }
                SortResultList();
                foreach (var result in ResultList)
                {
                    var impl = (ResultImpl)result;
                    impl.AssignFulltoneSamples();
                }
            }

            return new ReadOnlyList<IResult>(ResultList);
        }
    }

    /// <summary>
    /// Factory method, can be overridden by deriving class. 
    /// </summary>
    /// <param name="row"></param>
    /// <returns></returns>
    protected virtual IResult CreateResult(ResultDS.ResultRow row)
    {
        // Job and job-template folders get ResultImpl bound to this folder; every other folder
        // type gets RecipeResultImpl built from the OID alone.
        if (FolderType == FolderType.QcJob
                || FolderType == FolderType.QcTemplate)
            return new ResultImpl(this, row.Result_OID);

        return new RecipeResultImpl(row.Result_OID);
    }

    /// <summary>
    /// Renumbers SortOrder from 1 upward in sorted order, but only when the comparer reports
    /// entries without a usable order. For example, three results sorted as A, B, C become 1, 2 and
    /// 3.
    /// </summary>
    protected void SortResultList()
    {
        if (ResultList != null)
        {
            var comparer = new ResultComparer();
            ResultList.Sort(comparer);
            if (comparer.containsUnsortedEntries)
            {
                var counter = 0;
                foreach (var result in ResultList)
                {
                    result.SortOrder = ++counter;
                }
            }
        }
    }

    /// <summary>
    /// Remove result with/without saving. Will delete sequences also.
    /// </summary>
    /// <param name="result"></param>
    /// <param name="doSave"> </param>
    public void RemoveResult(IResult result, bool doSave)
    {
        ResultList.Remove(result);

        DeletedResultList ??= new List<IResult>();

        if (!result.IsNew)
        {
            DeletedResultList.Add(result);
        }

        var resultBo = ResultBO;
        // The loop runs backwards because deleting a row that was only Added removes it from the
        // table, which would shift the indexes of a forward loop. Every row sharing the result's
        // OID (one per sequence) is deleted.
        for (var index = resultBo.Result.Count - 1; index >= 0; index--)
        {
            var row = resultBo.Result[index];
            if (row.RowState != DataRowState.Deleted)
            {
                if (row.Result_OID == result.OID)
                {
                    var seq = new ResultSequenceImpl((ResultImpl)result, row);
                    // A persisted physical sample is detached from the sequence before its row is
                    // deleted; a new one is left alone.
                    if (seq.HasPhysicalSample && !seq.PhysicalSample.IsNew)
                    {
                        seq.SetPhysicalSample(null, true);
                    }
                    row.Delete();
                }
            }
        }
        // The preview is cleared so ColorPreview recomputes it without this result.
        FolderRow.SetColorPreviewNull();
        if (doSave)
        {
            Save();
            ColibriBusinessObjectFactory.RemoveFromCache(result.OID);
        }
    }

    /// <summary>
    /// Requires an exact type match. Asking for Unspecified matches only rows whose type is null or
    /// Unspecified.
    /// </summary>
    public bool ContainsPartner(IPartner partner, PARTNER_FOLDER_TYPE partnerFolderType)
    {
        var enumerator = GetPartnerEnum(partnerFolderType);
        while (enumerator.MoveNext())
        {
            if (enumerator.Current.OID == partner.OID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns one entry per non-deleted link row of this folder, so a partner linked with two
    /// types appears twice. Each entry is resolved through the factory.
    /// </summary>
    public IList<IPartner> AllPartnerList
    {
        get
        {
            var list = new List<IPartner>();

            var enumerator = FolderBO.UserGroup_Folder.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var row = (FolderDS.UserGroup_FolderRow)enumerator.Current;
                if (row.RowState != DataRowState.Deleted)
                {
                    if (row.Folder_OID == OID)
                    {
                        list.Add(ColibriBusinessObjectFactory.GetPartner(row.ColibriUserGroup_OID));
                    }
                }
            }
            return list;
        }
    }

    public IEnumerator<IPartner> AllPartnerEnum => AllPartnerList.GetEnumerator();

    public IEnumerator<IPartner> GetPartnerEnum(PARTNER_FOLDER_TYPE partnerFolderType)
    {
        var list = new List<IPartner>();

        var enumerator = FolderBO.UserGroup_Folder.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var row = (FolderDS.UserGroup_FolderRow)enumerator.Current;
            if (row.RowState != DataRowState.Deleted)
            {
                // A null type counts as Unspecified, the same rule GetPartnerFolderType applies.
                if ((row.IsTypeNull() ? (int)PARTNER_FOLDER_TYPE.Unspecified : row.Type) == (int)partnerFolderType)
                {
                    if (row.Folder_OID == OID)
                    {
                        list.Add(ColibriBusinessObjectFactory.GetPartner(row.ColibriUserGroup_OID));
                    }
                }
            }
        }
        return list.GetEnumerator();
    }

    public void AddPartner(IPartner partner, PARTNER_FOLDER_TYPE partnerFolderType)
    {
        AddPartner(partner, partnerFolderType, false, false);
    }

    /// <summary>
    /// Returns early only when the same partner is already linked with the same type; the same
    /// partner with a different type gets a second row. With neither populate flag set, nothing is
    /// saved and the caller must Save. Upward propagation recurses with children disabled, and
    /// downward propagation recurses with parents disabled, so the recursion never turns back. Each
    /// level saves itself.
    /// </summary>
    public void AddPartner(IPartner partner, PARTNER_FOLDER_TYPE partnerFolderType, bool populateToParentFolder,
        bool populateToChildFolders)
    {
        if (ContainsPartner(partner, partnerFolderType))
        {
            return; // already done
        }

        // The new link row gets a sequential GUID key, the partner OID, this folder's row and the
        // numeric partner type.
        FolderBO.UserGroup_Folder.AddUserGroup_FolderRow(SequentialGuidCreator.NewGuid(), partner.OID, FolderRow, (int)partnerFolderType, false, "");

        #region Populate to top
        if (populateToParentFolder)
        {
            if (ParentFolder != null)
            {
                ParentFolder.AddPartner(partner, partnerFolderType, true, false);
            }
            Save();
        }
        #endregion

        #region Populate to Children
        if (populateToChildFolders)
        {
            // Only direct subfolders of this folder's own FolderType are visited; each recursive
            // call continues the walk downward.
            var childFolders = GetSubFolders(FolderType);
            while (childFolders.MoveNext())
            {
                var child = childFolders.Current;
                child.AddPartner(partner, partnerFolderType, false, true);
            }
            Save();
        }
        #endregion
    }

    public void RemovePartner(Guid partnerOid, PARTNER_FOLDER_TYPE partnerFolderType)
    {
        RemovePartner(partnerOid, partnerFolderType, false);
    }

    /// <summary>
    /// Unspecified acts as a wildcard and removes links of every type; any other type must match
    /// exactly, with a null type counted as Unspecified. Without cascading, nothing is saved and
    /// the result is always true.
    /// </summary>
    public bool RemovePartner(Guid partnerOid, PARTNER_FOLDER_TYPE partnerFolderType, bool populateToChildFolders)
    {
        // remove from THIS
        for (var index = 0; index < FolderBO.UserGroup_Folder.Count; index++)
        {
            var row = FolderBO.UserGroup_Folder[index];
            if (row.RowState != DataRowState.Deleted)
            {
                if (row.Folder_OID == OID)
                {
                    if (partnerFolderType == PARTNER_FOLDER_TYPE.Unspecified || (row.IsTypeNull() ? (int)PARTNER_FOLDER_TYPE.Unspecified : row.Type) == (int)partnerFolderType)
                    {
                        if (partnerOid == row.ColibriUserGroup_OID)
                        {
                            row.Delete();
                        }

                    }
                }
            }
        }

        #region Populate to Children

        /* 
        * Guard against populateToChildFolders==true on a folder with only one partner.
        * This would be bad because the partner never gets removed from any folders.
        */
        if (populateToChildFolders)
        {
            // AllPartnerList is read after this folder's own rows were deleted. When no partner is
            // left, the method returns false before visiting any child or saving.
            if (AllPartnerList.Count > 0)
            {
                var childFolders = GetSubFolders(FolderType);
                while (childFolders.MoveNext())
                {
                    var child = childFolders.Current;
                    // recursive call for each childfolder and their childfolders
                    var childWasSuccessfull = child.RemovePartner(partnerOid, partnerFolderType, true);
                    if (!childWasSuccessfull)
                    {
                        // The walk stops at the first child that fails, and this folder is then
                        // not saved; children visited earlier have already saved themselves.
                        return false;
                    }
                }
            }
            else
            {
                return false; // from if(AllParters.Count>0)
            }
            Save();
        }
        #endregion

        return true;
    }

    public bool HasCurrentUserGroupAccess()
    {
        var message = "";
        return HasCurrentUserGroupAccess(false, ref message);
    }

    /// <summary>
    /// Checks if the current user has access to this folder. If the user has no access the folder name is added 
    /// to the parameter message 
    /// </summary>
    /// <param name="includeChildFolders">If true, then the method checks access of complete folder trees</param>
    /// <param name="message">Message will be created with all folders without access</param>
    /// <returns></returns>
    public bool HasCurrentUserGroupAccess(bool includeChildFolders, ref string message)
    {

        if (includeChildFolders)
        {
            bool hasAccess = HasCurrentUserGroupAccess(false, ref message);
            var folderDo = new FolderDO();
            FolderBO bo = new FolderBO();

            // Job and template folders can hold jobs, templates and further folders of their own
            // kind, so those child types are queried and checked recursively. Any other folder
            // type only looks for children of its own type.
            if (FolderType == FolderType.QcJobFolder)
            {
                folderDo.GetFolders(OID, bo, false, FolderType.QcJob);
                foreach (FolderDS.FolderRow row in bo.Folder)
                {
                    var folder = ColibriBusinessObjectFactory.CreateFolder(bo, row, CustomPropertiesType.JOB);
                    if (!folder.HasCurrentUserGroupAccess(true, ref message))
                    {
                        hasAccess = false;
                    }
                }
                bo = new FolderBO();
                folderDo.GetFolders(OID, bo, false, FolderType.QcTemplate);
                foreach (FolderDS.FolderRow row in bo.Folder)
                {
                    var folder = ColibriBusinessObjectFactory.CreateFolder(bo, row, CustomPropertiesType.JOB);
                    if (!folder.HasCurrentUserGroupAccess(true, ref message))
                    {
                        hasAccess = false;
                    }
                }
                bo = new FolderBO();
                folderDo.GetFolders(OID, bo, false, FolderType.QcJobFolder);
                foreach (FolderDS.FolderRow row in bo.Folder)
                {
                    var folder = ColibriBusinessObjectFactory.CreateFolder(bo, row, CustomPropertiesType.JOB);
                    if (!folder.HasCurrentUserGroupAccess(true, ref message))
                    {
                        hasAccess = false;
                    }
                }
            }
            else if (FolderType == FolderType.QcTemplateFolder)
            {
                folderDo.GetFolders(OID, bo, false, FolderType.QcJob);
                foreach (FolderDS.FolderRow row in bo.Folder)
                {
                    var folder = ColibriBusinessObjectFactory.CreateFolder(bo, row, CustomPropertiesType.JOB);
                    if (!folder.HasCurrentUserGroupAccess(true, ref message))
                    {
                        hasAccess = false;
                    }
                }
                folderDo.GetFolders(OID, bo, false, FolderType.QcTemplate);
                foreach (FolderDS.FolderRow row in bo.Folder)
                {
                    var folder = ColibriBusinessObjectFactory.CreateFolder(bo, row, CustomPropertiesType.JOB);
                    if (!folder.HasCurrentUserGroupAccess(true, ref message))
                    {
                        hasAccess = false;
                    }
                }
                folderDo.GetFolders(OID, bo, false, FolderType.QcTemplateFolder);
                foreach (FolderDS.FolderRow row in bo.Folder)
                {
                    var folder = ColibriBusinessObjectFactory.CreateFolder(bo, row, CustomPropertiesType.JOB);
                    if (!folder.HasCurrentUserGroupAccess(true, ref message))
                    {
                        hasAccess = false;
                    }
                }
            }
            else
            {
                folderDo.GetFolders(OID, bo, false, FolderType);
                foreach (FolderDS.FolderRow row in bo.Folder)
                {
                    var folder = ColibriBusinessObjectFactory.CreateFolder(bo, row, CustomPropertiesType.FOLDER);
                    if (!folder.HasCurrentUserGroupAccess(true, ref message))
                    {
                        hasAccess = false;
                    }
                }
            }
            folderDo.Dispose();
            return hasAccess;
        }
        else
        {
            var allPartnerEnum = AllPartnerEnum;
            while (allPartnerEnum.MoveNext())
            {
                // The current user's partners are fetched again for each partner of this folder.
                var partners = ColibriBusinessObjectFactory.GetAllPartnersEnumOfCurrentUser();
                foreach (var partner in partners)
                {
                    if (partner.OID == allPartnerEnum.Current.OID)
                    {
                        return true;
                    }
                }
            }
        }
        message += Name + ",";
        return false;
    }

    /// <summary>
    /// Reads the folderBo field rather than FolderBO, so the folder dataset must already be loaded.
    /// Rows.Remove takes the rows out of the table instead of marking them Deleted.
    /// </summary>
    public void RemoveAllGroups()
    {
        for (var index = folderBo.UserGroup_Folder.Count - 1; index >= 0; index--)
        {
            var row = folderBo.UserGroup_Folder[index];
            if (row.Folder_OID == OID)
            {
                folderBo.UserGroup_Folder.Rows.Remove(row);
            }
        }
    }

    /// <summary>
    /// Returns only the direct children of the given type under this folder.
    /// </summary>
    public IEnumerator<IFolder> GetSubFolders(FolderType type)
    {
        return new FolderCollectionImpl(type, OID).GetFolderEnum();
    }

    /// <summary>
    /// Marks the row deleted. With saving, the dataset is persisted, the folder is removed from the
    /// cache and folderBo is dropped, so the next access reloads the dataset. The return value is
    /// always 1.
    /// </summary>
    public virtual int Delete(bool doSave)
    {
        FolderRow.Delete();
        if (doSave)
        {
            SelratiaPersistenceManager.Instance.Save(FolderBO);
            ColibriBusinessObjectFactory.RemoveFromCache(OID);
            folderBo = null;
        }
        return 1;
    }

    public int Delete()
    {
        return Delete(true);
    }

    public void SoftDelete()
    {
        // A RecordStatus of 1 marks a soft delete, and IsSoftDeleted reads the same value; the row
        // itself stays. Save stamps the user and time.
        FolderRow.RecordStatus = 1;
        Save();
    }

    public bool IsSoftDeleted()
    {
        if (FolderRow.IsRecordStatusNull())
        {
            return false;
        }
        return FolderRow.RecordStatus == 1;
    }

    /// <summary>
    /// Guid.Empty and DB null stand for each other, and both mean the folder has no parent.
    /// </summary>
    public Guid ParentFolder_OID
    {
        get
        {
            if (FolderRow.IsParent_Folder_OIDNull())
            {
                return Guid.Empty;
            }
            return FolderRow.Parent_Folder_OID;
        }
        set
        {
            if (value == Guid.Empty)
            {
                FolderRow.SetParent_Folder_OIDNull();
            }
            else
            {
                FolderRow.Parent_Folder_OID = value;
            }
        }
    }

    public string UserName
    {
        get
        {
            if (FolderRow.IsColibriUserNull())
            {
                // A null user reads as an empty string, not as null.
                return "";
            }
            return FolderRow.ColibriUser;
        }
        set
        {
            FolderRow.ColibriUser = value;
        }
    }

    public string ModifiedAsString
    {
        get
        {
            if (FolderRow.IsModificationDateNull())
            {
                return "";
            }
            // The stored time is UTC (Save writes UtcNow), so it is converted to local time and
            // formatted with the current culture.
            var info = FolderRow.ModificationDate;
            info = info.ToLocalTime();
            return info.ToString(CultureInfo.CurrentCulture);
        }
    }

    public string CreatedAsString
    {
        get
        {
            var info = FolderRow.CreationDate;
            info = info.ToLocalTime();
            return info.ToString(CultureInfo.CurrentCulture);
        }
    }

    /// <summary>
    /// Returns the stored preview when there is one. Otherwise it computes the preview on the row
    /// without saving, so the row stays modified until the next Save.
    /// </summary>
    public string ColorPreview
    {
        get
        {
            var folderRow = FolderRow;
            if (!folderRow.IsColorPreviewNull())
            {
                return folderRow.ColorPreview;
            }

            CalculateColorPreview();
            return folderRow.ColorPreview;
        }
    }

    public void CalculateColorPreview()
    {
        // Recomputes unconditionally and never saves.
        CalculateColorPreview(false, true);
    }

    /// <summary>
    /// Calculates the colorPreview string of all results, standards in this folder
    /// </summary>
    /// <param name="doSave">should the changes be saved</param>
    /// <param name="force"></param>
    public void CalculateColorPreview(bool doSave, bool force)
    {
        var folderRow = FolderRow;
        string colorPreview = null;
        if (!folderRow.IsColorPreviewNull())
        {
            if (!force)
            {
                return; // colorPreview already calculated
            }
            else
            {
                // The old value is captured only when forced, so it can later be compared to
                // decide whether a save is needed.
                colorPreview = folderRow.ColorPreview;
            }
        }
        var colors = string.Empty;
        var results = AllResultEnum;
        if (results.MoveNext())
        {
            do
            {
                var standard = results.Current.DependentStandard;
                if (standard != null)
                {
                    if (standard.SampleType != SAMPLE_TYPE.Backing
                        && standard.SampleType != SAMPLE_TYPE.Calibration_Backing)
                    {
                        colors += standard.ColorPreview;
                        if (!standard.ColorPreview.EndsWith(";"))
                        {
                            colors += ";";
                        }

                    }
                }
                if (!results.MoveNext() || colors.Length >= 600)
                {
                    break;
                }
            }
            while (true);
        }
        else
        {
            var samples = AllSamplesEnum;
            if (samples.MoveNext())
            {
                colors = samples.Current.ColorPreview;
            }
        }
        // Writes only when the value differs, so an identical result leaves the row unchanged.
        if (folderRow.IsColorPreviewNull() || folderRow.ColorPreview != colors)
        {
            folderRow.ColorPreview = colors;
        }

        // Saves only when asked to and when the stored preview differs from the value captured
        // before, including the change from null to some text. The stamping flag is saved and
        // restored around Save.
        if (!(colorPreview == null && folderRow.IsColorPreviewNull()
                || colorPreview == folderRow.ColorPreview)
            && doSave)
        {
            var holdOnUpdateUserAndTimeOnSave = UpdateUserAndTimeOnSave;
            UpdateUserAndTimeOnSave = false;
            Save();
            UpdateUserAndTimeOnSave = holdOnUpdateUserAndTimeOnSave;
        }
    }

    public IPassed PassedInfo
    {
        get
        {
            var row = FolderRow;
            if (row.IsPassedNull())
            {
                // A null column maps to the UNDEFINED constant instead of being looked up.
                return Passed.UNDEFINED;
            }
            return Passed.GetPassed(row.Passed);
        }
    }

    public ILifeCycleStatus StatusInfo
    {
        get
        {
            var row = FolderRow;
            if (row.IsStatusNull())
            {
                return LifeCycleStatus.UNDEFINED;
            }
            return LifeCycleStatus.GetStatus(row.Status);
        }
    }

    public string Blob
    {
        get
        {
            var row = FolderRow;
            // Unless an edit is pending, the shared blob is loaded first. If the row was Unchanged
            // before that, AcceptChanges makes the load itself not count as a modification.
            if (!needSaveBlob)
                try
                {
                    var unchanged = row.RowState == DataRowState.Unchanged;
                    SelratiaPersistenceManager.Instance.LoadSharedBlobIfNeeded(row);
                    if (unchanged)
                        row.AcceptChanges();
                }
                catch (SharedBlobMissingException)
                {
                    // When the shared blob is missing, both the blob reference and its data are
                    // cleared on the row, so the getter returns null.
                    row.SetSharedBlob_OIDNull();
                    row.SetSharedBlobDataNull();
                }

            if (row.IsSharedBlobDataNull())
            {
                return null;
            }
            return row.SharedBlobData;
        }
        // With no data stored, null or whitespace-only values are ignored. Setting null on stored
        // data clears it. Otherwise the save flag is raised on any exact-text difference, while
        // the stored text is replaced only when it differs beyond whitespace. For example, stored
        // "a b" and a new value "a  b" raise the flag but keep "a b".
        set
        {
            var row = FolderRow;
            if (!needSaveBlob)
            {
                SelratiaPersistenceManager.Instance.LoadSharedBlobIfNeeded(row);
            }
            if (row.IsSharedBlobDataNull())
            {
                if (value == null || value.Trim().Length == 0)
                {
                    return; // nothing to do
                }
                if (row.IsSharedBlobDataNull()
                    || !InplaceBlobber.CompareIgnoreWhiteSpace(row.SharedBlobData, value))
                {
                    row.SharedBlobData = value;
                    needSaveBlob = true;
                }
            }
            else
            {
                if (value == null)
                {
                    row.SetSharedBlobDataNull();
                    needSaveBlob = true;
                }
                else
                {
                    if (!needSaveBlob)
                    {
                        if (row.SharedBlobData != value)
                        {
                            needSaveBlob = true;
                        }
                    }
                    if (row.IsSharedBlobDataNull()
                        || !InplaceBlobber.CompareIgnoreWhiteSpace(row.SharedBlobData, value))
                    {
                        row.SharedBlobData = value;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks only for a shared-blob reference, so nothing is loaded and the blob text is not
    /// inspected.
    /// </summary>
    public bool HasBlob()
    {
        var row = FolderRow;
        return !row.IsSharedBlob_OIDNull();
    }

    public IFolder ParentFolder
    {
        get
        {
            if (ParentFolder_OID == Guid.Empty)
            {
                return null;
            }

            // Resolved through the factory on every access, with no property table. A root folder
            // returns null.
            return ColibriBusinessObjectFactory.GetFolder(ParentFolder_OID, CustomPropertiesType.NONE);
        }
    }

    /// <summary>
    /// Built recursively from the root. A root named Inbox gives "/Inbox" and its child Red gives
    /// "/Inbox/Red"; Path for Red is "/Inbox", and for the root it is "/".
    /// </summary>
    public string PathAndName
    {
        get
        {
            var parent = ParentFolder;
            return parent == null
                ? "/" + Name
                : parent.PathAndName + "/" + Name;
        }
    }

    public string Path
    {
        get
        {
            var parent = ParentFolder;
            return parent == null ? "/" : parent.PathAndName;
        }
    }

    /// <summary>
    /// The root creates a new list and each level appends its own OID, so the result runs root
    /// first, for example [root, child, this].
    /// </summary>
    public IList<Guid> GuidPath
    {
        get
        {
            var parent = ParentFolder;
            if (parent == null)
            {
                IList<Guid> list = new List<Guid>
                {
                    OID
                };
                return list;
            }
            var ascendant = parent.GuidPath;
            ascendant.Add(OID);
            return ascendant;
        }
    }

    /// <summary>
    /// 
    /// Last filled value will be used
    /// for each including doubled custom properties without deleting the end-user entry
    /// 
    /// usage example:
    /// 
    /// GetCustomProperties(result, recipe, job) will give you all properties even if they 
    /// are defined first on the result level, redefined on the recipe level and redefined 
    /// again on job level.
    /// 
    /// </summary>
    /// <param name="keyValuePairs"></param>
    /// <param name="readPrivateProperties"></param>
    /// <param name="useDisplayValue"></param>
    /// <returns></returns>
    public KeyValuePairs GetCustomProperties(KeyValuePairs keyValuePairs, bool readPrivateProperties, bool useDisplayValue)
    {
        // The container is cast to CustomPropertyContainerImpl, so a Properties value of another
        // implementation type throws here. useDisplayValue chooses labels with display values over
        // raw key/value pairs.
        var impl = (CustomPropertyContainerImpl)Properties;
        if (useDisplayValue)
        {
            keyValuePairs = impl.GetLabelsAndDisplayValues(keyValuePairs, readPrivateProperties);
        }
        else
        {
            keyValuePairs = impl.GetKeyValuePairs(keyValuePairs, readPrivateProperties);
        }
        return keyValuePairs;
    }

    /// <summary>
    /// The creation date is stored in UTC and converted in both directions.
    /// </summary>
    public DateTime CreationDateLocal
    {
        get => FolderRow.CreationDate.ToLocalTime();
        set => FolderRow.CreationDate = value.ToUniversalTime();
    }

    /// <summary>
    /// Returns the stored value unconverted and falls back to CreationDateLocal when no
    /// modification date is set.
    /// </summary>
    public DateTime ModificationDate
    {
        get
        {
            if (!FolderRow.IsModificationDateNull())
            {
                return FolderRow.ModificationDate;
            }

            return CreationDateLocal;
        }
        set { FolderRow.ModificationDate = value; }
    }

    public DateTime ModificationDateLocal
    {
        get
        {
            if (!FolderRow.IsModificationDateNull())
            {
                return FolderRow.ModificationDate.ToLocalTime();
            }

            return CreationDateLocal;
        }
        set => FolderRow.ModificationDate = value.ToUniversalTime();
    }

    public bool HasReportSettings()
    {
        // True when any report-settings row exists, whatever its type.
        return ReportSettingsBO != null && ReportSettingsBO.ReportSettings.Count > 0;
    }

    /// <summary>
    /// True only when a row for the requested type is found and its type matches.
    /// </summary>
    public bool HasReportSettings(ReportTypeEnum reportType)
    {
        if (ReportSettingsBO != null)
        {
            var rs = new ReportSettingsImpl(ReportSettingsBO, reportType);
            if (rs.ReportSettingsRow != null)
            {
                return rs.ReportType == reportType;
            }
        }
        return false;
    }

    /// <summary>
    /// Queries persistence for samples with the same name in this folder. Only a different sample
    /// (another OID) counts, so the sample never matches itself.
    /// </summary>
    public bool ContainsSampleName(ISample sample)
    {
        var folderBo = new SampleBO();
        using (var samples = new SampleDO())
        {
            samples.GetSamplesByNameAndFolder(folderBo, sample.Name, OID);
        }
        foreach (var row in folderBo.Sample)
        {
            if (row.Sample_OID != sample.OID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Loads the siblings of the same FolderType under the parent, then appends " (n)" until no
    /// other folder has the name. For example, with "Lab" and "Lab (1)" taken, counter 1 gives "Lab
    /// (1)", counter 2 gives "Lab (2)", and counter 3 finds no clash. The result is written through
    /// Name, so a rename marks the row modified.
    /// </summary>
    public void MakeNameUniqueInParentFolder()
    {
        var unique = false;
        var folderName = Name;
        var counter = 0;
        var folderBo = new FolderDS();
        using (FolderDO folder = new FolderDO())
        {
            folder.GetFolders(ParentFolder_OID, folderBo, false, FolderType);
        }
        while (!unique)
        {
            counter++;
            unique = true;
            foreach (var row in folderBo.Folder)
            {
                if (row.Name == folderName && row.Folder_OID != OID)
                {
                    folderName = new StringBuilder(Name).Append(" (").Append(counter).Append(")").ToString();
                    unique = false;
                    break;
                }
            }
        }
        Name = folderName;
    }

    public bool IsNameUniqueInParentFolder()
    {
        var folderBo = new FolderDS();
        using (var folder = new FolderDO())
        {
            folder.GetFolders(ParentFolder_OID, folderBo, false, FolderType);
        }
        foreach (var row in folderBo.Folder)
        {
            // The == comparison is ordinal and case-sensitive, and this folder is excluded by its
            // OID.
            if (row.Name == Name
                && row.Folder_OID != OID)
            {
                return false;
            }
        }
        return true;
    }

    #region Report settings

    public ReportSettingsDS ReportSettingsDS
    {
        get => ReportSettingsBO;
        // The given dataset is wrapped in a new ReportSettingsBO, replacing any loaded one.
        set => ReportSettingsBO = new ReportSettingsBO(value);
    }

    public ReportSettingsBO ReportSettingsBO
    {
        get
        {
            if (reportSettingsBo == null)
            {
                // When the factory returns null, the field stays null and the next access queries
                // again.
                reportSettingsBo = ColibriBusinessObjectFactory.GetReportSettingsByFolder(OID);
            }
            return reportSettingsBo;
        }
        set => reportSettingsBo = value;
    }

    public ReportSettingsImpl GetReportSettings(ReportTypeEnum reportType)
    {
        // Returns null when no settings of that type exist.
        if (HasReportSettings(reportType))
        {
            return new ReportSettingsImpl(ReportSettingsBO, reportType);
        }
        return null;
    }

    #endregion

    public IEnumerator<ICustomPropertyType> CustomPropertyTypeEnum => Properties.CustomPropertyTypeEnum;

    public ICustomPropertyValue GetCustomProperty(ICustomPropertyType type)
    {
        return Properties.GetCustomProperty(type);
    }

    public IList<ICustomPropertyType> CustomPropertyTypes => Properties.CustomPropertyTypes;

    public ICustomPropertyValue GetCustomProperty(string type)
    {
        return Properties.GetCustomProperty(type);
    }

    /// <summary>
    /// Reading Properties creates the container when it is not loaded.
    /// </summary>
    public bool HasPropertyChanges()
    {
        return Properties.HasPropertyChanges();
    }

    /// <summary>
    /// The date, user and group placeholders are replaced first, then each extra key/value pair in
    /// the dictionary's enumeration order.
    /// </summary>
    public static string GetAutoFolderString(string formatString, FolderType folderType, IDictionary<string, string> moreKeyValues)
    {
        StringBuilder folderPath = new StringBuilder(formatString);
        RecipePathBuilder.ReplaceDate(folderPath);
        RecipePathBuilder.ReplaceUser(folderPath);
        RecipePathBuilder.ReplaceGroup(folderPath);
        if (moreKeyValues != null)
        {
            foreach (var pair in moreKeyValues)
            {
                // additional custom values
                RecipePathBuilder.ReplaceKeyValues(folderPath, pair.Key, pair.Value);
            }
        }
        return folderPath.ToString();
    }

    public static IFolder GetAutoFolder(string formatString, FolderType folderType, IDictionary<string, string> moreKeyValues)
    {
        var folderString = GetAutoFolderString(formatString, folderType, moreKeyValues);
        // Empty segments are dropped, so "/a//b/" becomes the two segments a and b before the
        // factory creates or resolves the folder path.
        var folderParts = folderString.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        return ColibriBusinessObjectFactory.CreatePath(folderType, folderParts);
    }

    public static SAMPLE_TYPE ContainingSampleType(FolderType folderType)
    {
        // The lock keeps two first callers from filling the map twice. Brand and Standard folders
        // both map to Standard samples.
        lock (FolderToSampleMapping)
        {
            if (FolderToSampleMapping.Count == 0)
            {
                FolderToSampleMapping.Add(FolderType.Backing, SAMPLE_TYPE.Backing);
                FolderToSampleMapping.Add(FolderType.CalibrationBacking, SAMPLE_TYPE.Calibration_Backing);
                FolderToSampleMapping.Add(FolderType.Catalog, SAMPLE_TYPE.NORMAL);
                FolderToSampleMapping.Add(FolderType.Calibration, SAMPLE_TYPE.Calibration);
                FolderToSampleMapping.Add(FolderType.Standard, SAMPLE_TYPE.Standard);
                FolderToSampleMapping.Add(FolderType.Brand, SAMPLE_TYPE.Standard);
                FolderToSampleMapping.Add(FolderType.StandardTemplate, SAMPLE_TYPE.StandardTemplate);
            }
        }
        // An unmapped folder type yields default(SAMPLE_TYPE), because TryGetValue leaves the out
        // value at its default.
        FolderToSampleMapping.TryGetValue(folderType, out var sampleType);
        return sampleType;
    }

    public static CustomPropertiesType ContainingCustomPropertiesType(FolderType folderType)
    {
        return folderType.CustomPropertiesType;
    }

    #endregion
}

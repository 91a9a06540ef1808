/*
 * Wraps one row of a design dataset as a design business object. Its properties read and write
 * that row's columns, and it builds bindable lists of samples, results, jobs, methods, artworks
 * and feasibilities only when first asked for. Once built, the sample, result, job and method
 * lists follow the link tables through row events, so add and remove methods only touch rows and
 * let the handlers update the lists. Adding a sample or result creates feasibilities against the
 * attached results or samples, and removing one deletes the matching feasibilities. Save and
 * Delete run over jobs, artworks, the design dataset, custom properties and feasibilities in a
 * fixed order.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Framework.Enum;
using Selratia.Framework.SequentialGuids;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Services;
using Selratia.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using static Selratia.Biz.Datasets.DesignDS;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// All link rows live in the same DesignDS as the design row, so each row-event handler filters
    /// on Design_OID to ignore rows that belong to other designs in that dataset.
    /// </summary>
    public class DesignImpl : BOImpl, IDesign
    {
        /// <summary>
        /// Builds the design in a new, empty DesignDS under a fresh sequential id, through the Guid
        /// constructor chain.
        /// </summary>
        public static DesignImpl CreateDesignImpl()
        {
            return new DesignImpl(SequentialGuidCreator.NewGuid());
        }

        /// <summary>
        /// Every scalar property maps to a column of this row, and its Table.DataSet is the
        /// DesignDS whose link tables the list builders subscribe to.
        /// </summary>
        private readonly DesignRow designRow;
        /// <summary>
        /// These lists stay null until first built; null means not loaded yet, not empty, and Save
        /// and Delete handle the two cases differently.
        /// </summary>
        private BindingList<ISample> sampleList;
        private BindingList<IResult> resultList;
        private BindingList<IJob> jobList;
        /// <summary>
        /// Holds jobs linked with FolderType.QcTemplate, drawn from the same Design_Job table as
        /// jobList, which keeps the QcJob links.
        /// </summary>
        private BindingList<IJob> methodList;
        private BindingList<IArtwork> artworkList;
        /// <summary>
        /// Loaded from the database by design OID, not from DesignDS, and persisted through its own
        /// FeasibilityDS in Save.
        /// </summary>
        private BindingList<IFeasibility> feasibilitiyList;
        private IBrand brand;
        /// <summary>
        /// Caches the folder behind JobFolder_OID once it has been looked up or assigned.
        /// </summary>
        private Valuable<IFolder> jobFolder;
        private ICustomPropertyContainer customProperties;

        /// <summary>
        /// Wraps a row that already exists; no row is added and no column is changed.
        /// </summary>
        public DesignImpl(DesignRow designRow)
        {
            this.designRow = designRow;
        }

        public DesignImpl(Guid designOid) : this(new DesignDS(), designOid)
        {
        }

        /// <summary>
        /// Adds a design row with an empty brand, null name and memo, state 0, and creation and
        /// modification stamps set to the current UTC time and user id. It then nulls the job
        /// folder column so that JobFolderOid reads Guid.Empty.
        /// </summary>
        public DesignImpl(DesignDS designDs, Guid designOid)
        {
            IUserState userState = ServiceLocator.ObjectFactory.Create<IUserState>();
            if (userState.Principal != null)
            {
                string creator = userState.GetUserId();
                designRow = designDs.Design.AddDesignRow(designOid, Guid.Empty, null, null, 0, DateTime.UtcNow, creator, DateTime.UtcNow, creator, Guid.Empty);
            }
            designRow.SetJobFolder_OIDNull();
        }

        /// <summary>
        /// Resolves each Design_Sample link row to its sample through the factory, then locks
        /// removal so the list only shrinks through Design_SampleRowDeleting. The handlers are
        /// attached inside the null check, so they are attached only on the first build.
        /// </summary>
        private void BuildSampleList()
        {
            if (sampleList == null)
            {
                Design_SampleRow[] rows = designRow.GetDesign_SampleRows();
                sampleList = new BindingList<ISample>();
                foreach (Design_SampleRow row in rows)
                {
                    ISample sample = ColibriBusinessObjectFactory.GetSampleIfExists(row.Sample_OID);
                    sampleList.Add(sample);
                }
                sampleList.AllowRemove = false;

                // From here on, new link rows reach sampleList through Design_Sample_RowChanged,
                // which is why AddSample only adds a row.
                DesignDs.Design_Sample.Design_SampleRowDeleting += Design_SampleRowDeleting;
                DesignDs.Design_Sample.Design_SampleRowChanged += Design_Sample_RowChanged;
            }
        }

        /// <summary>
        /// Appends the sample of a newly added link row for this design; any other row action is
        /// ignored.
        /// </summary>
        void Design_Sample_RowChanged(object sender, DesignDS.Design_SampleRowChangeEvent e)
        {
            if (e.Action == DataRowAction.Add && e.Row.Design_OID == OID)
            {
                sampleList.Add(ColibriBusinessObjectFactory.GetSampleIfExists(e.Row.Sample_OID));
            }
        }

        private void BuildJobList()
        {
            BuildJobList(false);
        }

        /// <summary>
        /// Collects the QcJob link rows, then merges the jobs found as child folders of the job
        /// folder, skipping any the list already Contains by the job type's equality. Passing force
        /// rebuilds a list that is already loaded, which DeleteJob needs after deleting rows.
        /// </summary>
        private void BuildJobList(bool force)
        {
            if (jobList == null || force)
            {
                Design_JobRow[] rows = designRow.GetDesign_JobRows();
                jobList = new BindingList<IJob>();
                foreach (Design_JobRow row in rows)
                {
                    if (row.FolderType == (int)FolderType.QcJob)
                    {
                        IJob job = ColibriBusinessObjectFactory.GetJob(row.Folder_OID);
                        jobList.Add(job);
                    }
                }

                // also honor folder
                if (JobFolderOid != Guid.Empty)
                {
                    // Only runs when a job folder is set, because JobFolderOid maps a null column
                    // to Guid.Empty.
                    FolderBO folderBO = SelratiaPersistenceManager.Instance.GetChildFolderBO(FolderType.QcJob, JobFolderOid);
                    foreach (FolderDS.FolderRow row in folderBO.Folder)
                    {
                        IJob job = new JobImpl(folderBO, row);
                        if (!jobList.Contains(job))
                        {
                            jobList.Add(job);
                        }
                    }
                }

                jobList.AllowRemove = false;
                // Detaching before attaching means that forced rebuilds, and BuildMethodList
                // hooking the same events, never leave a handler registered twice.
                DesignDs.Design_Job.Design_JobRowDeleting -= Design_JobRowDeleting;
                DesignDs.Design_Job.Design_JobRowDeleting += Design_JobRowDeleting;
                DesignDs.Design_Job.Design_JobRowChanged -= Design_Job_RowChanged;
                DesignDs.Design_Job.Design_JobRowChanged += Design_Job_RowChanged;
            }
        }

        /// <summary>
        /// Mirrors BuildJobList for QcTemplate link rows, without the folder merge and without a
        /// force option.
        /// </summary>
        private void BuildMethodList()
        {
            if (methodList == null)
            {
                Design_JobRow[] rows = designRow.GetDesign_JobRows();
                methodList = new BindingList<IJob>();
                foreach (Design_JobRow row in rows)
                {
                    if (row.FolderType == (int)FolderType.QcTemplate)
                    {
                        IJob job = ColibriBusinessObjectFactory.GetJob(row.Folder_OID);
                        methodList.Add(job);
                    }
                }
                methodList.AllowRemove = false;

                DesignDs.Design_Job.Design_JobRowDeleting -= Design_JobRowDeleting;
                DesignDs.Design_Job.Design_JobRowDeleting += Design_JobRowDeleting;
                DesignDs.Design_Job.Design_JobRowChanged -= Design_Job_RowChanged;
                DesignDs.Design_Job.Design_JobRowChanged += Design_Job_RowChanged;
            }
        }

        /// <summary>
        /// Resolves each Design_Result row's ResultTemplate_OID to a result and locks removal, so
        /// the list shrinks only through Design_ResultRowDeleting.
        /// </summary>
        private void BuildResultList()
        {
            if (resultList == null)
            {
                Design_ResultRow[] rows = designRow.GetDesign_ResultRows();
                resultList = new BindingList<IResult>();
                foreach (Design_ResultRow row in rows)
                {
                    IResult result = ColibriBusinessObjectFactory.GetResultIfExists(row.ResultTemplate_OID);
                    resultList.Add(result);
                }
                resultList.AllowRemove = false;

                DesignDs.Design_Result.Design_ResultRowDeleting -= Design_ResultRowDeleting;
                DesignDs.Design_Result.Design_ResultRowDeleting += Design_ResultRowDeleting;
                DesignDs.Design_Result.Design_ResultRowChanged -= Design_Result_RowChanged;
                DesignDs.Design_Result.Design_ResultRowChanged += Design_Result_RowChanged;
            }
        }

        /// <summary>
        /// Routes a newly added link row of this design to jobList when its type is QcJob, and to
        /// methodList for any other folder type. Jobs the factory cannot find are skipped.
        /// </summary>
        void Design_Job_RowChanged(object sender, DesignDS.Design_JobRowChangeEvent e)
        {
            if (e.Action == DataRowAction.Add && e.Row.Design_OID == OID)
            {
                IJob j = ColibriBusinessObjectFactory.GetJobIfExists(e.Row.Folder_OID);

                if (j != null)
                {
                    if (e.Row.FolderType == (int)FolderType.QcJob)
                    {
                        jobList.Add(j);
                    }
                    else
                    {
                        methodList.Add(j);
                    }
                }
            }
        }

        /// <summary>
        /// Fires before the link row is deleted, while its Sample_OID can still be read. It drops
        /// the sample from the list and deletes each loaded feasibility for that sample.
        /// </summary>
        private void Design_SampleRowDeleting(object sender, Design_SampleRowChangeEvent e)
        {
            if (e.Row.Design_OID == OID)
            {
                ISample sample = sampleList.FirstOrDefault(sample => sample.OID == e.Row.Sample_OID);
                if (sample != null)
                {
                    // Removal is opened only for this call and then locked again, so the bound
                    // list cannot be shortened from outside.
                    sampleList.AllowRemove = true;
                    sampleList.Remove(sample);
                    sampleList.AllowRemove = false;
                }
                // removeFeasibilitiesFromDesign
                if (feasibilitiyList != null)
                {
                    feasibilitiyList.AllowRemove = true;
                    // Walks backwards so RemoveAt never shifts items not yet visited. For example,
                    // with three feasibilities where indexes 2 and 0 match, removing 2 first
                    // leaves 0 and 1 where they were.
                    for (int i = feasibilitiyList.Count - 1; i >= 0; i--)
                    {
                        IFeasibility feasibility = feasibilitiyList[i];
                        if (feasibility.Sample.OID == e.Row.Sample_OID)
                        {
                            feasibility.Delete();
                            feasibilitiyList.RemoveAt(i);
                        }
                    }
                    feasibilitiyList.AllowRemove = false;
                }
            }
        }

        /// <summary>
        /// Same pattern as the sample handler: only additions for this design's rows are mirrored
        /// into resultList.
        /// </summary>
        private void Design_Result_RowChanged(object sender, DesignDS.Design_ResultRowChangeEvent e)
        {
            if (e.Action == DataRowAction.Add && e.Row.Design_OID == OID)
            {
                resultList.Add(ColibriBusinessObjectFactory.GetResultIfExists(e.Row.ResultTemplate_OID));
            }
        }

        /// <summary>
        /// Removes the result whose OID matches the deleted link's ResultTemplate_OID, reopening
        /// removal just for that call.
        /// </summary>
        private void Design_ResultRowDeleting(object sender, Design_ResultRowChangeEvent e)
        {
            if (e.Row.Design_OID == OID)
            {
                IResult result = resultList.FirstOrDefault(result => result.OID == e.Row.ResultTemplate_OID);
                if (result != null)
                {
                    resultList.AllowRemove = true;
                    resultList.Remove(result);
                    resultList.AllowRemove = false;
                }
            }
        }

        /// <summary>
        /// Searches through the Methods property, which builds methodList if needed, then removes
        /// the matching job from methodList only.
        /// </summary>
        private void Design_JobRowDeleting(object sender, Design_JobRowChangeEvent e)
        {
            if (e.Row.Design_OID == OID)
            {
                IJob job = Methods.FirstOrDefault(job => job.OID == e.Row.Folder_OID);
                if (job != null)
                {
                    methodList.AllowRemove = true;
                    methodList.Remove(job);
                    methodList.AllowRemove = false;
                }
            }
        }

        /// <summary>
        /// Wraps each Artwork child row of the design in ArtworkImpl with this design as owner,
        /// instead of looking it up through the factory.
        /// </summary>
        private void BuildArtworkList()
        {
            if (artworkList == null)
            {
                ArtworkRow[] rows = designRow.GetArtworkRows();
                artworkList = new BindingList<IArtwork>();
                foreach (ArtworkRow row in rows)
                {
                    IArtwork artwork = new ArtworkImpl(this, row);
                    artworkList.Add(artwork);
                }
                artworkList.AllowRemove = false;
            }
        }

        /// <summary>
        /// Fetches the feasibilities by design OID into a new FeasibilityDS through a data object
        /// that is disposed straight after. AllowNew is opened only while the list is filled.
        /// </summary>
        private void BuildFeasibilityList()
        {
            if (feasibilitiyList == null)
            {
                FeasibilityDS feasibilityDs = new FeasibilityDS();
                FeasibilityDO feasibilityDo = new FeasibilityDO();
                feasibilityDo.GetFeasibilitiesByDesign(feasibilityDs, OID);
                feasibilityDo.Dispose();

                feasibilitiyList = new BindingList<IFeasibility>();
                feasibilitiyList.AllowNew = true;
                foreach (FeasibilityDS.FeasibilityRow row in feasibilityDs.Feasibility)
                {
                    IFeasibility feasibility = new FeasibilityImpl(row, this);
                    feasibilitiyList.Add(feasibility);
                }
                feasibilitiyList.AllowNew = false;
            }
        }

        #region IDesign Members

        public Guid DesignOid
        {
            get { return designRow.Design_OID; }
            set { designRow.Design_OID = value; }
        }

        public Guid BrandOid
        {
            get { return designRow.Brand_OID; }
            set { designRow.Brand_OID = value; }
        }

        /// <summary>
        /// The getter caches the factory lookup. The setter updates both the cache and Brand_OID,
        /// reading value.OID.
        /// </summary>
        public IBrand Brand
        {
            get
            {
                if (brand == null)
                {
                    brand = ColibriBusinessObjectFactory.GetBrand(designRow.Brand_OID);
                }
                return brand;
            }
            set
            {
                brand = value;
                designRow.Brand_OID = value.OID;
            }
        }

        /// <summary>
        /// Maps a null column to Guid.Empty, which the rest of the class treats as meaning there is
        /// no job folder.
        /// </summary>
        public Guid JobFolderOid
        {
            get
            {
                if (!designRow.IsJobFolder_OIDNull())
                {
                    return designRow.JobFolder_OID;
                }
                else
                {
                    return Guid.Empty;
                }
            }
            set
            {
                designRow.JobFolder_OID = value;
            }
        }

        /// <summary>
        /// The first get looks the folder up without custom properties and caches it. The setter
        /// writes both the cache and the column.
        /// </summary>
        public IFolder JobFolder
        {
            get
            {
                if (!jobFolder.HasValue)
                {
                    jobFolder = new Valuable<IFolder>(ColibriBusinessObjectFactory.GetFolder(designRow.JobFolder_OID, CustomPropertiesType.NONE));
                }
                return jobFolder.Value;
            }
            set
            {
                jobFolder = new Valuable<IFolder>(value);
                designRow.JobFolder_OID = value.OID;

            }
        }

        /// <summary>
        /// A null column reads as null instead of throwing the typed-row exception.
        /// </summary>
        public string Name
        {
            get
            {
                if (!designRow.IsNameNull())
                {
                    return designRow.Name;
                }
                return null;
            }
            set { designRow.Name = value; }
        }

        public string Memo
        {
            get
            {
                if (!designRow.IsMemoNull())
                {
                    return designRow.Memo;
                }
                return null;
            }
            set { designRow.Memo = value; }
        }

        /// <summary>
        /// A null column reads as 0.
        /// </summary>
        public int State
        {
            get
            {
                if (!designRow.IsStateNull())
                {
                    return designRow.State;
                }
                return 0;
            }
            set { designRow.State = value; }
        }

        public DateTime CreationDate
        {
            get { return designRow.CreationDate; }
            set { designRow.CreationDate = value; }
        }

        public string Creator
        {
            get { return designRow.Creator; }
            set { designRow.Creator = value; }
        }

        public DateTime ModificationDate
        {
            get { return designRow.ModificationDate; }
            set { designRow.ModificationDate = value; }
        }

        public string Modifier
        {
            get { return designRow.Modifier; }
            set { designRow.Modifier = value; }
        }

        public DataSet DataSet
        {
            get { return designRow.Table.DataSet; }
        }
        public DataRow DataRow
        {
            get
            {
                return designRow;
            }
        }

        /// <summary>
        /// Casts the row's dataset, which the constructors always take from a DesignDS.
        /// </summary>
        public DesignDS DesignDs
        {
            get { return (DesignDS)DataSet; }
        }

        #region ISample Life Cycle
        /// <summary>
        /// True when any Design_Sample child row of this design carries the sample's OID.
        /// </summary>
        public bool IsSampleAttached(ISample sample)
        {
            return designRow.GetDesign_SampleRows(sample.OID).Length != 0;
        }

        /// <summary>
        /// Both lists are built first, so the row-added handler has a sampleList to add into and
        /// the new feasibilities have a list. One feasibility is created per attached result; with
        /// 3 results, a new sample yields 3. An already attached sample changes nothing, not even
        /// the modifier.
        /// </summary>
        public void AddSample(ISample sample)
        {
            BuildSampleList();
            BuildFeasibilityList();

            if (!IsSampleAttached(sample))
            {
                DesignDs.Design_Sample.AddDesign_SampleRow(SequentialGuidCreator.NewGuid(), designRow, sample.OID);
                feasibilitiyList.AllowNew = true;
                foreach (IResult result in Results)
                {
                    IFeasibility feasibility = CreateFeasibility(result, sample);
                    feasibilitiyList.Add(feasibility);
                }
                feasibilitiyList.AllowNew = false;
                UpdateModifier();
            }
        }

        /// <summary>
        /// BuildSampleList runs first so the deleting handler is attached. Each row.Delete then
        /// removes the sample from Samples and deletes its loaded feasibilities. The modifier is
        /// stamped even when no row matched.
        /// </summary>
        public void RemoveSample(ISample sample)
        {
            BuildSampleList();
            
            Design_SampleRow[] rows = designRow.GetDesign_SampleRows(sample.OID);
            
            for (int i = rows.Length - 1; i >= 0; i--)
            {
                DataRow row = rows[i];
                row.Delete();
            }

            UpdateModifier();
        }

        /// <summary>
        /// Each artwork iterates a shallow clone of its ArtworkSamples, because DeleteArtworkSample
        /// changes that collection during the loop.
        /// </summary>
        public void RemoveSampleFromDesignAndAllArtworks(ISample sample)
        {
            RemoveSample(sample);
            foreach (IArtwork artwork in Artworks)
            {
                foreach (IArtworkSample artworkSample in artwork.ArtworkSamples.ShallowClone())
                {
                    if (artworkSample.SampleOID == sample.OID)
                    {
                        artwork.DeleteArtworkSample(artworkSample);
                    }
                }
            }

            // clear associated feasibilities
            BuildFeasibilityList();
            // Removes and deletes any feasibility still listed for the sample. Iterating a clone
            // keeps the loop valid while the list shrinks.
            feasibilitiyList.AllowRemove = true;
            foreach (IFeasibility feasibility in Feasibilities.ShallowClone())
            {
                if (feasibility.Sample.OID == sample.OID)
                {
                    feasibilitiyList.Remove(feasibility);
                    feasibility.Delete();
                }
            }
            feasibilitiyList.AllowRemove = false;
        }

        #endregion

        #region IResult Life Cycle
        public bool IsResultAttached(IResult result)
        {
            return designRow.GetDesign_ResultRows(result.OID).Length != 0;
        }

        /// <summary>
        /// Matches any Design_Job row with the OID whatever its FolderType, so this method and
        /// IsMethodAttached always give the same answer.
        /// </summary>
        public bool IsJobAttached(IJob job)
        {
            return designRow.GetDesign_JobRows(job.OID).Length != 0;
        }

        public bool IsMethodAttached(IJob job)
        {
            return designRow.GetDesign_JobRows(job.OID).Length != 0;
        }

        /// <summary>
        /// Stores the result's last sequence number on the link row, and the row-added handler puts
        /// the result in Results. One feasibility is made per attached sample; with 2 samples, 2
        /// are created.
        /// </summary>
        public void AddResult(IResult result)
        {
            BuildResultList();
            if (!IsResultAttached(result))
            {
                DesignDs.Design_Result.AddDesign_ResultRow(SequentialGuidCreator.NewGuid(), designRow, result.OID, result.LastResultSequence.Sequence);
                BuildFeasibilityList();
                feasibilitiyList.AllowNew = true;
                foreach (ISample sample in Samples)
                {
                    IFeasibility feasibility = CreateFeasibility(result, sample);
                    feasibilitiyList.Add(feasibility);
                }
                feasibilitiyList.AllowNew = false;
                UpdateModifier();
            }
        }

        /// <summary>
        /// Adds a link row carrying the job's own folder type, then appends the job to jobList
        /// under a briefly opened AllowNew.
        /// </summary>
        public void AddJob(IJob job)
        {
            BuildJobList();
            if (!IsJobAttached(job))
            {
                DesignDs.Design_Job.AddDesign_JobRow(SequentialGuidCreator.NewGuid(), designRow, job.OID, (int)job.FolderType);
                jobList.AllowNew = true;
                jobList.Add(job);
                jobList.AllowNew = false;
                UpdateModifier();
            }
        }

        /// <summary>
        /// Only the link row is added; Design_Job_RowChanged moves the method into methodList when
        /// its folder type is not QcJob.
        /// </summary>
        public void AddMethod(IJob method)
        {
            BuildMethodList();
            if (!IsMethodAttached(method))
            {
                DesignDs.Design_Job.AddDesign_JobRow(SequentialGuidCreator.NewGuid(), designRow, method.OID, (int)method.FolderType);
                UpdateModifier();
            }
        }

        /// <summary>
        /// Deleting the link rows fires Design_ResultRowDeleting, which drops the result from
        /// Results. Feasibilities are then matched by template OID against the result.
        /// </summary>
        public void RemoveResult(IResult result)
        {
            BuildResultList();
            Design_ResultRow[] rows = designRow.GetDesign_ResultRows(result.OID);
            foreach (Design_ResultRow row in rows)
            {
                row.Delete();
            }

            // clear associated feasibilities
            BuildFeasibilityList();
            feasibilitiyList.AllowRemove = true;
            foreach (IFeasibility feasibility in Feasibilities.ShallowClone())
            {
                if (feasibility.Template.OID == result.OID)
                {
                    feasibilitiyList.Remove(feasibility);
                    feasibility.Delete();
                }
            }
            feasibilitiyList.AllowRemove = false;

            UpdateModifier();
        }

        /// <summary>
        /// Deleting the rows fires Design_JobRowDeleting, which takes the method out of methodList.
        /// </summary>
        public void RemoveMethod(IJob method)
        {
            BuildMethodList();
            Design_JobRow[] rows = designRow.GetDesign_JobRows(method.OID);
            foreach (Design_JobRow row in rows)
            {
                row.Delete();
            }

            UpdateModifier();
        }

        /// <summary>
        /// Also detaches the result from every artwork that lists it by OID.
        /// </summary>
        public void RemoveResultFromDesignAndAllArtworks(IResult result)
        {
            RemoveResult(result);
            foreach (IArtwork artwork in Artworks)
            {
                foreach (IResult artworkResult in artwork.Results)
                {
                    if (artworkResult.OID == result.OID)
                    {
                        artwork.RemoveResult(result);
                    }
                }
            }
        }

        #endregion

        #region Entity Collections
        public ICollection<ISample> Samples
        {
            get
            {
                BuildSampleList();
                return sampleList;
            }
        }

        /// <summary>
        /// Returns a HashSet union of the design's samples and the sample behind each artwork
        /// sample, so a sample linked in both places counts once under the sample type's equality.
        /// </summary>
        public ICollection<ISample> AllSamples
        {
            get
            {
                HashSet<ISample> allSamples = new HashSet<ISample>();
                allSamples.UnionWith(Samples);
                foreach (IArtwork artwork in Artworks)
                {
                    foreach (IArtworkSample sample in artwork.ArtworkSamples)
                    {
                        allSamples.Add(sample.Sample);
                    }
                }
                return allSamples;
            }
        }

        public ICollection<IResult> Results
        {
            get
            {
                BuildResultList();
                return resultList;
            }
        }

        /// <summary>
        /// Builds the same kind of union for results: design results plus those of every artwork.
        /// </summary>
        public ICollection<IResult> AllResults
        {
            get
            {
                HashSet<IResult> allResults = new HashSet<IResult>();
                allResults.UnionWith(Results);
                foreach (IArtwork artwork in Artworks)
                {
                    foreach (IResult result in artwork.Results)
                    {
                        allResults.Add(result);
                    }
                }
                return allResults;
            }
        }
        
        public ICollection<IJob> Methods
        {
            get
            {
                BuildMethodList();
                return methodList;
            }
        }

        public ICollection<IJob> Jobs
        {
            get
            {
                BuildJobList();
                return jobList;
            }
        }
        #endregion
       
        /// <summary>
        /// Order matters. Non-template jobs lose their link rows and are queued; feasibilities and
        /// design-type results are deleted and saved one by one; samples are unlinked; artworks are
        /// deleted and saved. Then the design row is deleted and saved, and only after that are the
        /// queued jobs deleted.
        /// </summary>
        public void Delete()
        {
            List<IJob> folderToDeleteList = new List<IJob>();
            foreach (IJob job in Jobs)
            {
                if (!job.IsTemplate) // work jobs are in folder
                {
                    foreach (Design_JobRow row in designRow.GetDesign_JobRows())
                    {
                        if (row.Folder_OID == job.OID)
                        {
                            row.Delete();
                        }
                    }
                    folderToDeleteList.Add(job);
                }
            }
            jobList.Clear();

            foreach (IFeasibility feasibility in Feasibilities)
            {
                feasibility.Delete();
                feasibility.Save();
            }
            feasibilitiyList.Clear();

            foreach (IResult result in Results)
            {
                // keep shared results (no need for states, shared results are always LIVE)
                if (result.LastResultSequence.ResultRow.ResultType == (int)(RESULT_TYPE.DESIGN))
                {
                    result.Delete();
                    result.Save();
                }
            }
            resultList.Clear();

            // Iterates a copy because RemoveSample shrinks Samples through the deleting handler.
            foreach (ISample sample in new List<ISample>(Samples))
            {
                RemoveSample(sample);
            }

            foreach (IArtwork artwork in Artworks)
            {
                artwork.Delete();
                artwork.Save();
            }
            artworkList.Clear();

            designRow.Delete();
            Save();

            foreach (IJob job in folderToDeleteList)
            {
                job.Delete();
            }
        }

        /// <summary>
        /// Any exception from deleting the job is swallowed, and its QcJob link rows are deleted
        /// regardless. jobList is replaced and then force-rebuilt from the rows and folder contents
        /// that remain.
        /// </summary>
        public void DeleteJob(IJob job)
        {
            try
            {
                job.Delete(true);
            }
            catch (Exception)
            {
                // the folder is shared
            }
            Design_JobRow[] rows = designRow.GetDesign_JobRows();
            jobList = new BindingList<IJob>();            
            foreach (Design_JobRow row in rows)
            {
                if (row.FolderType == (int)FolderType.QcJob && row.Folder_OID == job.OID)
                {
                    row.Delete();
                }
            }

            BuildJobList(true);
        }

        #region Artwork

        public IList<IArtwork> Artworks
        {
            get
            {
                BuildArtworkList();
                return artworkList;
            }
        }

        #endregion

        /// <summary>
        /// New feasibilities share the dataset of the first listed feasibility, so Save can persist
        /// them through one FeasibilityDS. A fresh dataset is used when the list is empty or its
        /// first item's DataSet is not a FeasibilityDS. The recalculation is started but not
        /// awaited.
        /// </summary>
        IFeasibility CreateFeasibility(IResult result, ISample sample)
        {
            FeasibilityDS feasibilityDs;

            if (feasibilitiyList.Count == 0) feasibilityDs = new FeasibilityDS();
            else feasibilityDs = feasibilitiyList[0].DataSet as FeasibilityDS ?? new FeasibilityDS();

            FeasibilityImpl newFeasibility = new FeasibilityImpl(feasibilityDs, this, sample, result);
            
            newFeasibility.RecalculateAsync();
            
            return newFeasibility;
        }

        /// <summary>
        /// The list is touched only when it holds items, but the feasibility's own Delete runs in
        /// that case and the modifier is stamped either way.
        /// </summary>
        public void DeleteFeasibility(IFeasibility feasibility)
        {
            BuildFeasibilityList();
            if (feasibilitiyList.Count > 0)
            {
                feasibilitiyList.AllowRemove = true;
                feasibilitiyList.Remove(feasibility);
                feasibilitiyList.AllowRemove = false;
                feasibility.Delete();
            }
            UpdateModifier();
        }

        IList<IFeasibility> Feasibilities
        {
            get
            {
                BuildFeasibilityList();
                return feasibilitiyList;
            }
        }

        /// <summary>
        /// Returns the first feasibility matching both the template and the sample OID, or null
        /// when none does.
        /// </summary>
        public IFeasibility GetFeasibility(Guid templateOid, Guid sampleOid)
        {
            return Feasibilities.Where(feasibility => feasibility.TemplateOID == templateOid && feasibility.SampleOID == sampleOid).Select(feasibility => feasibility).FirstOrDefault();
        }

        #endregion

        #region BO Members

        public override Guid OID
        {
            get { return DesignOid; }
        }

        /// <summary>
        /// A job without a parent folder is filed into the design's job folder. When the stored
        /// folder OID no longer resolves, it is cleared, and a new auto folder is created and
        /// assigned.
        /// </summary>
        public override bool Save()
        {
            if (jobList != null)
            {
                foreach (IJob job in jobList)
                {
                    if (job.ParentFolder_OID == Guid.Empty)
                    {
                        if ((JobFolderOid != Guid.Empty) && (ColibriBusinessObjectFactory.GetFolderIfExists(JobFolderOid) == null))
                        {
                            JobFolderOid = Guid.Empty;
                        }
                        if (JobFolderOid == Guid.Empty)
                        {
                            IFolder jobFolder = CreateJobFolder();
                            JobFolder = jobFolder;
                        }
                        job.ParentFolder_OID = JobFolderOid;
                    }
                    job.Save();
                }
            }

            if (artworkList != null)
            {
                // PreSave runs on every artwork before any artwork is saved.
                foreach (IArtwork artwork in artworkList)
                {
                    if (artwork is ArtworkImpl)
                    {
                        ((ArtworkImpl)artwork).PreSave();
                    }
                }

                foreach (IArtwork artwork in artworkList)
                {
                    artwork.Save();
                }
            }

            // The design dataset is saved only when it has pending changes.
            if (DesignDs.HasChanges())
            {
                SelratiaPersistenceManager.Instance.Save(DesignDs);
            }

            if (customProperties != null)
            {
                customProperties.Save();
            }

            if (feasibilitiyList != null)
            {
                foreach (IFeasibility feasibility in feasibilitiyList)
                {
                    if (feasibility is FeasibilityImpl)
                    {
                        ((FeasibilityImpl)feasibility).PreSave();
                    }
                }

                foreach (IFeasibility feasibility in feasibilitiyList)
                {
                    feasibility.Save();
                }
                // Saves the dataset of the first feasibility, which BuildFeasibilityList and
                // CreateFeasibility fill for the listed items.
                FeasibilityDS feasibilityDs;
                if (feasibilitiyList.Count == 0) feasibilityDs = new FeasibilityDS();
                else feasibilityDs = feasibilitiyList[0].DataSet as FeasibilityDS ?? new FeasibilityDS();
                SelratiaPersistenceManager.Instance.Save(feasibilityDs);
            }

            return true;
        }

        /// <summary>
        /// Asks FolderImpl for a QcJobFolder from the DesignJobs path template, filling the Brand
        /// and Design keys from the brand and design names.
        /// </summary>
        private IFolder CreateJobFolder()
        {
            var pathElements = new Dictionary<string, string>();
            pathElements["Design"] = Name;
            pathElements["Brand"] = Brand.Name;
            IFolder job = FolderImpl.GetAutoFolder("DesignJobs/<Brand>/<Design>", FolderType.QcJobFolder, pathElements);
            return job;
        }

        /// <summary>
        /// A design counts as new only while its row is in the Added state, that is, before the
        /// dataset has been saved and accepted.
        /// </summary>
        public override bool IsNew
        {
            get { return RowState == DataRowState.Added; }
        }

        public override DataRowState RowState
        {
            get { return designRow.RowState; }
        }

        #endregion

        #region IVersionableBO Members

        /// <summary>
        /// Stamps the current user id and UTC time on the row; every add and remove that changes
        /// links calls this.
        /// </summary>
        private void UpdateModifier()
        {
            designRow.Modifier = ServiceLocator.ObjectFactory.Create<IUserState>().GetUserId();
            designRow.ModificationDate = DateTime.UtcNow;
        }

        #endregion

        #region ICustomPropertyCompatible Members

        /// <summary>
        /// Loaded on first access, and Save persists it only if it was loaded.
        /// </summary>
        public ICustomPropertyContainer CustomProperties
        {
            get
            {
                if (customProperties == null)
                {
                    customProperties = ColibriBusinessObjectFactory.GetCustomPropertyContainerForDesign(OID);
                }
                return customProperties;
            }
        }

        #endregion
        #region Compute support
        /// <summary>
        /// Builds a job from the method template and names it after the method. Its standards come
        /// from the artwork when one is given, or from AllSamples otherwise; foreach casts each
        /// sample to IDependentStandard. The job is set in progress and linked through AddJob.
        /// </summary>
        public Guid CreateJob(IJob qcMethod, IArtwork artwork)
        {
            IJob job = qcMethod.CreateJobFromTemplate(false);
            job.Name = qcMethod.Name;
            ICollection<ISample> standards = artwork != null ? artwork.Samples : AllSamples;
            foreach (IDependentStandard dependentSample in standards)
            {
                job.AddDependentStandard(dependentSample, false);
            }
            ISubstrate substrate;
            if (AllStandardsHaveSameSubstrate(job.DependentStandardList, out substrate))
            {
                job.SetSubstrate(substrate);
            }
            else
            {
                job.SetSubstrate(null);
            }
            job.Status = LifeCycleStatus.IN_PROGRESS;

            // add the job to the design
            AddJob(job);

            return job.OID;
        }  

        /// <summary>
        /// The out value is the first standard's substrate even when the result is false. An empty
        /// or null list, or a first substrate that is missing or Guid.Empty, gives false. Otherwise
        /// every standard must carry the same substrate OID; for substrates A, A, B the result is
        /// false with A returned.
        /// </summary>
        public bool AllStandardsHaveSameSubstrate(IList<IDependentStandard> standards, out ISubstrate substrate)
        {
            substrate = standards?.FirstOrDefault()?.Substrate;
            Guid? substrateOid = substrate?.OID;
            if (substrateOid == null || substrateOid == Guid.Empty)
                return false;

            return standards?.All(i => i.Substrate?.OID == substrateOid) ?? false;
        }
        #endregion
    }
}

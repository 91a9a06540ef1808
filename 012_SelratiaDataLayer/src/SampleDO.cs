/*
 * Loads sample data into a SampleDS the caller supplies, through stored procedures, and prepares
 * its rows before a save. Each getter builds one fill request that names the typed tables to fill
 * and a procedure with its parameters, runs it through DataHelper.FillDataset and returns the same
 * dataset, so repeated calls add rows to one dataset. The OID-list getter either repeats the
 * single-sample fill or fills temporary datasets in batches and merges them back. The instance
 * field sampleType links the two type-based getters: the SAMPLE_TYPE overload sets it and the
 * one-argument overload reads it. Saving runs a preparation pass over the Sample, Sample_Limits
 * and Spectrum tables inside a transaction that is used only if the ref overload supplies one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.DataLayer.SharedBlob;

namespace Selratia.DataLayer
{
    /// <summary>
    /// Sample data access built on DataLayerBase, which supplies the BuildOidStringList and
    /// BuildIgnoreString helpers that this class calls without a receiver.
    /// </summary>
    public class SampleDO : DataLayerBase
    {
        /// <summary>
        /// Read only by GetSamples(SampleDS). It keeps the enum default when the parameterless
        /// constructor is used, until GetSamples(SampleDS, SAMPLE_TYPE) overwrites it, so an
        /// instance used for two types reads whichever type was set last.
        /// </summary>
        private SAMPLE_TYPE sampleType;

        public SampleDO()
        {
        }

        public SampleDO(SAMPLE_TYPE sampleType)
        {
            this.sampleType = sampleType;
        }

        /// <summary>
        /// Fills eight tables for the sample with the given code: the sample with its recipe,
        /// spectrum conditions, spectra and links, limits and folder link. Rows are added to
        /// sampleDs, which is also returned.
        /// </summary>
        public SampleDS GetSampleBySampleCode(SampleDS sampleDs, string sampleCode)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName, sampleDs.Folder_Sample.TableName }, 
                    Query.Create("usp_Select_Sample_BySampleCode_Complete").AddParameter("@SampleCode", sampleCode)));
            return sampleDs;
        }

        public SampleDS GetSampleByName(SampleDS sampleDs, string name)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName, sampleDs.Folder_Sample.TableName }, 
                    Query.Create("usp_Select_Sample_ByName_Complete").AddParameter("@Name", name)));
            return sampleDs;
        }

        /// <summary>
        /// Unlike the code and name lookups, this fills IngredientCalibration in place of
        /// Sample_Limits and Folder_Sample.
        /// </summary>
        public SampleDS GetSampleByColorantSetWithIngredientCalibration(SampleDS sampleDs, Guid colorantSetOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.IngredientCalibration.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_ByColorantSet_Complete").AddParameter("@ColorantSet_OID", colorantSetOid)));
            return sampleDs;
        }

        /// <summary>
        /// Same seven tables as the colorant set lookup, keyed by one ingredient OID.
        /// </summary>
        public SampleDS GetSampleByIngredient(SampleDS sampleDs, Guid ingredientOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.IngredientCalibration.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_ByIngredient_Complete").AddParameter("@Ingredient_OID", ingredientOid)));
            return sampleDs;
        }

        /// <summary>
        /// Same tables as the code lookup except Folder_Sample, which is not filled here.
        /// </summary>
        public SampleDS GetSampleByFolderViaResult(SampleDS sampleDs, Guid folderOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_ByFolder_ViaResult_Complete").AddParameter("@Folder_OID", folderOid)));
            return sampleDs;
        }

        /// <summary>
        /// The single-sample fill that the small or ordered path of GetSamplesByListOfSampleOIDs
        /// repeats once per OID.
        /// </summary>
        public SampleDS GetSample(SampleDS sampleDs, Guid sampleOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Folder_Sample.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_BySample_Complete").AddParameter("@Sample_OID", sampleOid)));
            return sampleDs;
        }

        /// <summary>
        /// Delegates with keepSortOder false, so lists of more than four OIDs take the batched
        /// path.
        /// </summary>
        public SampleDS GetSamplesByListOfSampleOIDs(SampleDS sampleDs, ICollection<Guid> sampleOidList, ISet<string> tablesToIgnore)
        {
            return this.GetSamplesByListOfSampleOIDs(sampleDs, sampleOidList, tablesToIgnore, false);
        }

        public SampleDS GetSamplesByListOfSampleOIDs(SampleDS sampleDs, ICollection<Guid> sampleOidList, ISet<string> tablesToIgnore, bool keepSortOder)
        {
            // An empty collection leaves sampleDs unchanged, and a null collection throws on
            // Count.
            if (sampleOidList.Count > 0)
            {
                // Lists of four or fewer OIDs, or callers that need the order kept, fetch one
                // sample at a time in the collection's enumeration order and fill sampleDs
                // directly. For example, three OIDs make three GetSample calls. tablesToIgnore is
                // not used on this path.
                if (sampleOidList.Count <= 4 | keepSortOder)
                {
                    foreach (Guid sampleOid in sampleOidList)
                        this.GetSample(sampleDs, sampleOid);
                }
                else
                {
                    // The batched path turns the OIDs into one or more strings, and each string is
                    // sent as @Sample_OID_List in its own procedure call.
                    IEnumerable<string> stringListList = BuildOidStringList(sampleOidList, 40000);
                    FastDataSetMerger merger = new FastDataSetMerger(sampleDs);
                    string ignore = BuildIgnoreString(tablesToIgnore);
                    foreach (string oidString in stringListList)
                    {
                        // Each batch fills a new dataset, which the merger then folds into
                        // sampleDs. The table names are read from sampleDs, which has the same
                        // typed schema.
                        SampleDS tempDs = new SampleDS();
                        DataHelper.FillDataset(FillDataSetParameters.Create(tempDs)
                            .AddFillDataSetQuery(
                                new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Folder_Sample.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                                Query.Create("usp_Select_Sample_BySampleList_Complete", 60)
                                .AddParameter("@Sample_OID_List", oidString).AddParameter("@TablesToIgnore", ignore)));
                        merger.Merge(tempDs);
                    }
                }
            }
            return sampleDs;
        }

        public SampleDS GetSampleByFulltoneSample(SampleDS sampleDs, Guid sampleOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_ByFulltone_Sample_Complete").AddParameter("@Fulltone_Sample_OID", sampleOid)));
            return sampleDs;
        }

        /// <summary>
        /// Fills only the Sample table, from the paged procedure keyed by the OID prefix string.
        /// </summary>
        public SampleDS GetSampleByOID_Begin(SampleDS sampleDs, string oidBegin)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName }, 
                    Query.Create("usp_Select_Sample_Paged", 100)
                         .AddParameter("@OID_Begin", oidBegin)));
            return sampleDs;
        }

        public SampleDS GetSampleByMasterSample(SampleDS sampleDs, Guid sampleOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_ByMaster_Sample_Complete").AddParameter("@Master_Sample_OID", sampleOid)));
            return sampleDs;
        }

        public SampleDS GetSampleByGroupingSample(SampleDS sampleDs, Guid sampleOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_ByGrouping_Sample_Complete").AddParameter("@Grouping_Sample_OID", sampleOid)));
            return sampleDs;
        }

        /// <summary>
        /// Fills only Sample rows. The excluded statuses are sent as one comma-separated string
        /// built by GetExcludeStatus.
        /// </summary>
        public void GetSamples(SampleDS sampleDs, Guid folderOid, List<SampleLifeCycleStatus> excludeSampleLifeCycleStatus)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName }, 
                    Query.Create("usp_Select_Sample_ByFolder_ExcludeStatus")
                         .AddParameter("@Folder_OID", folderOid)
                         .AddParameter("@ExcludeStatus", this.GetExcludeStatus(excludeSampleLifeCycleStatus))));
        }

        /// <summary>
        /// Fills only Sample rows, and passes the user group list from DataLayerBase along with the
        /// folder and depth.
        /// </summary>
        public void GetSampleByBrandFolder(SampleDS sampleDs, Guid brandFolderOid, int depth)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName }, 
                    Query.Create("usp_Select_Sample_ByBrandFolder")
                         .AddParameter("@Folder_OID", brandFolderOid)
                         .AddParameter("@Depth", depth)
                         .AddParameter("@UserGroupList", DataLayerBase.SelratiaUserGroupList)));
        }

        /// <summary>
        /// Appends each status Code followed by a comma, then drops the last comma. For example,
        /// codes 3 and 5 give "3,5". An empty sequence gives an empty string, because the removal
        /// is skipped when the length is zero.
        /// </summary>
        private string GetExcludeStatus(IEnumerable<SampleLifeCycleStatus> excludeSampleLifeCycleStatus)
        {
            StringBuilder sb = new StringBuilder();
            foreach (SampleLifeCycleStatus status in excludeSampleLifeCycleStatus)
                sb.Append(status.Code.ToString() + ",");
            if (sb.Length > 0)
                sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Get samples.
        /// </summary>
        /// <param name="folderOid">The folder oid of the samples to be returned</param>
        /// <returns>SampleDS</returns>
        public SampleDS GetSamples(SampleDS sampleDs, Guid folderOid)
        {
            // While the navigation context is active, only the Sample table is loaded, through the
            // navigation procedure. Otherwise GetSamplesFull fills all eight tables.
            if (Selratia.Domain.ExecutionContexts.ClassicRepositoryLoadSampleForNavigationContext.IsActive)
            {
                return GetSamplesForNavigation(sampleDs, folderOid);
            }

            return GetSamplesFull(sampleDs, folderOid);
        }
        
        private SampleDS GetSamplesFull(SampleDS sampleDs, Guid folderOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Folder_Sample.TableName, sampleDs.Sample_Limits.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_ByFolder_Complete")
                         .AddParameter("@Folder_OID", folderOid)));
            return sampleDs;
        }

        private SampleDS GetSamplesForNavigation(SampleDS sampleDs, Guid folderOid)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(new[] { sampleDs.Sample.TableName }, Query.Create("usp_Select_Sample_ByFolder_ForNavigation")
                    .AddParameter("@Folder_OID", folderOid)));
            return sampleDs;
        }

        /// <summary>
        /// The result depends on the stored sampleType, set by the constructor or by the last call
        /// to the type overload.
        /// </summary>
        public SampleDS GetSamples(SampleDS sampleDs)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] { sampleDs.Sample.TableName, sampleDs.SolidRecipe.TableName, sampleDs.SpectrumConditions.TableName, sampleDs.Sample_Spectrum.TableName, sampleDs.Spectrum.TableName, sampleDs.Sample_Spectrum_Ext.TableName }, 
                    Query.Create("usp_Select_Sample_ByType_Complete").AddParameter("@SampleType", sampleType)));
            return sampleDs;
        }

        public SampleDS GetSamples(SampleDS sampleDs, SAMPLE_TYPE type)
        {
            // Overwrites the instance field, so later calls to GetSamples(SampleDS) on this
            // instance also use this type.
            this.sampleType = type;
            return this.GetSamples(sampleDs);
        }

        public int DeleteOrphanSamples()
        {
            // Runs the orphan procedure with @WithDelete set to true and converts the first column
            // of the single row it reads to an int.
            return Convert.ToInt32((DataHelper.ExecuteReaderOneRow(Query.Create("usp_Select_Orphan_Samples", 100).AddParameter("@WithDelete", true)))[0]);
        }

        public SampleDS GetSamplesByIDTypeFolder(SampleDS sampleDs, string sampleId, SAMPLE_TYPE type, Guid folderId)
        {
            Query query = Query.Create("usp_Select_Sample_ByIdTypeFolder");
            query.AddParameter("@ID", sampleId);
            query.AddParameter("@SampleType", (int)type);
            // Guid.Empty is sent as a null @Folder_OID rather than as the all-zero GUID.
            if (folderId == Guid.Empty)
                query.AddParameter("@Folder_OID", null);
            else
                query.AddParameter("@Folder_OID", folderId);

            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(new[] { sampleDs.Sample.TableName }, query));
            return sampleDs;
        }

        /// <summary>
        /// Fills only Sample rows that match both the name and the folder.
        /// </summary>
        public SampleDS GetSamplesByNameAndFolder(SampleDS sampleDs, string sampleName, Guid folderId)
        {
            DataHelper.FillDataset(FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(new[] { sampleDs.Sample.TableName }, Query.Create("usp_Select_Sample_ByNameFolder")
                .AddParameter("@SampleName", sampleName).AddParameter("@Folder_OID", folderId)));
            return sampleDs;
        }
        
        public void SaveSamples(SampleDS sampleDs)
        {
            // Starts as null and is passed by ref so the four-argument overload can supply a
            // transaction. Commit and rollback happen only if it did.
            var tran = (IClassicTransaction)null;
            try
            {
                this.SaveSamples(sampleDs, ref tran);
                if (tran != null)
                    tran.Commit();
            }
            catch (Exception ex)
            {
                Log.Error((object)ex.Message, ex);
                if (tran != null)
                    tran.Rollback();
                // Rethrows the original exception with its stack trace, after logging and any
                // rollback.
                throw;
            }
        }

        /// <summary>
        /// Deletes the Sample rows the caller marked deleted, through the save that deletes a
        /// single sample, in one transaction; the dataset then holds no pending deletions, so the
        /// caller can mark and flush more rows.
        /// </summary>
        public void DeleteSampleBulk(SampleDS sampleDs)
        {
            this.SaveSamples(sampleDs);
            sampleDs.AcceptChanges();
        }

        /// <summary>
        /// Prepares the dataset in place. Blobs for each Sample row go through SharedBlobManager, a
        /// null UseExplicitInnerLimits flag becomes false, and spectra that carry an overwhite
        /// reference are re-added as new rows.
        /// </summary>
        public void SaveSamples(SampleDS sampleDs, ref IClassicTransaction tran)
        {
            // SaveBlobs is called for every Sample row, whatever its RowState.
            foreach (SampleDS.SampleRow row1 in (TypedTableBase<SampleDS.SampleRow>)sampleDs.Sample)
                Selratia.DataLayer.SharedBlob.SharedBlobManager.SaveBlobs((DataRow)row1);
            foreach (SampleDS.Sample_LimitsRow limitsRow in (TypedTableBase<SampleDS.Sample_LimitsRow>)sampleDs.Sample_Limits)
            {
                // Deleted rows are skipped because reading fields of a deleted row throws. On any
                // other row, a null flag is stored as false.
                if (limitsRow.RowState != DataRowState.Deleted && limitsRow.IsUseExplicitInnerLimitsNull())
                    limitsRow.UseExplicitInnerLimits = false;
            }
            // Rows are collected first because removing and adding rows while enumerating the
            // table would invalidate the enumerator.
            List<SampleDS.SpectrumRow> spectrumRowList = new List<SampleDS.SpectrumRow>();
            foreach (SampleDS.SpectrumRow spectrumRow in (TypedTableBase<SampleDS.SpectrumRow>)sampleDs.Spectrum)
            {
                if ((spectrumRow.RowState == DataRowState.Added || spectrumRow.RowState == DataRowState.Modified) && !spectrumRow.IsOverwhiteSpectrum_OidNull())
                    spectrumRowList.Add(spectrumRow);
            }
            foreach (SampleDS.SpectrumRow row2 in spectrumRowList)
            {
                // The copy replaces the original row. Copying ItemArray into a new row and adding
                // it leaves an Added row at the end of the table. A Modified row with an overwhite
                // reference is therefore in Added state afterwards, and it comes after the rows
                // that were not moved.
                SampleDS.SpectrumRow row = sampleDs.Spectrum.NewSpectrumRow();
                row.ItemArray = row2.ItemArray;
                sampleDs.Spectrum.RemoveSpectrumRow(row2);
                sampleDs.Spectrum.AddSpectrumRow(row);
            }
            using (IDisposableEnumerator enumerator = sampleDs.Tables.GetEnumerator() as IEnumerator as IDisposableEnumerator ?? null)
            {
            }
        }
    }
}

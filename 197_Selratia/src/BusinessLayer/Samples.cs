/*
 * Loads sample datasets from the data layer by result, folder, type, code, name, OID list or
 * related sample, and saves them back. Every load opens its own SampleDO inside a using block,
 * fills a newly created SampleDS or SampleBO and returns it. Loading by result runs in two passes:
 * first the samples that result rows point to, then the samples that those loaded rows point to
 * (backing, whitebase, master, fulltone), with SamplesToIgnore flags masking kinds out. Saving
 * first drops solvent and tech binder recipe rows and calls UnchangeChanges. Only when changes
 * remain does it stamp creation or modification dates and hand the data to SampleDO.SaveSamples;
 * the multi-BO save also re-links spectrum rows afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Data.Sample;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.BusinessLayer
{
    public static class Samples
    {
        /// <summary>
        /// Each set bit drops one kind of sample OID from the loads in GetSamples,
        /// GetRelatedSamples and AddSampleGuidsByResult, and a zero value keeps every kind. The
        /// first four bits apply to the OIDs on a result row and the last four to the OIDs on a
        /// loaded sample row. ForRecipeExport is therefore 0x10|0x20|0x40|0x80 = 0xF0 and masks
        /// only the second pass.
        /// </summary>
        [Flags]
        public enum SamplesToIgnore
        {
            Standard = 0x0001,
            Target = 0x0002,
            Physical = 0x0004,
            Predicted = 0x0008,
            Backing = 0x0010,
            Whitebase = 0x0020,
            Master = 0x0040,
            Fulltone = 0x0080,
            // every sample but the standard and the physical one of a result
            NonStandardPhysical = Target | Predicted | Backing | Whitebase | Master | Fulltone,
            // the recipe export reads a result's standard, target, predicted and physical samples only
            ForRecipeExport = Backing | Whitebase | Master | Fulltone,
        }

        /// <summary>
        /// Passes its arguments straight to GetSamples and returns the same BO.
        /// </summary>
        public static SampleBO GetSamplesByResult(ResultDS resultDs, SamplesToIgnore samplesToIgnore, ISet<string> tablesToIgnore)
        {
            return Samples.GetSamples(resultDs, samplesToIgnore, tablesToIgnore);
        }

        /// <summary>
        /// Adds the backing, whitebase, master and fulltone OIDs of every row in sampleDs, skipping
        /// masked kinds and null columns. The set absorbs duplicates, so two samples sharing one
        /// backing add it once. The caller owns and supplies the set, and it is never cleared here.
        /// </summary>
        public static void GetRelatedSamples(SampleDS sampleDs, SamplesToIgnore samplesToIgnore, ISet<Guid> sampleOidList)
        {
            foreach (SampleDS.SampleRow sample in sampleDs.Sample)
            {
                if ((samplesToIgnore & SamplesToIgnore.Backing) == 0 && !sample.IsBacking_Sample_OIDNull()) sampleOidList.Add(sample.Backing_Sample_OID);
                if ((samplesToIgnore & SamplesToIgnore.Whitebase) == 0 && !sample.IsWhitebase_SampleOIDNull()) sampleOidList.Add(sample.Whitebase_SampleOID);
                if ((samplesToIgnore & SamplesToIgnore.Master) == 0 && !sample.IsMaster_Sample_OIDNull()) sampleOidList.Add(sample.Master_Sample_OID);
                if ((samplesToIgnore & SamplesToIgnore.Fulltone) == 0 && !sample.IsFulltone_Sample_OIDNull()) sampleOidList.Add(sample.Fulltone_Sample_OID);
            }
        }

        /// <summary>
        /// Adds the standard, predicted, physical and target OIDs of one result row to the caller's
        /// set, skipping null columns and kinds whose bit is set in samplesToIgnore.
        /// </summary>
        public static void AddSampleGuidsByResult(ResultDS.ResultRow resultRow, SamplesToIgnore samplesToIgnore, ISet<Guid> sampleOidList)
        {
            if ((samplesToIgnore & SamplesToIgnore.Standard) == 0 && !resultRow.IsStandard_Sample_OIDNull()) sampleOidList.Add(resultRow.Standard_Sample_OID);
            if ((samplesToIgnore & SamplesToIgnore.Predicted) == 0 && !resultRow.IsPredicted_Sample_OIDNull()) sampleOidList.Add(resultRow.Predicted_Sample_OID);
            if ((samplesToIgnore & SamplesToIgnore.Physical) == 0 && !resultRow.IsPhysical_Sample_OIDNull()) sampleOidList.Add(resultRow.Physical_Sample_OID);
            if ((samplesToIgnore & SamplesToIgnore.Target) == 0 && !resultRow.IsTarget_Sample_OIDNull()) sampleOidList.Add(resultRow.Target_Sample_OID);
        }

        /// <summary>
        /// Loads the samples of all result rows, then exactly one more level of related samples.
        /// Example: a result has standard A and physical B, B has backing C, and C has backing D.
        /// The first query asks for {A, B}, GetRelatedSamples yields {C}, and since C is not in {A,
        /// B} a second query loads C and merges it in. D is not followed.
        /// </summary>
        public static SampleBO GetSamples(ResultDS resultDs, SamplesToIgnore samplesToIgnore, ISet<string> tablesToIgnore)
        {
            // A set keeps each OID once even when several results share the same standard or
            // target.
            ISet<Guid> sampleOidList = new HashSet<Guid>();
            foreach (ResultDS.ResultRow resultRow in resultDs.Result)
            {
                AddSampleGuidsByResult(resultRow, samplesToIgnore, sampleOidList);
            }
            SampleBO sampleDs = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSamplesByListOfSampleOIDs(sampleDs, sampleOidList, tablesToIgnore);
            }
            ISet<Guid> relatedSamples = new HashSet<Guid>();
            GetRelatedSamples(sampleDs, samplesToIgnore, relatedSamples);
            HashSet<Guid> newRelatedSampleGuids = new HashSet<Guid>(relatedSamples);
            // Subtracting the requested OIDs, not the rows actually found, keeps related samples
            // already asked for in the first query out of the second; an OID that was requested
            // but not found is not asked for again.
            newRelatedSampleGuids.ExceptWith(sampleOidList);
            // With no new related OIDs the second query and the merge are skipped entirely.
            if (newRelatedSampleGuids.Count > 0)
            {
                SampleDS sampleDs2 = new SampleDS();
                using (SampleDO sampleDo = new SampleDO())
                {
                    sampleDo.GetSamplesByListOfSampleOIDs(sampleDs2, newRelatedSampleGuids, tablesToIgnore);
                }
                // The related rows are merged into the first-pass SampleBO, so that instance is
                // what the caller receives.
                sampleDs.Merge(sampleDs2);
            }

            return sampleDs;
        }

        /// <summary>
        /// Loads the four samples a single result row points to, with no kind masked and no table
        /// ignored, then the backings of those samples only. Whitebase, master and fulltone
        /// references are not followed here, unlike in GetSamples.
        /// </summary>
        public static SampleDS GetSamplesByResult(ResultDS.ResultRow resultRow)
        {
            SampleDS sampleDs = new SampleDS();
            ISet<Guid> sampleGuids = new HashSet<Guid>();
            if (!resultRow.IsStandard_Sample_OIDNull()) sampleGuids.Add(resultRow.Standard_Sample_OID);
            if (!resultRow.IsPredicted_Sample_OIDNull()) sampleGuids.Add(resultRow.Predicted_Sample_OID);
            if (!resultRow.IsPhysical_Sample_OIDNull()) sampleGuids.Add(resultRow.Physical_Sample_OID);
            if (!resultRow.IsTarget_Sample_OIDNull()) sampleGuids.Add(resultRow.Target_Sample_OID);
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSamplesByListOfSampleOIDs(sampleDs, sampleGuids, null);
            }

            // The set is reused for the second pass and now collects only backing OIDs whose rows
            // are not already in the loaded table, so a backing that is also, say, the result's
            // standard is not loaded twice.
            sampleGuids.Clear();
            foreach (SampleDS.SampleRow sampleRow in sampleDs.Sample)
            {
                if (!sampleRow.IsBacking_Sample_OIDNull())
                {
                    Guid backingSampleGuid = sampleRow.Backing_Sample_OID;
                    if (sampleDs.Sample.FindBySample_OID(backingSampleGuid) == null)
                    {
                        sampleGuids.Add(backingSampleGuid);
                    }
                }

            }

            if (sampleGuids.Count > 0)
            {
                SampleDS sampleDs2 = new SampleDS();
                // A single missing backing is fetched with GetSample and several with one list
                // query; the loop runs once because the set holds one element.
                if (sampleGuids.Count == 1)
                {
                    foreach (Guid guid in sampleGuids)
                    {
                        using (SampleDO sampleDo = new SampleDO())
                        {
                            sampleDo.GetSample(sampleDs2, guid);
                            break;
                        }
                    }
                }
                else
                {
                    sampleDs2 = new SampleDS();
                    using (SampleDO sampleDo = new SampleDO())
                    {
                        sampleDo.GetSamplesByListOfSampleOIDs(sampleDs2, sampleGuids, null);
                    }
                }
                // The first-pass rows are passed to a FastDataSetMerger built on the backing
                // dataset, and that backing dataset instance is what the method returns, not the
                // one created at the top.
                new FastDataSetMerger(sampleDs2).Merge(sampleDs);
                sampleDs = sampleDs2;
            }

            return sampleDs;
        }

        /// <summary>
        /// Delegates the folder query to SampleDO.GetSamples; the next overload also forwards life
        /// cycle statuses to exclude.
        /// </summary>
        public static SampleBO GetSamplesByFolder(Guid folderOid)
        {
            SampleBO sampleDs = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSamples(sampleDs, folderOid);
            }

            return sampleDs;
        }

        public static SampleBO GetSamplesByFolder(Guid folderOid, List<SampleLifeCycleStatus> excludeSampleLifeCycleStatus)
        {
            SampleBO sampleDs = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSamples(sampleDs, folderOid, excludeSampleLifeCycleStatus);
            }

            return sampleDs;
        }

        /// <summary>
        /// Same arguments as the overload above, but the load goes through SampleDataSetMapper
        /// instead of a SampleDO.
        /// </summary>
        public static SampleBO GetSamplesByFolderEf(Guid folderOid, List<SampleLifeCycleStatus> excludeSampleLifeCycleStatus)
        {
            return SampleDataSetMapper.GetSamplesByFolder(folderOid, excludeSampleLifeCycleStatus);
        }

        /// <summary>
        /// Reads every folder of folderType and narrows the set to folderOid and its child folders
        /// through FolderBO.SelectFolderWithChildFolder. It then queries each folder's samples in
        /// turn into one shared dataset, opening a new SampleDO per folder. An empty folder
        /// selection returns an empty dataset.
        /// </summary>
        public static SampleDsWithAllLifeCycles GetSamplesByFoldersAndSubfolders(Guid folderOid, FolderType folderType)
        {
            SampleDsWithAllLifeCycles sampleDs = new SampleDsWithAllLifeCycles();
            FolderDO folderDo = new FolderDO();
            FolderDS folderDs = new FolderDS();
            folderDo.GetFolders(folderDs, folderType);
            FolderBO bo = new FolderBO(folderDs);
            folderDs = bo.SelectFolderWithChildFolder(folderOid);
            foreach (FolderDS.FolderRow folder in folderDs.Folder)
            {
                using (SampleDO sampleDo = new SampleDO())
                {
                    sampleDo.GetSamples(sampleDs, folder.Folder_OID);
                }
            }

            return sampleDs;

        }

        public static SampleDS GetSamplesByType(SAMPLE_TYPE sampleType)
        {
            SampleDS sampleDs = new SampleDS();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSamples(sampleDs, sampleType);
            }

            return sampleDs;
        }

        public static SampleDS GetSampleByFolderViaResult(Guid folderOid)
        {
            SampleDS sampleDs = new SampleDS();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSampleByFolderViaResult(sampleDs, folderOid);
            }
            
            return sampleDs;
        }
        public static SampleBO GetSamplesBySampleCode(string sampleCode)
        {
            SampleBO sampleDs = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSampleBySampleCode(sampleDs, sampleCode);
            }

            return sampleDs;
        }
        public static SampleBO GetSamplesByName(string name)
        {
            SampleBO sampleDs = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSampleByName(sampleDs, name);
            }

            return sampleDs;
        }
        public static SampleBO GetSample(Guid sampleOid)
        {
            SampleBO sampleDs = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSample(sampleDs, sampleOid);
            }

            return sampleDs;
        }
        public static SampleBO GetSamplesByListOfSampleOids(ICollection<Guid> sampleOiDs)
        {
            return GetSamplesByListOfSampleOids(sampleOiDs, false);
        }
        /// <summary>
        /// keepSortOrder is forwarded to the data layer; the one-argument overload passes false,
        /// and both pass null for the tables to ignore.
        /// </summary>
        public static SampleBO GetSamplesByListOfSampleOids(ICollection<Guid> sampleOiDs, bool keepSortOrder)
        {
            SampleBO sampleDs = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSamplesByListOfSampleOIDs(sampleDs, sampleOiDs, null, keepSortOrder);
            }

            return sampleDs;
        }

        /// <summary>
        /// A null SampleImpl is ignored; otherwise its SampleDS property is passed on to a
        /// SaveSamples overload.
        /// </summary>
        public static void SaveSamples(SampleImpl sampleImpl)
        {
            if (sampleImpl != null)
                SaveSamples(sampleImpl.SampleDS);
        }

        /// <summary>
        /// Wraps the arguments in a list for the sequence overload; a call with no arguments saves
        /// nothing because the combined dataset has no changes.
        /// </summary>
        public static void SaveSamples(params SampleBO[] sampleDSs)
        {
            SaveSamples(sampleDSs.ToList());
        }
        /// <summary>
        /// Collects the changed rows of all inputs into one dataset and saves them with a single
        /// SampleDO call. It then re-points the spectrum rows in each input to the spectrum
        /// conditions rows that survived the merge.
        /// </summary>
        public static void SaveSamples(IEnumerable<SampleBO> sampleBOs)
        {
            SampleBO dataSetToSave = new SampleBO();
            // The sequence is materialized once because it is walked twice, before and after the
            // save; enumerating a lazy sequence again could yield objects other than the ones
            // merged.
            IEnumerable<SampleBO> sampleBOEnumerable = sampleBOs as SampleBO[] ?? sampleBOs.ToArray();
            foreach (SampleBO sampleBO in sampleBOEnumerable)
            {
                RemoveSolventAndTechBinder(sampleBO);
                sampleBO.UnchangeChanges();
                // Inputs with no changes left after UnchangeChanges are neither timestamped nor
                // merged.
                if (sampleBO.HasChanges())
                {
                    UpdateTimestamps(sampleBO);
                    // With preserveChanges false, incoming values overwrite matching rows that
                    // were already merged from an earlier input.
                    dataSetToSave.Merge(sampleBO, false);
                }
            }

            if (dataSetToSave.HasChanges())
            {
                // merge equal spectrum conditions 
                // the System.Data.DataSet.Merge function will reduce the two spectrum conditions to one
                // important are all columns of spectrum_conditions which do not effect a sample in any way, e.g.
                // the LastUsed column
                IDictionary<Guid, SampleDS.SpectrumConditionsRow> oidMap =
                    dataSetToSave.MergeEqualSpectrumConditions();

                // save samples
                using (SampleDO sampleDo = new SampleDO())
                {
                    sampleDo.SaveSamples(dataSetToSave);
                }

                // To merge back the changes changed initial ids they must be updated after the 
                //   DB Update (because the save may fail, or do other modifications)

                if (oidMap != null && oidMap.Count > 0)
                {
                    foreach (SampleBO sampleBO in sampleBOEnumerable)
                    {
                        // for each spectrum conditions row need to find corresponding spectrum
                        // and update the spectrum's corresponding_spectrum_oid if it exists
                        foreach (KeyValuePair<Guid, SampleDS.SpectrumConditionsRow> pair in oidMap)
                        {
                            Guid sampleOldSpectrumConditionsOid = pair.Key;
                            // Only inputs that hold the folded row are rewritten; the others move
                            // on to the next pair.
                            SampleDS.SpectrumConditionsRow sampleSpectrumConditions = sampleBO.SpectrumConditions.FindBySpectrumConditions_OID(sampleOldSpectrumConditionsOid);
                            if (sampleSpectrumConditions != null)
                            {
                                SampleDS.SpectrumConditionsRow dsSpectrumConditions = pair.Value;
                                SampleDS.SpectrumConditionsRow dsSpectrumConditionsRow = sampleBO.SpectrumConditions.FindBySpectrumConditions_OID(dsSpectrumConditions.SpectrumConditions_OID);
                                // The surviving row is imported when this input does not have it
                                // yet, so the spectra have a parent in the same table before the
                                // old row is removed.
                                if (dsSpectrumConditionsRow == null)
                                {
                                    sampleBO.SpectrumConditions.ImportRow(dsSpectrumConditions);
                                    dsSpectrumConditionsRow = sampleBO.SpectrumConditions.FindBySpectrumConditions_OID(dsSpectrumConditions.SpectrumConditions_OID);
                                }
                                SampleDS.SpectrumConditionsRow newSpectrumConditionsRow =
                                    dsSpectrumConditionsRow;
                                // Every spectrum of the old conditions row is pointed at the
                                // surviving one before the old row is removed, so they keep a
                                // parent once it is gone.
                                foreach (SampleDS.SpectrumRow spectrumRow in sampleSpectrumConditions.GetSpectrumRows())
                                {
                                    spectrumRow.SpectrumConditionsRow = newSpectrumConditionsRow;
                                }

                                sampleBO.SpectrumConditions.RemoveSpectrumConditionsRow(sampleSpectrumConditions);
                            }
                        }
                        // accept changes per sample only, not on all samples, because all samples
                        // of a compound are loaded, not only the selected sample
                        sampleBO.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without touching the database when no changes remain after the solvent and
        /// tech binder removal and UnchangeChanges, and true once SaveSamples completes. Unlike the
        /// sequence overload, it encodes all spectra first and does no spectrum conditions merging.
        /// </summary>
        public static bool SaveSamples(SampleDS sampleDs)
        {
            RemoveSolventAndTechBinder(sampleDs);
            sampleDs.UnchangeChanges();
            if (sampleDs.HasChanges())
            {
                // Encode all of them to be sure all encoded samples will be stored into the database omit the select command if possible
                SampleBO.EncodeAllSpectra(sampleDs);
                UpdateTimestamps(sampleDs);

                using (SampleDO sampleDo = new SampleDO())
                {
                    sampleDo.SaveSamples(sampleDs);
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Marks every solid recipe row whose ingredient type is solvent or tech binder as deleted.
        /// The loop runs backwards because Delete on an Added row takes it out of the table, which
        /// would shift later indices in a forward loop. Deleted and detached rows are skipped
        /// because reading Ingredient_Type from a deleted row throws.
        /// </summary>
        public static void RemoveSolventAndTechBinder(SampleDS sampleDs)
        {
            for(int pos = sampleDs.SolidRecipe.Count - 1; pos >= 0; pos--)
            {
                SampleDS.SolidRecipeRow row = sampleDs.SolidRecipe[pos];
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    if (row.Ingredient_Type == (int)IngredientType.Solvent ||
                        row.Ingredient_Type == (int)IngredientType.TechBinder)
                    {
                        row.Delete();
                    }
                }
            }
        }

        public static void UpdateTimestamps(SampleDS sampleDs)
        {
            // Dates are written only when UnchangeChanges(false) returns true, and only on Sample
            // rows. Added rows get CreationDate and Modified rows get ModificationDate, both in
            // UTC; unchanged and deleted rows keep theirs.
            if (sampleDs.UnchangeChanges(false))
            {
                foreach (SampleDS.SampleRow row in sampleDs.Sample)
                {
                    if (row.RowState == DataRowState.Added)
                    {
                        row.CreationDate = DateTime.UtcNow;
                    }
                    else if (row.RowState == DataRowState.Modified)
                    {
                        row.ModificationDate = DateTime.UtcNow;
                    }
                }
            }
        }

        public static void DeleteSampleBulk(SampleDS sampleDs)
        {
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.DeleteSampleBulk(sampleDs);
            }
        }

        /// <summary>
        /// Saves inside the caller's transaction, passed by ref to SampleDO; the solvent removal,
        /// change check and timestamp steps of the other overloads do not run here.
        /// </summary>
        public static void SaveSamples(SampleDS sampleDs, ref IClassicTransaction tran)
        {
            SampleDO sampleDo = new SampleDO();
            sampleDo.SaveSamples(sampleDs, ref tran);
        }

        /// <summary>
        /// Saves a new sample in its entirety and automatically creates new sample oids that a guaranteed to be unique
        /// </summary>
        /// <param name="sample"></param>
        public static Guid SaveNewSample(SampleBO sample)
        {
            return SaveNewSample(sample, true);
        }

        /// <summary>
        /// Saves a new sample in its entirety
        /// </summary>
        /// <param name="sample"></param>
        /// <param name="createNewOids"></param>
        public static Guid SaveNewSample(SampleBO sample, bool createNewOids)
        {
            // With createNewOids false, the OIDs already on the rows are kept.
            if (createNewOids)
                sample.CreateNewGuids();

            // If the ids are empty swith it to null
            foreach (SampleDS.SampleRow row in sample.Sample)
            {
                // Deleted rows are skipped because their column values can no longer be read.
                if (row.RowState != DataRowState.Deleted)
                {
                    if (!row.IsBacking_Sample_OIDNull() && row.Backing_Sample_OID == Guid.Empty)
                        row.SetBacking_Sample_OIDNull();
                    if (!row.IsWhitebase_SampleOIDNull() && row.Whitebase_SampleOID == Guid.Empty)
                        row.SetWhitebase_SampleOIDNull();
                    if (!row.IsFulltone_Sample_OIDNull() && row.Fulltone_Sample_OID == Guid.Empty)
                        row.SetFulltone_Sample_OIDNull();
                    if (!row.IsGrouping_Sample_OIDNull() && row.Grouping_Sample_OID == Guid.Empty)
                        row.SetGrouping_Sample_OIDNull();
                    if (!row.IsMaster_Sample_OIDNull() && row.Master_Sample_OID == Guid.Empty)
                        row.SetMaster_Sample_OIDNull();
                }
            }

            // The preview values are computed before the timestamps and the save, so they go to
            // the database together with the row.
            sample.CalculateLabAndColorPreview(false, 0);

            UpdateTimestamps(sample);

            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.SaveSamples(sample);
            }

            // Returns the OID of the first Sample row, read after CreateNewGuids when
            // createNewOids is true; an empty Sample table makes this index throw.
            return sample.Sample[0].Sample_OID;
        }

        /// <summary>
        /// Loads a sample from the database, saves it into the database as a new sample with a new guid and returns the guid
        ///    of the newly generated sample.
        /// </summary>
        /// <param name="sampleOid"></param>
        /// <returns></returns>
        public static Guid CopySample(Guid sampleOid)
        {
            // The loaded BO is wrapped in a new SampleBO and saved with createNewOids true, so the
            // returned OID is the one on the saved copy.
            return SaveNewSample(new SampleBO(GetSample(sampleOid)));
        }

        public static SampleDS GetSampleByColorantSetWithIngredientCalibration(Guid colorantSetOid)
        {
            SampleDS sampleDs = new SampleDS();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSampleByColorantSetWithIngredientCalibration(sampleDs, colorantSetOid);
            }

            return sampleDs;
        }

        /// <summary>
        /// Loads the backing of every sample that has one into a separate dataset, using one
        /// GetSample call per distinct backing OID. Samples whose backing is already in
        /// sampleResult are skipped, and the input dataset is only read.
        /// </summary>
        public static SampleDS GetBackingsForSamples(SampleDS sampleDs)
        {
            SampleDS sampleResult = new SampleDS();

            try
            {
                for (int j = 0; j < sampleDs.Sample.Count; j++)
                {
                    if (sampleDs.Sample[j].IsBacking_Sample_OIDNull()) continue;
                    if (sampleResult.Sample.FindBySample_OID(sampleDs.Sample[j].Backing_Sample_OID) != null) continue;

                    SampleDS oneSample = new SampleDS();
                    using (SampleDO sampleDo = new SampleDO())
                    {
                        sampleDo.GetSample(oneSample, sampleDs.Sample[j].Backing_Sample_OID);
                    }

                    sampleResult.Merge(oneSample);
                }

                // remove all the folder_sample rows that have been copied by the backings
                sampleResult.Folder_Sample.Clear();
            }
            catch (Exception)
            {
                
            }

            return sampleResult;
        }

        public static SampleBO GetSamplesByFullShadeSample(Guid fullShadeSampleOid)
        {
            SampleBO sampleDs = new SampleBO();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSampleByFulltoneSample(sampleDs, fullShadeSampleOid);
            }

            return sampleDs;
        }

        public static SampleDS GetSamplesByMasterSample(Guid masterSampleOid)
        {
            SampleDS sampleDs = new SampleDS();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSampleByMasterSample(sampleDs, masterSampleOid);
            }

            return sampleDs;
        }

        public static SampleDS GetSamplesByGroupingSample(Guid masterSampleOid)
        {
            SampleDS sampleDs = new SampleDS();
            using (SampleDO sampleDo = new SampleDO())
            {
                sampleDo.GetSampleByGroupingSample(sampleDs, masterSampleOid);
            }

            return sampleDs;
        }

        /// <summary>
        /// Queries by the root OID of the brand folder type; the SampleDO stays open until the
        /// filled dataset is returned.
        /// </summary>
        public static SampleDS GetBrandSamples()
        {
            using (SampleDO sampleDo = new SampleDO())
            {
                SampleDS ret = new SampleDS();
                sampleDo.GetSampleByBrandFolder(ret, FolderType.Brand.RootFolderOid,0);
                return ret;
            }
        }
        
        /// <summary>
        /// Reads the OIDs of all Sample rows, in table order, and loads them again into a new
        /// SampleBO without keeping sort order. The passed dataset is not changed, and a null
        /// argument returns null.
        /// </summary>
        public static SampleBO Reload(SampleDS sampleDs)
        {
            if (sampleDs != null)
            {
                List<Guid> sampleOids = new List<Guid>(sampleDs.Sample.Count);
                foreach (var row in sampleDs.Sample)
                {
                    sampleOids.Add(row.Sample_OID);
                }

                return GetSamplesByListOfSampleOids(sampleOids);
            }

            return null;
        }
    }
}

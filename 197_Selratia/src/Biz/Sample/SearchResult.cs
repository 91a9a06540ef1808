using System;
using System.ComponentModel;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Computation.Colorimetry.Implementations;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Biz.Sample
{
    /// <summary>
    /// One hit of the recipe search: a result sequence with the Lab values of its predicted
    /// (SampleType 5) or physical (6) sample. It carries the differences to the reference colour,
    /// can correct the recipe towards that colour in the background, and saves the original or
    /// the corrected recipe as a new result.
    /// </summary>
    public class SearchResult : Selratia.BusinessObject.Base<ExtendedSearchDS, ExtendedSearchDS.SearchResultDataTable, ExtendedSearchDS.SearchResultRow, SearchResultSet, SearchResult>
    {
        /// <summary>
        /// The corrector of the last successful AutoCorrect; it holds the corrected recipe, the
        /// target it was corrected to and the result sequence it started from.
        /// </summary>
        private AutoCorrector autoCorrector;

        public SearchResult(SearchResultSet parentSearchResultSet) : base(parentSearchResultSet.DataTable.NewSearchResultRow(), parentSearchResultSet)
        {
        }

        public SearchResult(ExtendedSearchDS.SearchResultRow searchResultRow, SearchResultSet parentSearchResultSet)
            : base(searchResultRow, parentSearchResultSet)
        {
        }

        /// <summary>
        /// A hit for a result row found elsewhere than in the search, added to the set under the
        /// next free key.
        /// </summary>
        public SearchResult(SearchResultSet parentSearchResultSet, ResultDS.ResultRow resultRow)
            : base(NewSearchResultRow(parentSearchResultSet, resultRow), parentSearchResultSet)
        {
        }

        private static ExtendedSearchDS.SearchResultRow NewSearchResultRow(SearchResultSet parentSearchResultSet, ResultDS.ResultRow resultRow)
        {
            var dataTable = parentSearchResultSet.DataTable;
            var row = dataTable.NewSearchResultRow();
            var usedKeys = dataTable.Where(r => r.RowState != System.Data.DataRowState.Deleted).Select(r => r.PrimaryKey).ToList();
            row.PrimaryKey = usedKeys.Count == 0 ? 0 : usedKeys.Max() + 1;
            row.Result_OID = resultRow.Result_OID;
            row.ResultSequence = (short) resultRow.Sequence;
            if (!resultRow.IsNameNull()) row.Name = resultRow.Name;
            if (!resultRow.IsRecipeTypeNull()) row.RecipeType = resultRow.RecipeType;
            if (!resultRow.IsSearchSampleTypeNull()) row.SampleType = resultRow.SearchSampleType;
            if (!resultRow.IsFolder_OIDNull()) row.Folder_OID = resultRow.Folder_OID;
            if (!resultRow.IsFolderNameNull()) row.FolderPath = resultRow.FolderName;
            if (!resultRow.IsColorantSetNull()) row.ColorantSet_OID = resultRow.ColorantSet;
            if (!resultRow.IsColorantsetNameNull()) row.ColorantSetName = resultRow.ColorantsetName;
            if (!resultRow.IsLNull()) row.L = resultRow.L;
            if (!resultRow.IsaNull()) row.a = resultRow.a;
            if (!resultRow.IsbNull()) row.b = resultRow.b;
            if (!resultRow.IsColorPreviewNull()) row.ColorPreview = resultRow.ColorPreview;
            row.AutoCorrectionState = (int) AUTO_CORRECTION_STATE.NOT_TRIED;
            return row;
        }

        private ReferenceColor ReferenceColor => ((ExtendedSearchBo) ParentSet.ParentBO).ReferenceColorSet.ReferenceColor;

        /// <summary>
        /// The result sequence of this hit; resultDs may hold it already, otherwise it is loaded.
        /// </summary>
        private ResultDS.ResultRow GetResultRow(ResultDS resultDs)
        {
            var ds = resultDs ?? Results.GetResult(DataRow.Result_OID, DataRow.ResultSequence);
            return ds.Result.FirstOrDefault(r => r.Result_OID == DataRow.Result_OID && r.Sequence == DataRow.ResultSequence);
        }

        #region Colour differences

        /// <summary>
        /// Brings the hit's Lab values to the rendering the reference colour is in. The stored
        /// values are those of the sample as measured; when the reference sample is render
        /// corrected, the hit's sample is corrected the way its result's calculation parameters
        /// ask for and its Lab values are taken.
        /// </summary>
        public void ApplyRenderCorrection(ResultDS resultDs, bool renderCorrected)
        {
            if (!renderCorrected)
            {
                return;
            }

            var resultRow = GetResultRow(resultDs);
            if (resultRow == null)
            {
                return;
            }

            InplaceBlobber.Instance.LoadBlob(resultRow, BlobType.ResultCalculationParameters);
            var renderCorrectionType = new CalculationParametersBO(resultRow.CalculationParameters).GetRenderCorrectionType();
            if (renderCorrectionType == RENDER_CORRECTION_TYPE.NONE)
            {
                return;
            }

            var usePredicted = (DataRow.IsSampleTypeNull() || DataRow.SampleType == (int) SAMPLE_TYPE.Predicted || resultRow.IsPhysical_Sample_OIDNull())
                               && !resultRow.IsPredicted_Sample_OIDNull();
            if (!usePredicted && resultRow.IsPhysical_Sample_OIDNull())
            {
                return;
            }

            var sampleBo = Samples.GetSample(usePredicted ? resultRow.Predicted_Sample_OID : resultRow.Physical_Sample_OID);
            if (sampleBo.Sample.Count == 0)
            {
                return;
            }

            // A predicted sample takes the instrument factors of the result's target, as a
            // measured one carries its own.
            if (usePredicted && !resultRow.IsTarget_Sample_OIDNull())
            {
                var target = Samples.GetSample(resultRow.Target_Sample_OID);
                sampleBo.SetRenderCorrection(target.InstrumentCorrection, target.InstrumentOffset);
            }

            var corrected = new SampleBO();
            sampleBo.CopySampleToCorrected(corrected, renderCorrectionType);
            corrected.CalculateLabAndColorPreview(true);

            var correctedRow = corrected.Sample[0];
            DataRow.L = correctedRow.L;
            DataRow.a = correctedRow.a;
            DataRow.b = correctedRow.b;
        }

        /// <summary>
        /// Stores the differences of the hit (sample) to the reference colour (standard); a hit
        /// without Lab values gets none.
        /// </summary>
        public void SetDeltaValues(double referenceL, double referenceA, double referenceB)
        {
            if (DataRow.IsLNull() || DataRow.IsaNull() || DataRow.IsbNull())
            {
                ClearDeltaValues();
                return;
            }

            var reference = ColorCoordinateCalculator.LabChFromLab(referenceL, referenceA, referenceB);
            var hit = ColorCoordinateCalculator.LabChFromLab(DataRow.L, DataRow.a, DataRow.b);
            var difference = ColorDifferenceCalculator.DeltaLabCH(reference, hit);
            DataRow.DeltaE = difference.DeltaE;
            DataRow.DeltaL = difference.DeltaL;
            DataRow.Deltaa = difference.DeltaA;
            DataRow.Deltab = difference.DeltaB;
            DataRow.DeltaC = difference.DeltaC;
            DataRow.DeltaH = difference.DeltaH;
        }

        public void ClearDeltaValues()
        {
            DataRow.SetDeltaENull();
            DataRow.SetDeltaLNull();
            DataRow.SetDeltaaNull();
            DataRow.SetDeltabNull();
            DataRow.SetDeltaCNull();
            DataRow.SetDeltaHNull();
        }

        #endregion

        #region Automatic correction

        /// <summary>
        /// Corrects the hit's recipe towards the reference colour (its sample, or its Lab values
        /// when it has none), starting from the last sequence of the hit that has a physical
        /// sample. The shared reference colour and this hit's row are only touched under
        /// lockObject; the calculation runs outside it. AutoCorrectionState tells the outcome.
        /// </summary>
        public void AutoCorrect(BackgroundWorker backgroundWorker, object lockObject)
        {
            var corrector = new AutoCorrector();
            lock (lockObject)
            {
                corrector.ResultOID = DataRow.Result_OID;
                corrector.ResultSequence = DataRow.ResultSequence;
                corrector.L = ReferenceColor.DataRow.L;
                corrector.A = ReferenceColor.DataRow.a;
                corrector.B = ReferenceColor.DataRow.b;
                var referenceSample = ReferenceColor.SampleBo;
                if (referenceSample != null && referenceSample.Sample.Count > 0)
                {
                    corrector.TargetSample = new SampleBO(referenceSample);
                }
            }

            if (backgroundWorker != null && backgroundWorker.CancellationPending)
            {
                return;
            }

            bool corrected;
            try
            {
                corrected = corrector.CalculateCorrectedRecipe();
            }
            catch
            {
                lock (lockObject)
                {
                    DataRow.AutoCorrectionState = (int) AUTO_CORRECTION_STATE.ERROR;
                }

                throw;
            }

            lock (lockObject)
            {
                autoCorrector = corrected ? corrector : null;
                DataRow.AutoCorrectionState = (int) (corrected ? AUTO_CORRECTION_STATE.SUCCESSFULL : AUTO_CORRECTION_STATE.ERROR);
            }
        }

        #endregion

        #region Saving as new result

        /// <summary>
        /// The overloads without folder, name and type keep those of the hit's result and save
        /// under a new OID.
        /// </summary>
        public ResultDS SaveCorrectedAsNewResult()
        {
            var source = GetResultRow(null);
            return SaveCorrectedAsNewResult(FolderOf(source), source.IsNameNull() ? "" : source.Name, (RESULT_TYPE) source.ResultType, SequentialGuidCreator.NewGuid());
        }

        /// <summary>
        /// Saves the recipe of the last automatic correction (it is run first when there is none)
        /// as a new result: the corrected recipe is its prediction and the colour it was corrected
        /// to its target. Returns null when no correction is possible.
        /// </summary>
        public ResultDS SaveCorrectedAsNewResult(Guid folderOid, string name, RESULT_TYPE resultType, Guid newResultOid)
        {
            if (autoCorrector == null)
            {
                AutoCorrect(null, new object());
            }

            if (autoCorrector == null)
            {
                return null;
            }

            var source = autoCorrector.Result.Result[0];
            var resultBo = new ResultBO();
            var row = NewResultRow(resultBo, source, folderOid, name, resultType, newResultOid);
            row.Target_Sample_OID = SaveAsTarget(new SampleBO(autoCorrector.TargetSample), source);
            row.Predicted_Sample_OID = Samples.SaveNewSample(new SampleBO(autoCorrector.CorrectedRecipe));
            Results.SaveResults(resultBo);
            return resultBo;
        }

        public ResultDS SaveOriginalAsNewResultWithPhysicalAsStandard()
        {
            var source = GetResultRow(null);
            return SaveOriginalAsNewResultWithPhysicalAsStandard(FolderOf(source), source.IsNameNull() ? "" : source.Name, (RESULT_TYPE) source.ResultType, SequentialGuidCreator.NewGuid());
        }

        /// <summary>
        /// Saves a copy of the recipe whose target is the physical sample measured for it, so the
        /// next correction aims at what was really made. Returns null for a hit without a physical
        /// sample.
        /// </summary>
        public ResultDS SaveOriginalAsNewResultWithPhysicalAsStandard(Guid folderOid, string name, RESULT_TYPE resultType, Guid newResultOid)
        {
            var source = GetResultRow(null);
            if (source == null || source.IsPhysical_Sample_OIDNull())
            {
                return null;
            }

            var resultBo = new ResultBO();
            var row = NewResultRow(resultBo, source, folderOid, name, resultType, newResultOid);
            row.Target_Sample_OID = SaveAsTarget(Samples.GetSample(source.Physical_Sample_OID), source);
            CopyPredicted(source, row);
            Results.SaveResults(resultBo);
            return resultBo;
        }

        public ResultDS SaveOriginalAsNewResult(bool withSearchedColor)
        {
            var source = GetResultRow(null);
            return SaveOriginalAsNewResult(withSearchedColor, FolderOf(source), source.IsNameNull() ? "" : source.Name, (RESULT_TYPE) source.ResultType, SequentialGuidCreator.NewGuid());
        }

        /// <summary>
        /// Saves a copy of the recipe without its physical sample. withSearchedColor: the
        /// searched reference colour replaces the target; otherwise the target is copied.
        /// </summary>
        public ResultDS SaveOriginalAsNewResult(bool withSearchedColor, Guid folderOid, string name, RESULT_TYPE resultType, Guid newResultOid)
        {
            var source = GetResultRow(null);
            var resultBo = new ResultBO();
            var row = NewResultRow(resultBo, source, folderOid, name, resultType, newResultOid);
            if (withSearchedColor)
            {
                row.Target_Sample_OID = SaveAsTarget(GetSearchedColorSample(), source);
            }
            else if (!source.IsTarget_Sample_OIDNull())
            {
                row.Target_Sample_OID = Samples.CopySample(source.Target_Sample_OID);
            }

            CopyPredicted(source, row);
            Results.SaveResults(resultBo);
            return resultBo;
        }

        /// <summary>
        /// The recipe to dispense: the automatically corrected one, saved as a new result, when
        /// there is one, otherwise the hit's own result sequence. Its colour preview shows the
        /// predicted sample first when preferPredicted is set.
        /// </summary>
        public ResultDS SaveForDispensing(bool preferPredicted)
        {
            var resultDs = autoCorrector != null
                ? SaveCorrectedAsNewResult()
                : Results.GetResult(DataRow.Result_OID, DataRow.ResultSequence);
            var resultBo = new ResultBO(resultDs);
            resultBo.InitColorPreview(preferPredicted);
            return resultBo;
        }

        private static Guid FolderOf(ResultDS.ResultRow source)
        {
            return source.IsFolder_OIDNull() ? Guid.Empty : source.Folder_OID;
        }

        /// <summary>
        /// A new result at sequence 1 under the given OID, folder, name and type, with the
        /// parameters and standard of the source and no physical sample.
        /// </summary>
        private static ResultDS.ResultRow NewResultRow(ResultBO resultBo, ResultDS.ResultRow source, Guid folderOid, string name, RESULT_TYPE resultType, Guid newResultOid)
        {
            InplaceBlobber.Instance.PreloadAllBlobs(source);
            var row = resultBo.CloneResultSequence(source);
            row.Result_OID = newResultOid;
            row.Name = name;
            row.ResultType = (int) resultType;
            if (folderOid != Guid.Empty)
            {
                row.Folder_OID = folderOid;
            }

            row.SetPhysical_Sample_OIDNull();
            return row;
        }

        private static void CopyPredicted(ResultDS.ResultRow source, ResultDS.ResultRow row)
        {
            if (!source.IsPredicted_Sample_OIDNull())
            {
                row.Predicted_Sample_OID = Samples.CopySample(source.Predicted_Sample_OID);
            }
        }

        /// <summary>
        /// Saves the sample as a new target of the kind the source result's target is.
        /// </summary>
        private static Guid SaveAsTarget(SampleBO sample, ResultDS.ResultRow source)
        {
            var sampleType = (int) SAMPLE_TYPE.Target;
            if (!source.IsTarget_Sample_OIDNull())
            {
                var sourceTarget = Samples.GetSample(source.Target_Sample_OID);
                if (sourceTarget.Sample.Count > 0 && !sourceTarget.Sample[0].IsSampleTypeNull())
                {
                    sampleType = sourceTarget.Sample[0].SampleType;
                }
            }

            sample.Sample[0].SampleType = sampleType;
            return Samples.SaveNewSample(sample);
        }

        /// <summary>
        /// The sample of the reference colour, or one made from its Lab values when it has none.
        /// </summary>
        private SampleBO GetSearchedColorSample()
        {
            var referenceSample = ReferenceColor.SampleBo;
            if (referenceSample != null && referenceSample.Sample.Count > 0)
            {
                return new SampleBO(referenceSample);
            }

            IArtificialSpectrumBo calculator = ServiceLocator.ObjectFactory.Create<ArtificialSpectrumBo>();
            return new SampleBO(calculator.CalcSampleFromLab(ReferenceColor.DataRow.L, ReferenceColor.DataRow.a, ReferenceColor.DataRow.b, GeometryType.Wildcard));
        }

        #endregion
    }
}

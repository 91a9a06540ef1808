using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Data.ColorantSet;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.Reporting;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;

namespace Selratia.BusinessObject
{
    /// <summary>
    /// A recipe: one result with its sequences, the first match and each correction after it,
    /// every sequence with its standard, target, physical and predicted sample. It is also the
    /// data a recipe report is built from.
    /// </summary>
    public class RecipeImpl : BOImpl, IRecipeData
    {
        private readonly ResultBO resultBo;
        private readonly Guid resultOid;
        private readonly List<RecipeSequenceImpl> recipeSequences = new List<RecipeSequenceImpl>();
        private ColorantSetBO colorantSetBo;
        private ICustomPropertyContainer customProperties;
        private List<ILabelValueData> customPropertyData;
        private int? activeSequence;

        /// <summary>
        /// Builds one sequence for each row of the first result in the set, in sequence order. The
        /// samples are taken from the given set; a sample that is not in it stays empty.
        /// </summary>
        private RecipeImpl(ResultBO resultBo, SampleDS samples)
        {
            this.resultBo = resultBo;
            resultOid = resultBo.Result.First(r => r.RowState != DataRowState.Deleted).Result_OID;

            // Sequences that share a sample share one SampleImpl, so an edit through one of them is
            // seen by all and the sample is saved once.
            var sampleImpls = new Dictionary<Guid, SampleImpl>();
            IEnumerable<ResultDS.ResultRow> rows = resultBo.Result
                .Where(r => r.RowState != DataRowState.Deleted && r.Result_OID == resultOid)
                .OrderBy(r => r.Sequence)
                .ToList();
            foreach (ResultDS.ResultRow row in rows)
            {
                recipeSequences.Add(CreateRecipeSequence(row, samples, sampleImpls));
            }

            CustomPropertyProductionData = new List<ILabelValueData>();
        }

        #region Create and load

        /// <summary>
        /// Null when no result with this OID is stored.
        /// </summary>
        public static RecipeImpl Load(Guid resultOid)
        {
            return LoadFromDs(Results.GetResult(resultOid));
        }

        /// <summary>
        /// Builds the recipe from result rows already read, loading only their samples. Null when
        /// the set holds no result.
        /// </summary>
        public static RecipeImpl LoadFromDs(ResultDS resultDs)
        {
            if (resultDs == null || resultDs.Result.Count == 0)
            {
                return null;
            }

            var resultBo = new ResultBO(resultDs);
            SampleBO samples = Samples.GetSamplesByResult(resultBo, 0, new HashSet<string>());
            return new RecipeImpl(resultBo, samples);
        }

        /// <summary>
        /// The stored recipe of the result, as the reports use it.
        /// </summary>
        public static RecipeImpl CreateNew(Guid resultOid)
        {
            return Load(resultOid);
        }

        /// <summary>
        /// A recipe over a result and samples held in memory, for example a recipe that is being
        /// calculated or dispensed and is not stored yet. Nothing is read from the database but
        /// blobs the rows do not carry.
        /// </summary>
        public static RecipeImpl CreateNew(ResultBO result, SampleBO recipeSamples)
        {
            return new RecipeImpl(result, recipeSamples);
        }

        /// <summary>
        /// A new recipe from the colormatch template with the given template ID (result code). It
        /// has one sequence with the template's parameters and colorant set, stored in the folder
        /// under the name, result code and recipe type given; standard, target and predicted
        /// sample are added afterwards.
        /// </summary>
        public static RecipeImpl CreateNew(string templateId, Guid folderOid, string name, string id, RECIPE_TYPE recipeType)
        {
            ResultDS templateDs;
            using (var template = new Template())
            {
                templateDs = template.GetTemplateByTemplateID(templateId);
            }

            if (templateDs.Result.Count == 0)
            {
                throw new ApplicationException("Colormatch template not found: " + templateId);
            }

            ResultBO resultBo = CreateResultFromTemplate(templateDs.Result[0]);
            ResultDS.ResultRow row = resultBo.Result[0];
            row.Folder_OID = folderOid;
            row.RecipeType = (int)recipeType;

            var recipe = new RecipeImpl(resultBo, null);
            RecipeSequenceImpl sequence = recipe.LastRecipeSequence;
            sequence.Name = name;
            sequence.ResultCode = id;
            return recipe;
        }

        /// <summary>
        /// An unsaved recipe from the default colormatch template, for the default standard. Its
        /// target, with a substrate of its own, and its prediction are copies of the standard, so
        /// a preview can show and delete them. It also gives the custom property types of results.
        /// </summary>
        public static RecipeImpl CreateNewDummy()
        {
            ResultDS templateDs = Results.GetResult(DEFAULT_ITEMS.DEFAULT_COLORMATCH_TEMPLATE_OID);
            if (templateDs.Result.Count == 0)
            {
                throw new ApplicationException(Literals.Instance.GetLiteral("NO_DEFAULT_TEMPLATE_FOUND"));
            }

            var recipe = new RecipeImpl(CreateResultFromTemplate(templateDs.Result[0]), null);

            var standard = (SampleImpl)ColibriBusinessObjectFactory.GetDefaultStandard().Clone(false, false, false, false, false);
            standard.RemoveFromAllFolders();

            var target = (SampleImpl)standard.Clone(false, false, false, false, false);
            target.SampleType = SAMPLE_TYPE.Target;
            target.RemoveFromAllFolders();

            var predicted = (SampleImpl)standard.Clone(false, false, false, false, false);
            predicted.SampleType = SAMPLE_TYPE.Predicted;
            predicted.RemoveFromAllFolders();

            RecipeSequenceImpl sequence = recipe.LastRecipeSequence;
            sequence.StandardSample = standard;
            sequence.TargetSample = target;
            sequence.PredictedSample = predicted;
            // The substrate is set on the sequence's target, which the target setter replaces by a
            // new instance; being a copy, deleting the preview samples leaves the real one alone.
            if (standard.Substrate != null)
            {
                sequence.TargetBacking = (SampleImpl)standard.Substrate.Clone(false, false, false, false, false);
            }

            return recipe;
        }

        /// <summary>
        /// A new result of one sequence with the template's parameters. It is a colormatch result
        /// and links no sample yet.
        /// </summary>
        private static ResultBO CreateResultFromTemplate(ResultDS.ResultRow templateRow)
        {
            InplaceBlobber.Instance.LoadAllBlobs(templateRow);

            var resultBo = new ResultBO();
            ResultDS.ResultRow row = resultBo.CloneResultSequence(templateRow);
            row.ResultType = (int)RESULT_TYPE.COLORMATCH;
            row.SetStandard_Sample_OIDNull();
            row.SetTarget_Sample_OIDNull();
            row.SetPredicted_Sample_OIDNull();
            row.SetPhysical_Sample_OIDNull();
            return resultBo;
        }

        /// <summary>
        /// The sequence over the row, with the parameters stored in the row (defaults for those it
        /// has none of) and the samples it links to.
        /// </summary>
        private static RecipeSequenceImpl CreateRecipeSequence(ResultDS.ResultRow row, SampleDS samples, IDictionary<Guid, SampleImpl> sampleImpls)
        {
            LoadMissingBlobs(row);

            string combinatoricsParameters = row.IsCombinatoricsParametersNull() ? null : row.CombinatoricsParameters;
            string calculationParameters = row.IsCalculationParametersNull() ? null : row.CalculationParameters;
            string expertSystemParameters = row.IsExpertSystemParametersNull() ? null : row.ExpertSystemParameters;
            string formulationParameters = row.IsFormulationParametersNull() ? null : row.FormulationParameters;
            string templateData = row.IsTemplateDataNull() ? null : row.TemplateData;

            RecipeSequenceImpl sequence = RecipeSequenceImpl.CreateNew(row,
                string.IsNullOrEmpty(combinatoricsParameters) ? new CombinatoricsParametersBO() : new CombinatoricsParametersBO(combinatoricsParameters),
                string.IsNullOrEmpty(calculationParameters) ? new CalculationParametersBO() : new CalculationParametersBO(calculationParameters),
                string.IsNullOrEmpty(expertSystemParameters) ? new ExpertSystemParametersBO() : new ExpertSystemParametersBO(expertSystemParameters),
                string.IsNullOrEmpty(formulationParameters) ? new FormulationParametersBO() : new FormulationParametersBO(formulationParameters),
                string.IsNullOrEmpty(templateData) ? new ColormatchTemplateBO() : new ColormatchTemplateBO(templateData));

            // The standard is set before the target, because the target takes its limits from it.
            SampleImpl standard = GetSample(samples, row.IsStandard_Sample_OIDNull() ? Guid.Empty : row.Standard_Sample_OID, sampleImpls);
            if (standard != null) sequence.StandardSample = standard;
            SampleImpl target = GetSample(samples, row.IsTarget_Sample_OIDNull() ? Guid.Empty : row.Target_Sample_OID, sampleImpls);
            if (target != null) sequence.TargetSample = target;
            SampleImpl physical = GetSample(samples, row.IsPhysical_Sample_OIDNull() ? Guid.Empty : row.Physical_Sample_OID, sampleImpls);
            if (physical != null) sequence.PhysicalSample = physical;
            SampleImpl predicted = GetSample(samples, row.IsPredicted_Sample_OIDNull() ? Guid.Empty : row.Predicted_Sample_OID, sampleImpls);
            if (predicted != null) sequence.PredictedSample = predicted;

            return sequence;
        }

        /// <summary>
        /// The sample with its own single-sample set, or null when the set does not hold it.
        /// </summary>
        private static SampleImpl GetSample(SampleDS samples, Guid sampleOid, IDictionary<Guid, SampleImpl> sampleImpls)
        {
            if (sampleOid == Guid.Empty || samples == null || samples.Sample.FindBySample_OID(sampleOid) == null)
            {
                return null;
            }

            if (!sampleImpls.TryGetValue(sampleOid, out SampleImpl sampleImpl))
            {
                SampleBO single = (samples as SampleBO ?? new SampleBO(samples)).GetSingleSampleDS(sampleOid);
                sampleImpl = new SampleImpl(single, single.Sample.FindBySample_OID(sampleOid));
                sampleImpls.Add(sampleOid, sampleImpl);
            }

            return sampleImpl;
        }

        /// <summary>
        /// Loads the stored blobs of the row that it does not carry yet; data the row holds is
        /// kept, so unsaved parameters are not overwritten.
        /// </summary>
        private static void LoadMissingBlobs(ResultDS.ResultRow row)
        {
            foreach (BlobType blobType in BlobType.GetBlobTypesFor(row))
            {
                if (row.IsNull(blobType.BlobData))
                {
                    InplaceBlobber.Instance.LoadBlob(row, blobType);
                }
            }
        }

        #endregion

        #region Sequences

        public List<RecipeSequenceImpl> RecipeSequences => recipeSequences;

        public RecipeSequenceImpl FirstRecipeSequence => recipeSequences.FirstOrDefault();

        public RecipeSequenceImpl LastRecipeSequence => recipeSequences.LastOrDefault();

        /// <summary>
        /// Sequence number of the step a report shows; the last sequence unless set.
        /// </summary>
        public int ActiveSequence
        {
            get => activeSequence ?? LastRecipeSequence?.Sequence ?? 0;
            set => activeSequence = value;
        }

        public RecipeSequenceImpl ActiveRecipeSequence =>
            recipeSequences.FirstOrDefault(s => s.Sequence == ActiveSequence) ?? LastRecipeSequence;

        /// <summary>
        /// Corrections made so far, that is those of the last sequence.
        /// </summary>
        public int Corrections => LastRecipeSequence?.Corrections ?? 0;

        /// <summary>
        /// Sets the standard with this ID. The target becomes a copy of the standard, with the
        /// standard's ID and spectra, outside of any folder, taking thickness, offsets and limits
        /// from the standard as the calculation parameters ask.
        /// </summary>
        public void AddStandard(string standardId)
        {
            var standard = SampleImpl.GetStandardById(standardId) as SampleImpl;
            if (standard == null)
            {
                throw new ApplicationException(Literals.Instance.GetLiteral("NO_STANDARD_FOUND") + " " + standardId);
            }

            RecipeSequenceImpl sequence = LastRecipeSequence;

            SampleBO targetBo = standard.SampleBO.GetSingleSampleDS(standard.OID);
            targetBo.CreateNewGuids();
            targetBo.Sample[0].SampleType = (int)SAMPLE_TYPE.Target;
            ServiceLocator.ObjectFactory.Create<IColormatch>().CopyValuesToTarget(targetBo, standard.SampleBO, sequence.CalculationParametersBO);

            var target = new SampleImpl(targetBo);
            target.RemoveFromAllFolders();

            sequence.StandardSample = standard;
            sequence.TargetSample = target;
        }

        public void AddPredicted(SampleImpl predictedSample)
        {
            LastRecipeSequence.PredictedSample = predictedSample;
        }

        /// <summary>
        /// Adds the next sequence, a correction step with the physical sample. It keeps standard,
        /// target and prediction of the last sequence and gets copies of its parameters.
        /// </summary>
        public RecipeSequenceImpl AddNewSequence(SampleImpl physicalSample)
        {
            RecipeSequenceImpl last = LastRecipeSequence;
            ResultDS.ResultRow row = resultBo.AddResultSequence(last.ResultRow);

            RecipeSequenceImpl sequence = RecipeSequenceImpl.CreateNew(row,
                new CombinatoricsParametersBO(last.CombinatoricsParametersBO),
                new CalculationParametersBO(last.CalculationParametersBO),
                new ExpertSystemParametersBO(last.ExpertSystemParametersBO),
                new FormulationParametersBO(last.FormulationParametersBO),
                new ColormatchTemplateBO(last.ColormatchTemplateBO));

            if (last.StandardSample != null) sequence.StandardSample = last.StandardSample;
            if (last.TargetSample != null) sequence.TargetSample = last.TargetSample;
            sequence.PhysicalSample = physicalSample;
            if (last.PredictedSample != null) sequence.PredictedSample = last.PredictedSample;

            recipeSequences.Add(sequence);
            return sequence;
        }

        #endregion

        #region Properties

        public ResultBO ResultBO => resultBo;

        public string Name => LastRecipeSequence?.Name ?? "";

        /// <summary>
        /// The result code.
        /// </summary>
        public string ID => LastRecipeSequence?.ID ?? "";

        public DateTime ModificationDate => LastRecipeSequence?.ModificationDate ?? DateTime.MinValue;

        /// <summary>
        /// The recipe type of the last sequence; setting it sets it for every sequence.
        /// </summary>
        public int RecipeType
        {
            get => LastRecipeSequence?.RecipeType ?? 0;
            set
            {
                foreach (RecipeSequenceImpl sequence in recipeSequences)
                {
                    sequence.RecipeType = value;
                }
            }
        }

        /// <summary>
        /// The colorant set the recipe was calculated with, read once.
        /// </summary>
        public ColorantSetBO ColorantSetBO =>
            colorantSetBo ??= ColorantSets.GetColorantSetBo(LastRecipeSequence?.ColorantSet ?? Guid.Empty);

        /// <summary>
        /// The custom properties of the result, read on first use and stored with the recipe.
        /// </summary>
        public ICustomPropertyContainer CustomProperties =>
            customProperties ??= new CustomPropertyContainerImpl(CustomPropertiesType.RESULT, OID);

        /// <summary>
        /// Null when no custom property of results has this ID.
        /// </summary>
        public ICustomPropertyValue GetCustomProperty(string name)
        {
            return CustomProperties.GetCustomProperty(name);
        }

        /// <summary>
        /// The report settings of the result, with the fallbacks of ResultImpl.
        /// </summary>
        public ReportSettingsImpl ReportSettingsImpl => new ResultImpl(resultBo, resultOid).ReportSettingsImpl;

        public RecipeReportSettingsImpl RecipeReportSettingsImpl => new ResultImpl(resultBo, resultOid).RecipeReportSettingsImpl;

        #endregion

        #region IRecipeData Members

        /// <summary>
        /// Label and display value of every custom property, private ones included, unless set
        /// from outside.
        /// </summary>
        public List<ILabelValueData> CustomPropertyData
        {
            get => customPropertyData ??= ((CustomPropertyContainerImpl)CustomProperties).GetLabelsAndDisplayValues(null, true).LabelValue;
            set => customPropertyData = value;
        }

        public List<ILabelValueData> CustomPropertyProductionData { get; set; }

        public List<IRecipeSequenceData> RecipeSequenceData => recipeSequences.Cast<IRecipeSequenceData>().ToList();

        public IRecipeSequenceData LastRecipeSequenceData => LastRecipeSequence;

        public IRecipeSequenceData ActiveRecipeSequenceData => ActiveRecipeSequence;

        public List<ICanData> CanData { get; set; }

        public List<IColorantSetData> ColorantSetData => new List<IColorantSetData> { ColorantSetBO };

        public List<IMachineData> MachineData { get; set; }

        public List<ISiteData> SiteData { get; set; }

        public string DisclaimerHtml { get; set; }

        #endregion

        #region IBO Members

        public override Guid OID => resultOid;

        public override DataRowState RowState => LastRecipeSequence.ResultRow.RowState;

        public override bool IsNew => RowState == DataRowState.Added;

        /// <summary>
        /// Stores the samples first, because the result rows refer to them, then the result rows
        /// with their parameters and the custom properties. The standards are not stored here.
        /// </summary>
        public override bool Save()
        {
            var savedSamples = new HashSet<Guid>();
            foreach (RecipeSequenceImpl sequence in recipeSequences)
            {
                foreach (SampleImpl sample in new[] { sequence.TargetSample, sequence.PhysicalSample, sequence.PredictedSample })
                {
                    if (sample != null && savedSamples.Add(sample.OID))
                    {
                        sample.Save(false);
                    }
                }

                sequence.UpdateBlobs();
            }

            Results.SaveResults(resultBo);
            customProperties?.Save();
            return true;
        }

        #endregion

        /// <summary>
        /// The offsets of the target sample that are not zero, for the recipe info of a report.
        /// </summary>
        public static KeyValuePairs GetOffsetsInfo(SampleDS target)
        {
            var offsetsInfo = new KeyValuePairs();
            if (target == null || target.Sample.Count == 0)
            {
                return offsetsInfo;
            }

            SampleDS.SampleRow row = target.Sample[0];
            string offset = Literals.Instance.GetLiteral("OFFSET");
            PutOffset(offsetsInfo, "OFFSET_L", offset + " L", row.IsOffset_LNull() ? 0 : row.Offset_L);
            PutOffset(offsetsInfo, "OFFSET_A", offset + " a", row.IsOffset_aNull() ? 0 : row.Offset_a);
            PutOffset(offsetsInfo, "OFFSET_B", offset + " b", row.IsOffset_bNull() ? 0 : row.Offset_b);
            PutOffset(offsetsInfo, "OFFSET_C", offset + " C", row.IsOffset_CNull() ? 0 : row.Offset_C);
            PutOffset(offsetsInfo, "OFFSET_H", offset + " h", row.IsOffset_hNull() ? 0 : row.Offset_h);
            PutOffset(offsetsInfo, "OFFSET_GLOSS", offset + " Gloss", row.IsOffset_GlossNull() ? 0 : row.Offset_Gloss);
            return offsetsInfo;
        }

        /// <summary>
        /// Values within 1e-7 of zero count as no offset.
        /// </summary>
        private static void PutOffset(KeyValuePairs offsetsInfo, string key, string label, double value)
        {
            if (Math.Abs(value) > 0.0000001)
            {
                offsetsInfo.Put(key, label, value.ToString("f2"));
            }
        }
    }
}

/*
 * Computes a corrected colour recipe from a physical sample, a target colour, a colorant set and a
 * set of calculation parameters, and hands the work to an IColormatch service. Callers either set
 * the inputs through the properties or set ResultOID and ResultSequence so that every missing
 * input is loaded lazily from a stored result row and its blobs. CalculateCorrectedRecipe runs the
 * Check methods in a fixed order because later steps read values filled in by earlier ones: the
 * calculation parameters drive render correction of both samples, and the target sample supplies
 * the backing reference. The output is left in CorrectedRecipe and RecipeSummaries.
 */
using System;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessLayer.I_BL_DALTELIX_API;
using Selratia.Colorimetry;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Framework.Collections;
using Selratia.DataLayer.SharedBlob;

namespace Selratia.BusinessLayer
{
    /// <summary>
    /// Holds the inputs and outputs of one correction run; call Clear before reusing an instance
    /// for another result.
    /// </summary>
    public class AutoCorrector
    {
        private SampleBO correctedRecipe;
        private RecipeSummaryDS recipeSummaries;
        /// <summary>
        /// Target coordinates, used only when no target sample with rows has been supplied, to
        /// synthesise one.
        /// </summary>
        private double l;
        private double a;
        private double b;
        private SampleBO targetSample;
        private SampleBO physicalSample;
        private SampleBO physicalSampleBacking;
        private ColorantSetDS colorantSet;
        private SampleBO backing;
        private CalculationParametersBO calculationParams;
        private ExpertSystemParametersBO expertSystemParams;
        private FormulationParametersBO formulationParams;
        private CombinatoricsParametersBO combinatoricsParams;
        private Guid resultOid;
        /// <summary>
        /// Starting sequence for the result lookup; the Result getter may lower it while searching
        /// for a usable row.
        /// </summary>
        private int resultSequence;
        private bool autoFixIngredients;
        private ResultDS result;
        /// <summary>
        /// FROM_TEMPLATE keeps the stored contrast-optimisation setting; Clear does not reset this
        /// field.
        /// </summary>
        private OPTIMIZATION_TYPE optimizationType = OPTIMIZATION_TYPE.FROM_TEMPLATE;
        /// <summary>
        /// Stored and cleared only; the calculation in this class never reads it.
        /// </summary>
        private KeyValuePairs seWarnings;

        /// <summary>
        /// Resets every input and output so the next run reloads from the stored result, except
        /// OptimizationType, which keeps its value.
        /// </summary>
        public void Clear()
        {
            this.correctedRecipe = null;
            this.recipeSummaries = null;
            this.l = 0;
            this.a = 0;
            this.b = 0;
            this.targetSample = null;
            this.physicalSample = null;
            this.physicalSampleBacking = null;
            this.colorantSet = null;
            this.backing = null;
            this.calculationParams = null;
            this.expertSystemParams = null;
            this.formulationParams = null;
            this.combinatoricsParams = null;
            this.resultOid = Guid.Empty;
            this.resultSequence = 0;
            this.autoFixIngredients = false;
            this.result = null;
            this.seWarnings = null;
        }

        /// <summary>
        /// Returns false without running the calculation when the physical sample cannot be
        /// corrected or the colorant set has no ingredients; in that case CorrectedRecipe and
        /// RecipeSummaries keep whatever they held before.
        /// </summary>
        public bool CalculateCorrectedRecipe()
        {
            // Calculation parameters must load first, because CheckPhysicalSample and
            // CheckTargetSample read the render correction type from them.
            this.CheckCalculationParameters();
            this.CheckPhysicalSample();
            this.CheckTargetSample();
            this.CheckColorantSet();
            // Backing comes after the target sample because it is looked up through the target's
            // Backing_Sample_OID.
            this.CheckBacking();
            this.CheckPhysicalSampleBacking();
            this.CheckExpertSystemParameters();
            // Combinatorics parameters come late because their setup reads the colorant set, the
            // physical sample and the volumetric flag.
            this.CheckFormulationParameters();
            this.CheckCombinatoricsParameters();
            this.CheckTemplateData();

            bool recipePhysicallyPossible = this.physicalSample.IsCorrectionPossible(this.combinatoricsParams) && this.colorantSet.Ingredient.Count > 0;
            if(recipePhysicallyPossible)
            {
                this.correctedRecipe = new SampleBO();
                this.recipeSummaries = new RecipeSummaryDS();
                var colormatch = ServiceLocator.ObjectFactory.Create<IColormatch>();

                // An explicit optimisation type overrides the template: DELTAE_ONLY sets
                // DisableContrastOptimization to true, and any other value except FROM_TEMPLATE
                // sets it to false.
                if(this.optimizationType!=OPTIMIZATION_TYPE.FROM_TEMPLATE)
                    this.calculationParams.CalculationParameters[0].DisableContrastOptimization = this.optimizationType == OPTIMIZATION_TYPE.DELTAE_ONLY;

                colormatch.CalculateCorrectionRecipeII(this.correctedRecipe, recipeSummaries, this.physicalSample, this.physicalSampleBacking, this.targetSample, this.colorantSet, this.backing, 
                    this.calculationParams, this.expertSystemParams, this.formulationParams, this.combinatoricsParams, false);
            }
            return recipePhysicallyPossible;
        }

        /// <summary>
        /// Loads the template-data blob into the first result row on every run when a result
        /// exists; nothing in this class keeps a separate copy.
        /// </summary>
        private void CheckTemplateData()
        {
            if (this.Result != null)
            {
                InplaceBlobber.Instance.LoadBlob(this.Result.Result[0], BlobType.ResultTemplateData);
            }
        }

        /// <summary>
        /// Each Check method only loads a value that the caller left null, so values set through
        /// properties take precedence over the stored result.
        /// </summary>
        private void CheckCombinatoricsParameters()
        {
            if (this.combinatoricsParams == null && this.Result != null)
            {
                InplaceBlobber.Instance.LoadBlob(this.Result.Result[0], BlobType.ResultCombinatoricsParameters);
                this.combinatoricsParams = new CombinatoricsParametersBO(this.Result.Result[0].CombinatoricsParameters);
                // Conflicts are resolved against the colorant set, and concentrations are then
                // seeded from the physical sample's first row, using volumetric or non-volumetric
                // units as the calculation parameters specify.
                combinatoricsParams.SolveColorantSetConflicts(this.colorantSet);
                combinatoricsParams.InitWithConcentration(this.physicalSample.Sample[0], this.calculationParams.CalculationParameters[0].Volumetric);
                combinatoricsParams.InitInCalculationFlagsFromRecipe(physicalSample);
            }
        }

        private void CheckFormulationParameters()
        {
            if (this.formulationParams == null && this.Result != null)
            {
                InplaceBlobber.Instance.LoadBlob(this.Result.Result[0], BlobType.ResultFormulationParameters);
                this.formulationParams = new FormulationParametersBO(this.Result.Result[0].FormulationParameters);
                // Batch calculation mode is forced to 0 only for parameters loaded from the
                // result; caller-supplied parameters are left as given.
                this.formulationParams.FormulationParameter[0].BatchCalculationMode = 0; 
            }
        }

        private void CheckExpertSystemParameters()
        {
            if (this.expertSystemParams == null && this.Result != null)
            {
                InplaceBlobber.Instance.LoadBlob(this.Result.Result[0], BlobType.ResultExpertSystemParameters);
                this.expertSystemParams = new ExpertSystemParametersBO(this.Result.Result[0].ExpertSystemParameters);
            }
        }

        private void CheckCalculationParameters()
        {
            if (this.calculationParams == null && this.Result != null)
            {
                InplaceBlobber.Instance.LoadBlob(this.Result.Result[0], BlobType.ResultCalculationParameters);
                this.calculationParams = new CalculationParametersBO(this.Result.Result[0].CalculationParameters);
            }
        }

        /// <summary>
        /// The backing is read from the target sample's backing reference, so CalculateCorrectedRecipe
        /// loads the target before this runs.
        /// </summary>
        private void CheckBacking()
        {

            if (this.backing == null && this.Result != null)
            {
                using (SampleDO sample = new SampleDO())
                {
                    this.backing = new SampleBO();
                    sample.GetSample(this.backing, this.targetSample.Sample[0].Backing_Sample_OID);
                }
            }
        }

        /// <summary>
        /// Calls CheckPhysicalSample itself, so it still has a sample to read the backing reference
        /// from if it runs on its own.
        /// </summary>
        private void CheckPhysicalSampleBacking()
        {
            if (this.physicalSampleBacking == null && this.Result != null)
            {
                this.CheckPhysicalSample();
                using (SampleDO sample = new SampleDO())
                {
                    this.physicalSampleBacking = new SampleBO();
                    sample.GetSample(this.physicalSampleBacking, this.physicalSample.Sample[0].Backing_Sample_OID);
                }
            }
        }

        private void CheckColorantSet()
        {
            if (this.colorantSet == null && this.Result != null)
            {
                using (ColorantSetDO colorantSetDO = new ColorantSetDO())
                {
                    this.colorantSet = new ColorantSetDS();
                    colorantSetDO.GetColorantSet(this.colorantSet, this.Result.Result[0].ColorantSet);
                }
            }
        }

        /// <summary>
        /// Builds the sample to correct: the stored physical sample when the result has one,
        /// otherwise the predicted (matching) sample.
        /// </summary>
        private void CheckPhysicalSample()
        {
            if (this.physicalSample == null && this.Result != null)
            {
                Guid sampleOid;

                SampleBO matchingSample=new SampleBO();
                if (!this.Result.Result[0].IsPredicted_Sample_OIDNull())
                {
                    sampleOid = this.Result.Result[0].Predicted_Sample_OID;
                    using (SampleDO sample = new SampleDO())
                    {
                        sample.GetSample(matchingSample, sampleOid);
                    }
                }
          
                if (!this.Result.Result[0].IsPhysical_Sample_OIDNull())
                {
                    sampleOid = this.Result.Result[0].Physical_Sample_OID;

                    this.physicalSample = new SampleBO();
                    using (SampleDO sample = new SampleDO())
                    {
                        sample.GetSample(this.physicalSample, sampleOid);
                    }
                    // Render correction is applied to a new SampleBO that then replaces the loaded
                    // sample.
                    RENDER_CORRECTION_TYPE renderCorrectionType= this.calculationParams.GetRenderCorrectionType();
                    if(renderCorrectionType!=RENDER_CORRECTION_TYPE.NONE)
                    {
                        var bo = new SampleBO();
                        this.physicalSample.CopySampleToCorrected(bo, renderCorrectionType);
                        this.physicalSample = bo;
                    }
                    // With a predicted sample present, its fixed ingredients are carried over;
                    // without one, every solid recipe row is marked not fixed.
                    if (matchingSample.Sample.Count > 0)
                    {
                         this.physicalSample.SetFixedIngredients(matchingSample);
                    }
                    else
                    {
                        this.physicalSample.SetAllFixedFlagInSolidRecipeRows(false);
                    }
                }
                else
                {
                    //use match as physical
                    this.physicalSample = new SampleBO(matchingSample);
                }

                // Runs after either branch, so effect pigments are fixed whether the sample came
                // from the physical or the predicted OID.
                if (this.autoFixIngredients)
                {
                    this.physicalSample.FixAllEffectPigments();
                }
            }
        }

        /// <summary>
        /// Unlike the other Check methods, this one runs even when a target was supplied, and it
        /// reads the stored target from the result without first checking that Result is non-null.
        /// </summary>
        private void CheckTargetSample()
        {
            // A null target or one with no rows is replaced by a spectrum synthesised from L, a
            // and b for any measuring geometry.
            if (this.targetSample == null || this.targetSample.Sample.Count == 0)
            {
                IArtificialSpectrumBo calculator = ServiceLocator.ObjectFactory.Create<Colorimetry.ArtificialSpectrumBo>();
                SampleDS targetSampleDS = calculator.CalcSampleFromLab(l, a, b, Spectrometer.Abstractions.Constants.GeometryType.Wildcard);
                this.targetSample = new SampleBO(targetSampleDS);
            }

            SampleBO target = new SampleBO();
            using (SampleDO sample = new SampleDO())
            {
                sample.GetSample(target, this.Result.Result[0].Target_Sample_OID);
            }

            SampleDS.SampleRow targetSampleRow = this.targetSample.Sample[0];
            SampleDS.SampleRow targetSampleFromRecipeRow = target.Sample[0];

            //get spectrum and xyz and da information if it has been added
            foreach (System.Data.DataColumn column in this.targetSample.Sample.Columns)
            {
                var name = column.ColumnName;
                // The target's own identity, name and colour coordinates (L, a, b, C, h) are kept,
                // while every other column, such as spectral or XYZ data, is overwritten from the
                // stored target. For example, a target built from L=50, a=10, b=-5 keeps those
                // values but takes the stored target's remaining columns.
                if (name != "Sample_OID" && name != "L" && name != "a" && name != "b" && name != "C" && name != "h" && name != "Name")
                {
                    var value= targetSampleFromRecipeRow[name];
                    targetSampleRow[name] = value;
                }
            }


            //get render correction settings
            double instrumentCorrection = target.InstrumentCorrection;
            double instrumentOffset = target.InstrumentOffset;
            // The instrument correction and offset always come from the stored target, even when
            // the caller supplied the target sample.
            this.targetSample.SetRenderCorrection(instrumentCorrection, instrumentOffset);
            RENDER_CORRECTION_TYPE renderCorrectionType = this.calculationParams.GetRenderCorrectionType();
            // Only the INSTRUMENT_OFFSET and ALL types correct the target; a target already
            // flagged RenderCorrected is not corrected a second time.
            if (renderCorrectionType == RENDER_CORRECTION_TYPE.INSTRUMENT_OFFSET || renderCorrectionType == RENDER_CORRECTION_TYPE.ALL)
            {
                if (!this.targetSample.RenderCorrected)
                {
                    var bo = new SampleBO();
                    this.targetSample.CopySampleToCorrected(bo, renderCorrectionType);
                    // Lab values and preview are recomputed because the corrected copy's values
                    // change.
                    bo.CalculateLabAndColorPreview(true);
                    this.targetSample = bo;
                }

                //already render corrected, so no further correction in the calculation
                this.calculationParams.CalculationParameters[0].RenderCorrectionType = (short)RENDER_CORRECTION_TYPE.NONE;
                this.result.Result[0].CalculationParameters= this.calculationParams.GetCompressedData();
            }
        }
        
        /// <summary>
        /// Null until a successful CalculateCorrectedRecipe; a later call that returns false leaves
        /// the previous value in place.
        /// </summary>
        public SampleBO CorrectedRecipe
        {
            get { return this.correctedRecipe; }
        }

        public RecipeSummaryDS RecipeSummaries
        {
            get { return this.recipeSummaries; }
        }

        public double L
        {
            get { return this.l; }
            set { this.l = value; }
        }

        public double A
        {
            get { return this.a; }
            set { this.a = value; }
        }

        public double B
        {
            get { return this.b; }
            set { this.b = value; }
        }

        public SampleBO TargetSample
        {
            get { return this.targetSample; }
            set { this.targetSample = value; }
        }

        public SampleBO PhysicalSample
        {
            get { return this.physicalSample; }
            set { this.physicalSample = value; }
        }

        public ColorantSetDS ColorantSet
        {
            get { return this.colorantSet; }
            set { this.colorantSet = value; }
        }

        public SampleBO Backing
        {
            get { return this.backing; }
            set { this.backing = value; }
        }

        public CalculationParametersBO CalculationParams
        {
            get { return this.calculationParams; }
            set { this.calculationParams = value; }
        }

        public ExpertSystemParametersBO ExpertSystemParams
        {
            get { return this.expertSystemParams; }
            set { this.expertSystemParams = value; }
        }

        public FormulationParametersBO FormulationParams
        {
            get { return this.formulationParams; }
            set { this.formulationParams = value; }
        }

        public CombinatoricsParametersBO CombinatoricsParams
        {
            get { return this.combinatoricsParams; }
            set { this.combinatoricsParams = value; }
        }

        /// <summary>
        /// Must be set, along with ResultSequence, before anything reads Result, because the first
        /// read fixes which row is loaded.
        /// </summary>
        public Guid ResultOID
        {
            get { return this.resultOid; }
            set { this.resultOid = value; }
        }

        /// <summary>
        /// After Result has loaded, this holds the sequence that was actually used, which may be
        /// lower than the one set.
        /// </summary>
        public int ResultSequence
        {
            get { return this.resultSequence; }
            set { this.resultSequence = value; }
        }

        /// <summary>
        /// Loads lazily on first read. It starts at ResultSequence and steps down while the lookup
        /// returns no row or a row without a physical sample OID, stopping at sequence 1. For
        /// example, if sequences 3 and 2 have no physical sample but 1 does, a start of 3 ends on
        /// 1; if 1 also lacks one, row 1 is kept anyway.
        /// </summary>
        public ResultDS Result
        {
            get
            {
                if (this.result == null)
                {
                    this.result = new ResultDS();
                    using (ResultDO resultDO = new ResultDO())
                    {
                        resultDO.GetResult(this.result, this.ResultOID, this.resultSequence);
                    }

                    while ((this.result.Result.Count == 0 || this.result.Result[0].IsPhysical_Sample_OIDNull()) && this.resultSequence > 1)
                    {
                        this.result.Clear();
                        this.resultSequence--;
                        using (ResultDO resultDO = new ResultDO())
                        {
                            resultDO.GetResult(this.result, this.ResultOID, this.resultSequence);
                        }
                    }

                    // Blobs are preloaded only when a row was found, so an empty result leaves
                    // every blob unloaded.
                    if (this.result.Result.Count > 0)
                    {
                        InplaceBlobber.Instance.PreloadAllBlobs(this.result.Result[0]);
                    }
                }

                return this.result;
            }
            // Assigning a result directly skips the sequence search and the blob preload.
            set { this.result = value; }
        }

        public SampleBO PhysicalSampleBacking
        {
            get { return this.physicalSampleBacking; }
            set { this.physicalSampleBacking = value; }
        }

        public KeyValuePairs SeWarnings
        {
            get { return this.seWarnings; }
            set { this.seWarnings = value; }
        }

        /// <summary>
        /// When true, CheckPhysicalSample fixes all effect pigments in the physical sample it
        /// loads; it has no effect on a physical sample supplied through the property.
        /// </summary>
        public bool AutoFixIngredients
        {
            get { return this.autoFixIngredients; }
            set { this.autoFixIngredients = value; }
        }

        public OPTIMIZATION_TYPE OptimizationType
        {
            get { return this.optimizationType; }
            set { this.optimizationType = value; }
        }
    }
}

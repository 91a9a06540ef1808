/*
 * Corrects an existing batch by adding non-negative amounts to the paste of each pigment marked
 * Variable, so that the predicted color moves toward the target. Correct copies its inputs into
 * instance fields, gets a starting prediction from the engine's Solids and Recipe calls, sizes one
 * simplex constant per variable pigment, and passes ErrorFunction to a Nelder-Mead minimizer. Each
 * evaluation calls UpdateProbenConc, which rebuilds paste, batch amount, concentrations and the
 * predicted sample in the shared fields; IsCorrectionValid and a scoring rule then choose the
 * error. Because every step reads and writes these fields, an instance can serve only one Correct
 * call at a time.
 */
using System;
using System.Collections.Generic;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Extensions;
using SimplexNumUtils = Selratia.Computation.Numerics.SimplexNumUtils;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.ScientificEngine.Abstractions;
using ColibriTargetSampleDto = Selratia.Computation.Matching.Calculation.CalcSe.ColibriTargetSampleDto;

namespace Selratia.Computation.Matching.BatchCorrection
{
    public class AbsoluteBatchCalculator : IBatchCalcAlgorithm
    {
        #region Variables Matrix z
        // PRIVATE INITIALIZED VARIABLES
        private readonly IColibriLogger log;

        private readonly ISelratiaCalc calc;

        // PRIVATE OTHER VARIABLES
        private double[] paste;

        /// <summary>
        /// Copy of the caller's fixed paste. Fixed pigments take their amount from it, and
        /// VariableConnected pigments scale the entry at their anchor index.
        /// </summary>
        private double[] privateFixedPaste;
        private ColibriTargetSampleDto privateProbe;
        /// <summary>
        /// Latest engine prediction. UpdateProbenConc replaces it on every evaluation, and
        /// ErrorFunction reads delta_w and contrast_fit from it right afterwards.
        /// </summary>
        private PredictedSampleDto privatePredictedSample;
        private List<ColibriPhysicalSampleDto> privatePhysicalSamples;
        private List<ColibriPigmentDto> privatePigments;
        private List<ColibriMeasuredSubstrateDto> privateUnterlage;

        private List<LightDto> privateLights;

        private ScientificEngineModel privateScientificEngineModel;
        private List<ExpertKeyDto> privateExpertKeys;
        private IFormulationParameters formulationParameters;

        /// <summary>
        /// Sum of the first physical sample's paste before any change. The FLEXIBLE_BATCH_AMOUNT
        /// limit in IsCorrectionValid is a percentage added on top of it.
        /// </summary>
        private double batchAmountPriorToCorrection;

        /// <summary>
        /// True when any of the three target offsets is nonzero; it selects the offset-matching
        /// error in ErrorFunction.
        /// </summary>
        private bool hasOffsets;
        #endregion

        #region Constructor
        /// <summary>
        /// Gets the logger and the calculation engine from ServiceLocator.ObjectFactory, so the
        /// factory must be set up before an instance is created.
        /// </summary>
        public AbsoluteBatchCalculator()
        {
            IObjectFactory factory = ServiceLocator.ObjectFactory;
            log                    = factory.CreateLogger<AbsoluteBatchCalculator>();
            calc                   = factory.Create<ISelratiaCalc>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the target sample with batch amount and concentrations set for the best offsets
        /// found. Requires pigments, fixedPaste, and the first physical sample's paste and conc to
        /// hold at least pigs entries. Errors from Solids or Recipe are logged and thrown.
        /// </summary>
        public ColibriTargetSampleDto Correct(
            ColibriTargetSampleDto     targetSampleDto,
            double[]                   fixedPaste,
            List<ColibriPhysicalSampleDto>       physicalSampleDtos,
            List<ColibriPigmentDto>              pigments,
            List<ColibriMeasuredSubstrateDto>    substrates,
            List<LightDto>             lights,
            ScientificEngineModel      scientificEngineModel,
            List<ExpertKeyDto>         expertKeys,
            IFormulationParameters     fp)
        {
            // With no physical sample there is no base batch to correct, so a new wrapper around a
            // newly built TargetSampleDto is returned without any engine call.
            if (physicalSampleDtos.Count == 0)
            {
                return targetSampleDto with {TargetSampleDto = new TargetSampleDto(targetSampleDto.TargetSampleDto)};
            }

            // Cloned because paste is overwritten on every evaluation, while UpdateProbenConc
            // reads the physical sample's own array as the unchanged base.
            paste     = (double[])physicalSampleDtos[0].PhysicalSampleDto.paste.Clone();
            privateFixedPaste = (double[])fixedPaste.Clone();

            // Reset on each call because the field keeps its value from a previous Correct on this
            // instance.
            batchAmountPriorToCorrection = 0.0;

            foreach (double pastE in paste)
            {
                batchAmountPriorToCorrection += pastE;
            }

            // klont die Pigmentrezeptur in z ...
            privateProbe = targetSampleDto with {TargetSampleDto = new TargetSampleDto(targetSampleDto.TargetSampleDto)};

            privatePhysicalSamples = physicalSampleDtos;
            privatePigments      = pigments;
            privateUnterlage     = substrates;
            privateLights        = lights;

            privateScientificEngineModel   = scientificEngineModel;
            privateExpertKeys  = expertKeys;
            formulationParameters         = fp;
            

            // Zaehle Anzahl der variablen Parameter fuer die Batch-Korrektur
            int counter = 0;
            // flag records which pigments are Variable, in order; the j-th true flag lines up with
            // constants[j] here and in UpdateProbenConc. Every other fix state, VariableConnected
            // included, starts from fixedPaste.
            bool[] flag = new bool[privateProbe.TargetSampleDto.pigs];
            double sum = 0;
            for (int i = 0; i < privateProbe.TargetSampleDto.pigs; i++)
            {
                if (pigments[i].PigmentDto.fix == (int)FixState.Variable)
                {
                    flag[i] = true;
                    counter++;
                    paste[i] = privatePhysicalSamples[0].PhysicalSampleDto.paste[i];
                }
                else
                {
                    flag[i] = false;
                    paste[i] = privateFixedPaste[i];
                }
                sum += paste[i];
            }
            // Batch amount is the total of the starting paste; for example, 30 variable plus 70
            // fixed gives 100.
            privateProbe.TargetSampleDto.formulation = privateProbe.TargetSampleDto.formulation with {batch_amount = sum};

            // Nothing to optimize, return unchanged
            if (counter == 0)
            {
                // With no variable pigment, the copy is returned with the recomputed batch amount
                // but without engine calls, so conc stays as copied.
                return privateProbe;
            }
            SimplexNumUtils.NelderMeadSimplex.SimplexConstant[] constants = new SimplexNumUtils.NelderMeadSimplex.SimplexConstant[counter];

            // Solids must set the concentrations before Recipe runs, because Recipe predicts from
            // privateProbe's conc.
            var solidsInputDto = privateProbe.ToSolidsInputDto(paste);
            ResultDto<SolidsResultDto, ErrorDto, DiagnosticsDto> probeConcResult =
                calc.Solids(new SolidsSeRequest(solidsInputDto, pigments.ExtractFormulationParameters())).Result;

            if (probeConcResult.is_error)
            {
                string message = "error message:" + probeConcResult.error.error_message;
                log.Error(message);
                throw new ApplicationException(message);
            }
            
            privateProbe.TargetSampleDto.conc = probeConcResult.result.concentration;

            // calculate the predictedSample
            ResultDto<PredictedSampleDto, ErrorDto, DiagnosticsDto> predictedSampleResult =
                calc.Recipe(new RecipeSeRequest(privateProbe, privatePhysicalSamples, privatePigments, privateUnterlage, privateLights, privateScientificEngineModel.ToPredictionModelDto(),
                                                    privateExpertKeys, 0)).Result;

            if (predictedSampleResult.is_error)
            {
                string message = "error message:" + predictedSampleResult.error.error_message;
                log.Error(message);
                throw new ApplicationException(message);
            }

            privatePredictedSample = predictedSampleResult.result;
            // Element 3 of delta_w is the starting error. It scales the simplex sizes below and,
            // in ErrorFunction, is the score used when there are no offsets.
            double deltaE = privatePredictedSample.delta_w[3];

            for (int i = 0, j = 0; i < flag.Length; i++)
            {
                if (flag[i])
                {
                    // One constant per variable pigment, built from 0 and a size proportional to
                    // the starting error times that pigment's concentration in the physical
                    // sample, floored at 1. For example, deltaE 2.5 with conc 40 gives 1.0, and
                    // with conc 0.3 gives 0.025.
                    constants[j++] = new SimplexNumUtils.NelderMeadSimplex.SimplexConstant(0, deltaE * Math.Max(privatePhysicalSamples[0].PhysicalSampleDto.conc[i], 1.0) / (100.0));
                }
            }

            // Any positive or negative component counts; only all three at exactly 0 leave it
            // false.
            hasOffsets = privateProbe.TargetSampleDto.coord_w_offset[0] > 0
                         || privateProbe.TargetSampleDto.coord_w_offset[1] > 0
                         || privateProbe.TargetSampleDto.coord_w_offset[2] > 0
                         || privateProbe.TargetSampleDto.coord_w_offset[0] < 0
                         || privateProbe.TargetSampleDto.coord_w_offset[1] < 0
                         || privateProbe.TargetSampleDto.coord_w_offset[2] < 0;

            SimplexNumUtils.NelderMeadSimplex.ObjectiveFunctionDelegate F = ErrorFunction;

            // Minimizes ErrorFunction over the amounts added to the variable pigments' paste.
            SimplexNumUtils.NelderMeadSimplex.RegressionResult regress = SimplexNumUtils.NelderMeadSimplex.NelderMeadSimplex.Regress(constants, 1e-6, 10000, F);

            // ErrorFunction leaves the fields at the last point it evaluated, which need not be
            // the returned optimum, so the best constants are applied once more before returning.
            UpdateProbenConc(regress.Constants);
            return privateProbe;
        }

        /// <summary>
        /// Objective for the simplex. Returns 10000 for a rejected point, 0 once the LIMIT_DELTA_E
        /// threshold is met, and otherwise a color error plus the contrast gap.
        /// </summary>
        private double ErrorFunction(double[] constants)
        {
            double sumDifference = UpdateProbenConc(constants);

            if (!IsCorrectionValid(sumDifference))
                return 10000;

            // Under LIMIT_DELTA_E, any point at or below the allowed delta E scores 0, so the
            // search stops improving color once the limit is reached.
            if (formulationParameters.GetBatchAdditionType() == BATCH_ADDITION_TYPE.LIMIT_DELTA_E)
            {
                if (privatePredictedSample.delta_w[3] <= formulationParameters.GetBatchAdditionDeltaEOrDefault())
                {
                    return 0;
                }
            }
            double error;
            if (hasOffsets)
            {
                // With offsets, the prediction must hit the requested component shifts. For
                // example, delta_w (1, -0.5, 0.2) against offsets (1, 0, 0) with a contrast gap of
                // 0.1 gives 0 + 0.5 + 0.2 + 0.1 = 0.8.
                error = Math.Abs(privatePredictedSample.delta_w[0] - privateProbe.TargetSampleDto.coord_w_offset[0]) +
                        Math.Abs(privatePredictedSample.delta_w[1] - privateProbe.TargetSampleDto.coord_w_offset[1]) +
                        Math.Abs(privatePredictedSample.delta_w[2] - privateProbe.TargetSampleDto.coord_w_offset[2]) +
                        Math.Abs(privatePredictedSample.contrast_fit - privateProbe.TargetSampleDto.contrast); // Add contrast to batch error
            }
            else
            {
                // Without offsets, the total error is weighted three times against the contrast
                // gap; for example, 3 × 0.4 + 0.1 = 1.3.
                error = 3 * privatePredictedSample.delta_w[3] +
                        Math.Abs(privatePredictedSample.contrast_fit - privateProbe.TargetSampleDto.contrast); // Add contrast to batch error
            }

            log.DebugFormat("  err={0:F6}", error);

            return error;
        }

        /// <summary>
        /// Adds the constants to the first physical sample's paste, recomputes batch amount,
        /// concentrations and prediction in the shared fields, and returns the new batch total. A
        /// negative constant returns -10000 at once, which IsCorrectionValid rejects.
        /// </summary>
        private double UpdateProbenConc(double[] constants)
        {
            double sum = 0.0;
            for (int i = 0, j = 0; i < privateProbe.TargetSampleDto.pigs; i++)
            {
                if (privatePigments[i].PigmentDto.fix == (int)FixState.Variable)
                {
                    if (constants[j] < 0)
                    {
                        return -10000;
                    }
                    paste[i] = privatePhysicalSamples[0].PhysicalSampleDto.paste[i] + constants[j];
                    j++;
                }
                else if (privatePigments[i].PigmentDto.fix == (int)FixState.VariableConnected)
                {
                    // Connected pigments follow their anchor's fixed amount; for example,
                    // fixedPaste[anchor] 10 with amount 0.5 gives 5. Pigments in other fix states
                    // keep the value set in Correct.
                    paste[i] = privateFixedPaste[privatePigments[i].PigmentDto.anchor] * privatePigments[i].PigmentDto.amount;
                }
                sum += paste[i];
            }
            privateProbe.TargetSampleDto.formulation = privateProbe.TargetSampleDto.formulation with {batch_amount = sum};

            var solidsInputDto = privateProbe.ToSolidsInputDto(paste);
            ResultDto<SolidsResultDto, ErrorDto, DiagnosticsDto> probeConcResult =
                calc.Solids(new SolidsSeRequest(solidsInputDto, privatePigments.ExtractFormulationParameters()))
                    .Result;

            if (probeConcResult.is_error)
            {
                string message = "error message:" + probeConcResult.error.error_message;
                log.Error(message);
                throw new ApplicationException(message);
            }
            privateProbe.TargetSampleDto.conc = probeConcResult.result.concentration;

            // calculate the predictedSample
            ResultDto<PredictedSampleDto, ErrorDto, DiagnosticsDto> predictedSampleResult =
                calc.Recipe(new RecipeSeRequest(privateProbe, privatePhysicalSamples, privatePigments, privateUnterlage, privateLights,
                                                    privateScientificEngineModel.ToPredictionModelDto(), privateExpertKeys, 0)).Result;

            if (predictedSampleResult.is_error)
            {
                log.Error(predictedSampleResult.error.error_message);
                throw new System.Exception(predictedSampleResult.error.error_message);
            }

            privatePredictedSample = predictedSampleResult.result;

            return sum;
        }

        private bool IsCorrectionValid(double sumDifference)
        {
            // Values below -1, including the -10000 returned for a negative constant, are invalid.
            switch (sumDifference)
            {
                case < -1:
                    return false;
            }

            // Only FLEXIBLE_BATCH_AMOUNT caps the total. With limit 20 and a prior batch of 100,
            // the new sum must stay below 120; every other addition type accepts any sum of -1 or
            // more.
            return formulationParameters.GetBatchAdditionType() != BATCH_ADDITION_TYPE.FLEXIBLE_BATCH_AMOUNT ||
                   sumDifference < (1 + formulationParameters.GetBatchAdditionLimitOrDefault() / 100) * batchAmountPriorToCorrection;
        }
        #endregion
    }
}

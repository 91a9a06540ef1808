/*
 * Turns assessment correction options into formulation and calculation settings.
 * GetCorrectionOptions derives a FormulationOptionsDto from the correction type, an optional delta
 * E cap and an optional addition amount. The SetCorrectionOptions overloads copy such a DTO onto
 * FormulationParameters and write only the fields that carry a value. GetCalculationOptions and
 * SetCalculationOptions do the same for the contrast limits, where assessment values take
 * precedence over the stored calculation parameters.
 */
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Values;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

namespace Selratia.Produce.ProductionAssessment.Client.Services
{
	public class CorrectionOptionsService : ICorrectionOptionsService
	{
		/// <summary>
		/// Converts the stored batch addition type to the enum and delegates; the current type only
		/// matters when the correction type is one of the minimal ones.
		/// </summary>
		public FormulationOptionsDto GetCorrectionOptions(IAssessmentCorrectionOptions assessmentCorrectionOptions, CQFormulationParameters formulationParameters)
		{
			return GetCorrectionOptions(assessmentCorrectionOptions, formulationParameters.BatchAdditionType.ToBATCH_ADDITION_TYPEEnum());
		}

		public FormulationOptionsDto GetCorrectionOptions(IAssessmentCorrectionOptions assessmentCorrectionOptions, BATCH_ADDITION_TYPE currentAdditionType)
		{
			// A missing target amount falls back to 100 here, but the percentage limit below reads
			// the raw TargetAmount, so no percentage is derived without one.
			double amount = assessmentCorrectionOptions.TargetAmount ?? 100.0;
			BATCH_ADDITION_TYPE? batchAdditionType = null;
			// The batch addition type is decided in steps where later ones win: the correction
			// type sets a base, a delta E cap overrides it, and a percentage limit overrides that.
			switch (assessmentCorrectionOptions.BatchCorrectionTypeEnum)
			{
				case Domain.Enums.BatchCorrectionTypeEnum.MinimalAmount:
				case Domain.Enums.BatchCorrectionTypeEnum.MinimalBatchVariation:
				{
					// Minimal corrections reset an earlier target-amount correction to NONE; any
					// other current type leaves batchAdditionType null, so SetCorrectionOptions
					// keeps the existing setting.
					if (currentAdditionType == BATCH_ADDITION_TYPE.TARGET_AMOUNT_CORRECTION)
					{
						batchAdditionType = BATCH_ADDITION_TYPE.NONE;
					}

					break;
				}

				case Domain.Enums.BatchCorrectionTypeEnum.TargetTotalAmount:
				{
					batchAdditionType = BATCH_ADDITION_TYPE.TARGET_AMOUNT_CORRECTION;

					break;
				}

				default:
					throw new ArgumentOutOfRangeException(nameof(assessmentCorrectionOptions.BatchCorrectionTypeEnum), assessmentCorrectionOptions.BatchCorrectionTypeEnum, null);
			}

			double? maxAdditionDeltaE = assessmentCorrectionOptions.MaxAdditionDeltaE;
			double? batchAdditionLimitAbsolute = null;
			// A cap at or below 1e-7, such as 0, counts as no cap and leaves the type chosen by
			// the switch.
			if (maxAdditionDeltaE != null && maxAdditionDeltaE > 1e-7)
			{
				batchAdditionType = BATCH_ADDITION_TYPE.LIMIT_DELTA_E;
				batchAdditionLimitAbsolute = maxAdditionDeltaE;
			}

			double? maxAdditionAmount = assessmentCorrectionOptions.MaxAdditionAmount;
			double? targetAmount = assessmentCorrectionOptions.TargetAmount;
			// Example: MaxAdditionAmount 5 and TargetAmount 50 give 0.1, which becomes a limit of
			// 10 below; if either value is null, no percentage limit is set.
			double? batchAdditionLimitPercent = maxAdditionAmount != null && targetAmount != null ? maxAdditionAmount.Value / targetAmount.Value : null;
			double? batchAdditionLimit = null;
			if (batchAdditionLimitPercent != null && batchAdditionLimitPercent > 1e-7)
			{
				batchAdditionType = BATCH_ADDITION_TYPE.PERCENTAGE;
				batchAdditionLimit = batchAdditionLimitPercent.Value * 100;
				if (batchAdditionLimit < 1e-7)
				{
					batchAdditionLimit = 10;
				}
			}

			// MaximumCapacity is passed as the can size, and both limit values are passed even
			// when PERCENTAGE has replaced LIMIT_DELTA_E as the type.
			return new FormulationOptionsDto(amount, assessmentCorrectionOptions.MaximumCapacity, batchAdditionType, batchAdditionLimitAbsolute, batchAdditionLimit);
		}

		/// <summary>
		/// Overwrite specified formulation parameters with given formulation options.
		/// </summary>
		public void SetCorrectionOptions(FormulationParameters formulationParameters, BATCH_ADDITION_TYPE batchAdditionType, IAssessmentCorrectionOptions assessmentCorrectionOptions)
		{
			// The batchAdditionType argument is only the current type for the minimal-correction
			// check; the written type comes from the derived options.
			var options = GetCorrectionOptions(assessmentCorrectionOptions, batchAdditionType);

			SetCorrectionOptions(formulationParameters, options);
		}

		/// <summary>
		/// Overwrite specified formulation parameters with given formulation options.
		/// </summary>
		public void SetCorrectionOptions(FormulationParameters formulationParameters, FormulationOptionsDto options)
		{
			// The amount is always written, while each nullable option below overwrites its
			// parameter only when present, so absent options keep the existing values.
			formulationParameters.SetAllAmounts(options.Amount);
			if (options.CanSize is not null)
			{
				formulationParameters.CanSize = options.CanSize.Value;
			}

			if (options.BatchAdditionType is not null)
			{
				formulationParameters.BatchAdditionType = options.BatchAdditionType.Value;
			}

			// Delta E and limit values at or below 1e-7 are treated as absent instead of being
			// written as zero.
			if (options.BatchAdditionDeltaE is not null && options.BatchAdditionDeltaE > 1e-7)
			{
				formulationParameters.BatchAdditionDeltaE = options.BatchAdditionDeltaE.Value;
			}

			if (options.BatchAdditionLimit is not null && options.BatchAdditionLimit > 1e-7)
			{
				formulationParameters.BatchAdditionLimit = options.BatchAdditionLimit.Value;
			}
		}

		/// <summary>
		/// A contrast limit that resolves to null leaves the stored calculation parameter as it is.
		/// </summary>
		public void SetCalculationOptions(CalculationParameters calculationParameters, CalculationOptionsDto options)
		{
			double? contrastLowerLimit = options.ContrastLowerLimit.GetValue();
			double? contrastUpperLimit = options.ContrastUpperLimit.GetValue();

			if (contrastLowerLimit != null)
			{
				calculationParameters.ContrastLowerLimit = contrastLowerLimit.Value;
			}

			if (contrastUpperLimit != null)
			{
				calculationParameters.ContrastUpperLimit = contrastUpperLimit.Value;
			}
		}

		public CalculationOptionsDto GetCalculationOptions(CalculationParameters calculationParameters, IAssessmentCorrectionOptions assessmentCorrectionOptions)
		{
			double? contrastLower = assessmentCorrectionOptions.ContrastLowerLimit.GetValue();
			double? contrastUpper = assessmentCorrectionOptions.ContrastUpperLimit.GetValue();

			// An assessment contrast limit overrides the stored one, and a null falls back to the
			// current calculation parameter.
			ContrastLowerLimit contrastLowerLimit = new ContrastLowerLimit(contrastLower ?? calculationParameters.ContrastLowerLimit);
			ContrastUpperLimit contrastUpperLimit = new ContrastUpperLimit(contrastUpper ?? calculationParameters.ContrastUpperLimit);
			return new CalculationOptionsDto(contrastLowerLimit, contrastUpperLimit);
		}
	}
}

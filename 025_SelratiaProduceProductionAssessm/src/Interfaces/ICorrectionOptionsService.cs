/*
 * Declares a service that converts correction settings between stored parameter objects and option
 * DTOs, in both directions. The Get methods combine the assessment's correction options with
 * formulation or calculation parameters to build a DTO. The Set methods return nothing and write
 * into the parameter object they are given. One formulation overload takes a batch addition type
 * with the assessment options, and the other takes a FormulationOptionsDto.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.ProductionAssessment.Client.Services;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface ICorrectionOptionsService
{
    FormulationOptionsDto GetCorrectionOptions(IAssessmentCorrectionOptions assessmentCorrectionOptions,
        CQFormulationParameters formulationParameters);

    void SetCorrectionOptions(FormulationParameters formulationParameters, BATCH_ADDITION_TYPE batchAdditionType,
        IAssessmentCorrectionOptions assessmentCorrectionOptions);

    void SetCorrectionOptions(FormulationParameters formulationParameters, FormulationOptionsDto options);

    CalculationOptionsDto GetCalculationOptions(CalculationParameters calculationParameters, IAssessmentCorrectionOptions assessmentCorrectionOptions);
    void SetCalculationOptions(CalculationParameters calculationParameters, CalculationOptionsDto options);
}

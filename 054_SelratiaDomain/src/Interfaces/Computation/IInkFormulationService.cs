/*
 * Ink-specific batch and solids calculations for one sample, each working on an
 * IPartialFormulation with formulation parameters and an optional progress reporter that may be
 * null. The regular variants take a volumetric flag. The calibration-sample variants instead take
 * an input type or work from an old solid concentration.
 */
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface IInkFormulationService
{
    void CalculateBatchForSingleSampleForInks(IPartialFormulation thisFormulation, ISamplePoco sample, IFormulationParameters fP, bool volumetric, IProgress<ProgressInformation>? progress);
    void CalculateSolidsForSingleSampleForInks(IPartialFormulation thisFormulation, ISamplePoco sample, IFormulationParameters fP, bool volumetric, IProgress<ProgressInformation>? progress);
    void CalculateSolidsForSingleCalibrationSampleForInks(IPartialFormulation thisFormulation, ISamplePoco sample, IFormulationParameters formulationParameters, InkCalibrationSampleInputType inkCalibrationSampleInputType, IProgress<ProgressInformation>? progress);
    void CalculateInkAmountFromOldSolidConcentrationForCalibrationSample(IPartialFormulation thisFormulation, ISamplePoco sample, IFormulationParameters formulationParameters, IProgress<ProgressInformation>? progress);
}

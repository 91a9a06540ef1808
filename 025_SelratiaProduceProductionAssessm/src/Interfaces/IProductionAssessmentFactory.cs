/*
 * Declares a factory that builds assessment color previews and turns assessment data into domain
 * objects. A preview can come from a preview sample, a string, nothing at all, a measurement, one
 * spectrum, or separate sets of spectra over white and over black. The spectral overloads also
 * need an illuminant and observer pair and a bandpass correction state. The two other methods turn
 * an assessment facts condition plus a spectrum format into an IFactsCondition, and a shade into
 * an assessment request DTO of a given type.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IProductionAssessmentFactory
    {
        AssessmentColorPreview CreateAssessmentColorPreview(IPreviewAbstractSample target);
        AssessmentColorPreview CreateAssessmentColorPreview(string colorPreview);
        AssessmentColorPreview CreateEmptyAssessmentColorPreview();
        AssessmentColorPreview CreateColorPreview(IAssessmentMeasurement measurement, IlluminantObserverEnum illuminantObserverEnum);
        AssessmentColorPreview CreateColorPreview(IReadOnlyCollection<double> spectralData, IlluminantObserverEnum illuminantObserverEnum, ProductionAssessmentBandpassCorrectedState bandpassCorrectedState);
        /// <summary>
        /// Takes one collection of spectra measured over white and one over black, where each
        /// spectrum is a collection of doubles.
        /// </summary>
        AssessmentColorPreview CreateColorPreview(IReadOnlyCollection<IReadOnlyCollection<double>> spectraOverWhite, IReadOnlyCollection<IReadOnlyCollection<double>> spectraOverBlack, IlluminantObserverEnum illuminantObserverEnum, ProductionAssessmentBandpassCorrectedState bandpassCorrectedState);
        IFactsCondition CreateFactsCondition(IAssessmentFactsCondition assessmentFactsCondition, SpectrumFormat spectrumFormat);
        AssessmentRequestDto CreateAssessmentRequestFromShadeColor(ColorHub.Abstractions.Dtos.PosShadeDto posShade, ProductionAssessmentType assessmentType);
    }
}

/*
 * Extends the over-white spectral data with over-black spectra, the over-black measurement
 * condition and an optional contrast.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentSpectralDataOverWhiteAndOverBlack : AssessmentSpectralDataOverWhite, IAssessmentSpectralDataOverWhiteAndOverBlack
    {
        /// <summary>
        /// The first three arguments go to the base constructor, so the surface and ambient
        /// temperatures here are also Temperature.NaN. Note that the parameter
        /// spectralDataOverBlack feeds the property SpectraOverBlack.
        /// </summary>
        public AssessmentSpectralDataOverWhiteAndOverBlack(IReadOnlyCollection<IReadOnlyCollection<double>> spectraOverWhite, IAssessmentFactsCondition conditionOverWhite, double? gloss60, IReadOnlyCollection<IReadOnlyCollection<double>> spectralDataOverBlack, IAssessmentFactsCondition conditionOverBlack, double? contrast) : base(spectraOverWhite, conditionOverWhite, gloss60)
        {
            // The over-black spectra are kept by reference and are not checked against the
            // over-white spectra for shape.
            SpectraOverBlack = spectralDataOverBlack;
            ConditionOverBlack = conditionOverBlack;
            Contrast = contrast;
        }

        public IReadOnlyCollection<IReadOnlyCollection<double>> SpectraOverBlack { get; }
        public IAssessmentFactsCondition ConditionOverBlack { get; }
        public double? Contrast { get; }
    }
}

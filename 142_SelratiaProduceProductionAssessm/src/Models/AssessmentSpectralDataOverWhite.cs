/*
 * Holds spectral data measured over white, together with its measurement condition and optional
 * 60-degree gloss.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    public class AssessmentSpectralDataOverWhite : IAssessmentSpectralDataOverWhite
    {
        public AssessmentSpectralDataOverWhite(IReadOnlyCollection<IReadOnlyCollection<double>> spectraOverWhite, IAssessmentFactsCondition conditionOverWhite, double? gloss60)
        {
            SpectraOverWhite = spectraOverWhite;
            ConditionOverWhite = conditionOverWhite;
            Gloss60 = gloss60;
            // The temperatures are not constructor inputs. They are always set to Temperature.NaN,
            // and because they are get-only, neither this class nor a subclass can change them
            // later.
            SurfaceTemperature = Temperature.NaN;
            AmbientTemperature = Temperature.NaN;
        }

        /// <summary>
        /// The nested collections are stored by reference, with no check on row count or length.
        /// </summary>
        public IReadOnlyCollection<IReadOnlyCollection<double>> SpectraOverWhite { get; }
        public IAssessmentFactsCondition ConditionOverWhite { get; }
        public double? Gloss60 { get; }
        public Temperature SurfaceTemperature { get; }
        public Temperature AmbientTemperature { get; }
    }
}

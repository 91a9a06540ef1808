/*
 * Holds averaged spectra over white and over black, together with their condition and optional
 * 60-degree gloss.
 */
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System.Collections.Generic;

namespace Selratia.Produce.ProductionAssessment.Domain.Models
{
    /// <summary>
    /// Unlike the other models, this one implements no interface, and its init accessors let an
    /// object initializer replace values the constructor set.
    /// </summary>
    public class AveragedMeasurement
    {
        public AveragedMeasurement(List<double[]> measuredSpectrumOverWhite, List<double[]> measuredSpectrumOverBlack, IAssessmentFactsCondition factsCondition, double? gloss60)
        {
            // The lists are stored by reference, so the caller and this object share them.
            MeasuredSpectrumOverWhite = measuredSpectrumOverWhite;
            MeasuredSpectrumOverBlack = measuredSpectrumOverBlack;
            FactsCondition = factsCondition;
            Gloss60 = gloss60;
        }

        public List<double[]> MeasuredSpectrumOverWhite { get; init; }
        public List<double[]> MeasuredSpectrumOverBlack { get; init; }
        public IAssessmentFactsCondition FactsCondition { get; init; }
        public double? Gloss60 { get; init; }
    }
}

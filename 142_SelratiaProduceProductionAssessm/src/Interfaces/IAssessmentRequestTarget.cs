namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces
{
    /// <summary>
    /// Represents an target of the production assessment request.
    /// </summary>
    public interface IAssessmentRequestTarget
    {
        /// <inheritdoc cref="IAssessmentIdentifier.TargetId"/>
        string Id { get; }

        /// <summary>
        /// The spectral data of the assessment request target.
        /// </summary>
        public double[][] Spectra { get; }

        /// <summary>
        /// The condition (filter) of assessment request target.
        /// </summary>
        public IAssessmentFactsCondition Condition { get; }

        /// <summary>
        /// The contrast (material property) of the target.
        /// </summary>
        public double? Contrast { get; }

        /// <summary>
        /// The opacity (material property) of the target.
        /// </summary>
        public double? Opacity { get; }

        /// <summary>
        /// The gloss at 60° (material property) of the target.
        /// </summary>
        public double? Gloss60 { get; }
    }
}

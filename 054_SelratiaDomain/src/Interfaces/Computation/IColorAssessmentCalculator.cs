namespace Selratia.Domain.Interfaces.Computation
{
    /// <summary>
    /// Contains methods for general color assessments.
    /// </summary>
    public interface IColorAssessmentCalculator
    {
        /// <summary>
        /// Gives a description of the L* value
        /// </summary>
        string LAssessment(IDeltaELabCHResult colorDiff);

        /// <summary>
        /// Gives a description of the a* value
        /// </summary>
        string AAssessment(IDeltaELabCHResult colorDiff);

        /// <summary>
        /// Gives a description of the b* value
        /// </summary>
        string BAssessment(IDeltaELabCHResult colorDiff);

        /// <summary>
        /// Gives a description of the C* value
        /// </summary>
        string CAssessment(IDeltaELabCHResult colorDiff);

        /// <summary>
        /// Gives a description of the h value
        /// </summary>
        string HAssessment(IDeltaELabCHResult colorDiff, IColorCoordLabCh standardCoord,
            bool shortString);
    }
}

/*
 * Turns the delta-E LabCh result of the same context into a string assessment. The watched
 * AttrDeltaELabCh value is converted with ToCompute and handed to the injected assessment
 * calculator, and the calculator's answer is rendered with ToLiteral.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using IColorAssessmentCalculator = Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces.IColorAssessmentCalculator;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Assessment
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrAAssessment : AttributeCore<string>, IJobMeasEvalAttr
    {
        private readonly IColibriLogger log;
        private readonly IColorAssessmentCalculator colorAssessmentCalculator;

        public AttrAAssessment(IColibriLogger log, IColorAssessmentCalculator colorAssessmentCalculator)
        {
            this.log = log;
            this.colorAssessmentCalculator = colorAssessmentCalculator;
        }

        #region Dependencies
        private AttrDeltaELabCh attrDeltaELabCh;

        /// <summary>
        /// Resolves the delta-E attribute from the shared context and watches it, since
        /// CalculateValue reads nothing else.
        /// </summary>
        protected override void InitDependencies()
        {
            attrDeltaELabCh = Context.GetOrCreateAttribute<AttrDeltaELabCh>();
            WatchDependencyChanges(attrDeltaELabCh);
        }
        #endregion

        protected override string CalculateValue()
        {
            IDeltaELabCHResult? deltaELabChResult = attrDeltaELabCh.Value;
            // With no delta-E result the error is logged and the placeholder "-" is returned
            // without calling the calculator, so the attribute still yields a string.
            if (deltaELabChResult == null)
            {
                log.ErrorFormat("deltaELabChResult is null.");
                return "-";
            }
            return colorAssessmentCalculator.AAssessment(deltaELabChResult.ToCompute()).ToLiteral();
        }
    }
}

/*
 * Reports the metamerism index under attribute type MetamerismIndex2. EvaluatorMetamerismIndexBase
 * does all the computing, using the injected calculator and EvaluatorLabXyzValue.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Compute.Attributes.Abstractions.Enums;

namespace Selratia.Compute.Attributes.Entities.Evaluators
{
    public class EvaluatorMetamerismIndex2 : EvaluatorMetamerismIndexBase
    {
        public EvaluatorMetamerismIndex2(IMetamerismIndexCalculator metamerismCalculator, EvaluatorLabXyzValue evaluatorLabXyzValue) : base(metamerismCalculator, evaluatorLabXyzValue)
        {
        }

        protected override AttributeTypeCore MetamerismIndexAttribute => AttributeTypeCore.MetamerismIndex2;
    }
}

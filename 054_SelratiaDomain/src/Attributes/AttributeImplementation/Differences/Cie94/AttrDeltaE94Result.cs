/*
 * Computes the CIE94 colour difference between the measured and the target LabCh of the same
 * context, together with signed lightness and chroma differences and an unsigned hue difference.
 * The weights Kl, Kc and Kh come from the attribute's ParametersDeltaE94 parameters; they are
 * passed to the injected calculator and copied into the returned DTO. The DeltaE94 component
 * attributes read this DTO and turn a null result into NaN.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeImplementation.Coordinates.LabCh;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Levels;
using Selratia.Framework.Interfaces;
using DeltaE94Dto = Selratia.Domain.Interfaces.Computation.DeltaE94Dto;

namespace Selratia.Domain.Attributes.AttributeImplementation.Differences.Cie94
{
    [SuppressMessage("ReSharper", "UnusedType.Global")]
    public class AttrDeltaE94Result : AttrWithParameters<DeltaE94Dto, ParametersDeltaE94>, IJobMeasEvalAttr

    {
        #region Services
        private readonly IDeltaE94Calculator deltaE94Calculator;
        private readonly IColibriLogger logger;
        #endregion


        public AttrDeltaE94Result(IDeltaE94Calculator deltaE94Calculator, IColibriLogger logger)
        {
            this.deltaE94Calculator = deltaE94Calculator;
            this.logger = logger;
        }

        #region Dependencies

        private AttrLabCh measAttrLabCh;
        private AttrTargetLabCh targetAttrLabCh;


        protected override void InitDependencies()
        {
            measAttrLabCh = Context.GetOrCreateAttribute<AttrLabCh>();
            targetAttrLabCh = Context.GetOrCreateAttribute<AttrTargetLabCh>();

            WatchDependencyChanges(measAttrLabCh);
            WatchDependencyChanges(targetAttrLabCh);
        }

        #endregion

        protected override DeltaE94Dto CalculateValue()
        {
            // In the linked job-measurement evaluation context itself the result is null, which
            // the component attributes report as NaN.
            if (Context ==
                Context.GetLinkedContext<JobMeasEvalAttributeContext>())
            {
                return null;
            }

            try
            {
                var parameters = GetParameter();
                LabChDto targetLabCh = targetAttrLabCh.Value;
                LabChDto measLabCh = measAttrLabCh.Value;
                if(targetLabCh == null || measLabCh == null)
                    return null;

                DeltaE94ResultDto deltaE94 = deltaE94Calculator.Calculate(targetAttrLabCh.Value, measAttrLabCh.Value,
                    ((ParametersDeltaE94)parameters).Kl, ((ParametersDeltaE94)parameters).Kc, ((ParametersDeltaE94)parameters).Kh);

                // Lightness and chroma differences are signed, measured minus target.
                double deltaL94 = measAttrLabCh.Value.L - targetAttrLabCh.Value.L;
                double deltaC94 = measAttrLabCh.Value.C - targetAttrLabCh.Value.C;
                // The hue difference comes from Δa² + Δb² − ΔC². Math.Abs stops a slightly
                // negative remainder from making Sqrt return NaN, so the value is never negative.
                // Example: measured a=0, b=5 and target a=5, b=0 both have C=5, so ΔH = √50 ≈
                // 7.07.
                double deltaH94 = Math.Sqrt(Math.Abs(
                    (measAttrLabCh.Value.a - targetAttrLabCh.Value.a) *
                    (measAttrLabCh.Value.a - targetAttrLabCh.Value.a) +
                    (measAttrLabCh.Value.b - targetAttrLabCh.Value.b) *
                    (measAttrLabCh.Value.b - targetAttrLabCh.Value.b) -
                    (measAttrLabCh.Value.C - targetAttrLabCh.Value.C) *
                    (measAttrLabCh.Value.C - targetAttrLabCh.Value.C)));

                return new DeltaE94Dto(deltaE94.DeltaE94, deltaL94, deltaC94, deltaH94, ((ParametersDeltaE94)parameters).Kl, ((ParametersDeltaE94)parameters).Kc, ((ParametersDeltaE94)parameters).Kh);
            }
            catch(Exception ex)
            {
                // Any exception, including one from the parameter cast, is logged and turned into
                // a null result rather than propagated.
                logger.Error(ex);
                return null;
            }
        }
    }
}

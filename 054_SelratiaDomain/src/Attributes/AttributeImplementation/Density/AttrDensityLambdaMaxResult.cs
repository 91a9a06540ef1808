/*
 * Computes density at a single spectral index chosen from the target's full-tone spectrum. The
 * calculator finds the index of the full tone's maximum density against the substrate. The sample,
 * converted to the full tone's spectral format, is then measured against the substrate at that
 * same index. The result pairs this density with the index. A missing sample, target or full tone
 * gives a NaN density and index 0, and the failure is logged.
 */
using Selratia.Compute.Abstractions.Common;
using Selratia.Compute.Abstractions.Common.Colorimetry.Interfaces;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.Clusters;
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Density
{
    public class AttrDensityLambdaMaxResult : AttributeCore<DensityLambdaMaxResult>, IJobMeasEvalAttr
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IDensitometryCalculator densitometryCalculator;
        private readonly ISpectrumHelper spectrumHelper;
        private AttrSubstrateSpectrum attrSubstrateSpectrum;
        private AttrSpectrum attrSpectrum;

        public AttrDensityLambdaMaxResult(
            IColibriLoggerSingleton log,
            IDensitometryCalculator densitometryCalculator,
            ISpectrumHelper spectrumHelper)
        {
            this.log = log;
            this.densitometryCalculator = densitometryCalculator;
            this.spectrumHelper = spectrumHelper;
        }

        protected override void InitDependencies()
        {
            attrSpectrum = Context.GetOrCreateAttribute<AttrSpectrum>();
            WatchDependencyChanges(attrSpectrum);

            attrSubstrateSpectrum = Context.GetOrCreateAttribute<AttrSubstrateSpectrum>();
            WatchDependencyChanges(attrSubstrateSpectrum);
        }

        protected override DensityLambdaMaxResult CalculateValue()
        {
            var sample = attrSpectrum.Value?.SpectrumDto;
            if (sample == null)
            {
                log.Debug("No sample.");
                return EmptyResult();
            }

            // The target context is reached through this attribute's context, and without it there
            // is no full tone from which to pick the index.
            var target = this.GetTypedContextWithCheck<IHasTargetContext>()?.TargetContext;
            if (target == null)
            {
                log.ErrorFormat("No target.");
                return EmptyResult();
            }

            double[] fulltone;
            // Without print metadata, or when the target itself is full tone, the target's own
            // spectrum is used; otherwise the full tone comes from the target's full-tone context.
            var prm = target.Measurement.GetMetaData<JobMeasurementMetaDataPrint>();
            if (prm == null)
            {
                fulltone = target.SpectralData;
            }
            else if (prm.IsFullTone())
            {
                fulltone = target.SpectralData;
            }
            else
            {
                fulltone = this.GetTypedContextWithCheck<IHasFulltoneContext>(target)?.FulltoneContext?.SpectralData;
            }

            if (fulltone == null)
            {
                log.ErrorFormat("No target fulltone spectrum");
                return EmptyResult();
            }

            // A missing substrate is replaced by a default white base sized to the full tone's
            // value count, so the calculation still runs.
            var paper = attrSubstrateSpectrum.Value?.SpectrumDto;
            if (paper is null)
            {
                log.Debug("No substrate spectrum - using 100% default white.");
                paper = new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(Constants.Constants.DEFAULT_WHITEBASE(fulltone.Length)), sample.MeasurementConditions);
            }

            // Item1 of the calculator's result is the index that is reused for the sample below.
            var lambdaMax = densitometryCalculator.DensityLambdaMax(paper, new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(fulltone), sample.MeasurementConditions), true);
            var lambdaMaxIdx = lambdaMax.Item1;
            // The sample is rearranged into the format matching the full tone's value count, so
            // the same index addresses the same position in both spectra; for example, 36
            // full-tone values select the 36-value format.
            var sampleRearranged = spectrumHelper.ConvertSpectrumFormat(sample.SpectralData, SpectrumFormat.GetSpectrumFormatByValuesCount(fulltone.Length));
            var density = densitometryCalculator.DensityLambda(paper, new SpectrumDto(LegacySpectrumConverter.ConvertSpectrum(sampleRearranged), sample.MeasurementConditions), lambdaMaxIdx, true);

            return new DensityLambdaMaxResult(density, lambdaMaxIdx);
        }

        /// <summary>
        /// Index 0 also appears in a real result, so only the NaN density shows that the
        /// calculation failed.
        /// </summary>
        private static DensityLambdaMaxResult EmptyResult()
        {
            return new DensityLambdaMaxResult(double.NaN, 0);
        }
    }
}

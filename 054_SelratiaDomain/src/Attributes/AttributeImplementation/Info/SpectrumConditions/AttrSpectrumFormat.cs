/*
 * Derives the spectrum format from the length of the watched raw spectrum. The range, step size
 * and resolution attributes all read this format.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrSpectrumFormat : AttributeCore<SpectrumFormat>, IJobMeasEvalAttr
    {
        private AttrRawSpectrum attrRawSpectrum;

        protected override void InitDependencies()
        {
            this.attrRawSpectrum = Context.GetOrCreateAttribute<AttrRawSpectrum>();
            WatchDependencyChanges(attrRawSpectrum);
        }

        protected override SpectrumFormat CalculateValue()
        {
            var rawSpectrum = attrRawSpectrum.Value;
            // Null propagates to dependent attributes, which each check for it.
            if (rawSpectrum is null)
                return null;
            // Only the number of values selects the format, not the values themselves.
            return SpectrumFormat.GetColibriSpectrumFormat(rawSpectrum.Length);
        }
    }
}

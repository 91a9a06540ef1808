/*
 * Formats the spectral resolution as text. The text comes from the watched spectrum format
 * attribute and the injected resolution string helper.
 */
using Selratia.Domain.Attributes.Levels;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Domain.Attributes.AttributeImplementation.Info.SpectrumConditions
{
    public class AttrResolution : AttributeCore<string>, IJobMeasEvalAttr
    {
        private AttrSpectrumFormat attrSpectrumFormat;
        private readonly IResolutionStringHelper resolutionStringHelper;

        /// <summary>
        /// The helper arrives through the constructor, so it is available before InitDependencies
        /// and every calculation.
        /// </summary>
        public AttrResolution(IResolutionStringHelper resolutionStringHelper)
        {
            this.resolutionStringHelper = resolutionStringHelper;
        }
        protected override void InitDependencies()
        {
            this.attrSpectrumFormat = Context.GetOrCreateAttribute<AttrSpectrumFormat>();
            WatchDependencyChanges(attrSpectrumFormat);
        }

        protected override string CalculateValue()
        {
            var spectrumFormat = attrSpectrumFormat.Value;
            // No spectrum format, for example because there is no raw spectrum, gives "".
            if (spectrumFormat is null)
                return "";
            // Passes the first value, step, count and unit separately, so the helper needs no
            // knowledge of SpectrumFormat.
            return resolutionStringHelper.ResolutionString(spectrumFormat.FirstValue, spectrumFormat.Step,
                spectrumFormat.ValuesCount, spectrumFormat.XUnit);
        }
    }
}

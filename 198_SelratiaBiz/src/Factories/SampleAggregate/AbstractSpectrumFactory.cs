/*
 * Copies spectrum fields into an existing Spectrum, either from another Spectrum or from separate
 * values. The Spectrum-to-Spectrum overload copies the condition through the condition factory and
 * then delegates to the value overload, which does all the assignments.
 */
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;

namespace Selratia.Biz.Factories.SampleAggregate;

public class AbstractSpectrumFactory : EntityFactoryBase, IAbstractSpectrumFactory
{
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    public AbstractSpectrumFactory(ISpectrumConditionFactory spectrumConditionFactory)
    {
        this.spectrumConditionFactory = spectrumConditionFactory;
    }

    public void Copy(Spectrum copyTo, Spectrum copyFrom)
    {
        Check.ArgumentNullCheck(copyTo, nameof(copyTo), nameof(Copy));
        Check.ArgumentNullCheck(copyFrom, nameof(copyFrom), nameof(Copy));

        // Only the condition is copied; SpectralData is passed on as the same array reference, so
        // both spectra share one array.
        Copy(copyTo, copyFrom.Sequence, copyFrom.SpectralData, copyFrom.Label, copyFrom.Info,
            copyFrom.InstrumentCorrection, copyFrom.IlluminationAngle, copyFrom.DetectionAngle,
            copyFrom.SpectrumCondition == null ? null : spectrumConditionFactory.Copy(copyFrom.SpectrumCondition));
    }

    public void Copy(Spectrum copyTo, int sequence, double[] spectralData, string label, string info, double? instrumentCorrection,
                    string? illuminationAngle, string? detectionAngle, SpectrumCondition? spectrumCondition)
    {
        Check.ArgumentNullCheck(copyTo, nameof(copyTo), nameof(Copy));

        copyTo.Sequence = sequence;
        copyTo.SpectralData = spectralData;
        copyTo.Label = label;
        copyTo.Info = info;
        copyTo.InstrumentCorrection = instrumentCorrection;
        copyTo.IlluminationAngle = illuminationAngle;
        copyTo.DetectionAngle = detectionAngle;
        // A null condition is passed through when the source has none.
        copyTo.SetSpectrumCondition(spectrumCondition);
    }
}

/*
 * Declares a spectrum descriptor with getters only. GetChangedCopy takes a new gloss-included flag
 * and returns an ISpectrumDescriptor.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISpectrumDescriptor
{
    SAMPLE_TYPE SampleType { get; }
    ColorimetrySampleType ColorimetrySampleType { get; }
    bool GlossIncluded { get; }

    ISpectrumDescriptor GetChangedCopy(bool newGlossIncluded);
}

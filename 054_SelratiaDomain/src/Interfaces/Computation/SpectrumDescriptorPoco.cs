/*
 * A spectrum descriptor holding a sample type, a colorimetry sample type and a gloss flag, with
 * setters private to the class. Constructors either fill in defaults (Unspecified, DEFAULT and no
 * gloss unless given) or copy another descriptor, and GetChangedCopy gives a descriptor that
 * differs only in the gloss flag.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public class SpectrumDescriptorPoco : ISpectrumDescriptor
{
	public SAMPLE_TYPE SampleType { get; private set; }
	public ColorimetrySampleType ColorimetrySampleType { get; private set; }
	public bool GlossIncluded { get; private set; }

	public SpectrumDescriptorPoco() : this(SAMPLE_TYPE.Unspecified, ColorimetrySampleType.DEFAULT, false)
	{
	}

	public SpectrumDescriptorPoco(bool glossIncluded) : this(SAMPLE_TYPE.Unspecified, ColorimetrySampleType.DEFAULT, glossIncluded)
	{
	}

	public SpectrumDescriptorPoco(SAMPLE_TYPE sampleType, ColorimetrySampleType colorimetrySampleType, bool glossIncluded)
	{
		SampleType = sampleType;
		ColorimetrySampleType = colorimetrySampleType;
		GlossIncluded = glossIncluded;
	}

	public SpectrumDescriptorPoco(ISpectrumDescriptor spectrumDescriptor)
	{
		SampleType = spectrumDescriptor.SampleType;
		ColorimetrySampleType = spectrumDescriptor.ColorimetrySampleType;
		GlossIncluded = spectrumDescriptor.GlossIncluded;
	}

	public ISpectrumDescriptor GetChangedCopy(bool newGlossIncluded)
	{
		// Returns this same instance when the flag already matches, so callers cannot count on a
		// new object; otherwise it copies the descriptor and sets the private setter in the
		// initializer, which is allowed inside the class.
		return GlossIncluded == newGlossIncluded
			? this
			: new SpectrumDescriptorPoco(this) { GlossIncluded = newGlossIncluded };
	}


	/// <summary>
	/// Each access builds a new instance, and the two defaults differ only in the gloss flag.
	/// </summary>
	public static ISpectrumDescriptor DefaultNoGloss => new SpectrumDescriptorPoco();
	public static ISpectrumDescriptor DefaultGloss => new SpectrumDescriptorPoco(true);

}

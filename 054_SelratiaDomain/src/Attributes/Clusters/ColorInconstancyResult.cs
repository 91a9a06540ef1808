/*
 * Immutable pair of a color inconstancy value and the standard illuminant it belongs to. Instances
 * can only be created inside this assembly.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Attributes.Clusters;

public class ColorInconstancyResult
{
    internal ColorInconstancyResult ( double colorInconstancy, StdIlluminant colorInconstancyIlluminant )
    {
        ColorInconstancy = colorInconstancy;
        ColorInconstancyIlluminant = colorInconstancyIlluminant;
    }

    public StdIlluminant ColorInconstancyIlluminant { get; }

    public double ColorInconstancy { get; }
}

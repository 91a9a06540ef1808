/*
 * Plain settings object pairing a standard illuminant and observer with a specular-included flag,
 * each property under a short attribute alias.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;

namespace Selratia.Domain.Computation;

public class IlluminantObserverPoco
{
    [ModelProperty(PropertyAlias = "Il")]
    public StdIlluminant Illuminant { get; set; }

    [ModelProperty(PropertyAlias = "Ob")]
    public StdObserver Observer { get; set; }

    [ModelProperty(PropertyAlias = "SpIn")]
    public bool SpecularIncluded { get; set; }

    public override string ToString()
    {
        return ToString(Illuminant, Observer);
    }

    /// <summary>
    /// Joins the illuminant text, a slash, the observer text and a degree sign. If they yield "D65"
    /// and 10, the result is "D65/10°". The specular flag is left out.
    /// </summary>
    public static string ToString(StdIlluminant stdIlluminant, StdObserver stdObserver)
    {
        return stdIlluminant.Illuminant + @"/" + stdObserver.Observer + @"°";
    }

    public static IlluminantObserverPoco Create(StdIlluminant ill, StdObserver obs, bool specularIncluded)
    {
        return new IlluminantObserverPoco
        {
            Illuminant = ill,
            Observer = obs,
            SpecularIncluded = specularIncluded
        };
    }
}

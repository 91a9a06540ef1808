using System.Collections.Generic;

namespace Konicaminolta;

/// <summary>Stand-in for the SDK's measured data of one data form: the spectrum and the gloss value.</summary>
public class SpecData
{
    public List<double> Spec { get; set; }
    public double Gloss { get; set; }
}

using System.Collections.Generic;

namespace Konicaminolta;

/// <summary>
/// Stand-in for the SDK's tolerance of one tolerance id: upper and lower limit, each with an
/// enable flag (1 = set).
/// </summary>
public class ToleranceParam
{
    public int Upper_enable;
    public double Upper_value;
    public int Lower_enable;
    public double Lower_value;
}

/// <summary>Stand-in for the SDK's tolerances of a target, keyed by tolerance id.</summary>
public class ToleranceData
{
    public Dictionary<int, ToleranceParam> Tolerance { get; set; } = new Dictionary<int, ToleranceParam>();
}

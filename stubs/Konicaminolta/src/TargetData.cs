using System;
using System.Collections.Generic;

namespace Konicaminolta;

/// <summary>
/// Stand-in for the older SDK's stored target (standard): its spectra per irradiation direction,
/// the groups it belongs to, its name, date, measuring area and gloss.
/// </summary>
public class TargetData
{
    public DataForm DataForm { get; set; }
    public Dictionary<IrradiationDirection, List<List<double>>> Data { get; set; } =
        new Dictionary<IrradiationDirection, List<List<double>>>();
    public List<int> Group { get; set; } = new List<int>();
    public string Name { get; set; }
    public DateTime Date { get; set; }
    public MeasCondMode Mode { get; set; }
    public MeasArea Area { get; set; }
    public double Gloss { get; set; }
}

/// <summary>
/// Stand-in for the older SDK's stored sample: its spectrum, the number of the target it was
/// measured against, its name, date and measuring area.
/// </summary>
public class SampleData
{
    public DataForm DataForm { get; set; }
    public SpecData Data { get; set; }
    public int relation_target { get; set; }
    public string Name { get; set; }
    public DateTime Date { get; set; }
    public MeasArea Area { get; set; }
}

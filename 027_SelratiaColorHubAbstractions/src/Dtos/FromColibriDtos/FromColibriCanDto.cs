/*
 * Describes a can by name and source id, with Nominal, Prefilled, Max and Min quantities, one Unit
 * value and a list of its components.
 */
using Selratia.ColorHub.Abstractions.Enums;

namespace Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;

public class FromColibriCanDto(
    string name,
    Guid sourceId,
    double nominal,
    double prefilled,
    double max,
    double min,
    UnitDtoEnum unit,
    IList<FromColibriCanComponentDto> components)
{
    public string Name { get; set; } = name;
    public Guid SourceId { get; set; } = sourceId;
    /// <summary>
    /// These four quantities are plain doubles, and nothing here checks that Min, Nominal and Max
    /// are in order.
    /// </summary>
    public double Nominal { get; set; } = nominal;
    public double Prefilled { get; set; } = prefilled;
    public double Max { get; set; } = max;
    public double Min { get; set; } = min;
    public UnitDtoEnum Unit { get; set; } = unit;
    public IList<FromColibriCanComponentDto> Components { get; set; } = components;
}

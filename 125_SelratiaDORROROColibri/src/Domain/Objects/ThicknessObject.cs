/*
 * Mutable data record describing a thickness setting, with units kept as strings. Speed, plate
 * thickness and modification date are nullable, while Thickness and CreationDate default to 0 and
 * DateTime.MinValue when unset.
 */
using System;

namespace Selratia.DORRORO.Colibri.Domain.Objects;

public class ThicknessObject
{
    public string? AniloxRollerId { get; set; }
    public string? Name { get; set; }
    public string? Info { get; set; }
    public string? ThicknessUnit { get; set; }
    public double Thickness { get; set; }
    public double? Speed { get; set; }
    public string? SpeedUnit { get; set; }
    public string? PlateThicknessUnit { get; set; }
    public double? PlateThickness { get; set; }
    public string? PlateInfo { get; set; }
    public string? TapeInfo { get; set; }
    public DateTime CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
}

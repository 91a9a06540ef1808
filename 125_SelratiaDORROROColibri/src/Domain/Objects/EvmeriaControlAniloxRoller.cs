/*
 * Mutable data holder for one anilox roller: ids, name, press and print unit, supplier, line and
 * volume figures each paired with a unit string, and creation/modification times.
 */
namespace Selratia.DORRORO.Colibri.Domain.Objects;

public class EvmeriaControlAniloxRoller
{
    public string AniloxRollerId { get; set; }
    public string Name { get; set; }
    public string PrintingPressId { get; set; }
    /// <summary>
    /// Null when no print unit is set.
    /// </summary>
    public int? PrintUnitNumber { get; set; }
    public string Supplier { get; set; }
    public string SupplierId { get; set; }
    public string LinesUnit { get; set; }
    public double Lines { get; set; }
    public string VolumeUnit { get; set; }
    public double Volume { get; set; }
    public DateTime CreationDate { get; set; }
    /// <summary>
    /// Null until the roller has been modified.
    /// </summary>
    public DateTime? ModificationDate { get; set; }
}

/*
 * Describes a can by id and name, with nullable colorant sets and unit. Prefilled, nominal and
 * capacity are non-nullable doubles, so they read 0 when unset.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class CanDetailDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public List<ColorantSetDetailDto>? ColorantSet { get; set; }
    public string? Unit { get; set; }
    public double Prefilled { get; set; }
    public double Nominal { get; set; }
    public double Capacity { get; set; }
    public DateTime? CreationDate { get; set; }
    public DateTime? ModificationDate { get; set; }
    public string? UserModified { get; set; }
}

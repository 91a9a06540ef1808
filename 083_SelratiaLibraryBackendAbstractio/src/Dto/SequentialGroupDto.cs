/*
 * Named group with an integer type code and a position among groups, holding parallel templates.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class SequentialGroupDto
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public int Type { get; set; }

    public int GroupOrder { get; set; }

    /// <summary>
    /// Nullable, so null and an empty list are distinct states.
    /// </summary>
    public List<ParallelTemplateDto>? ParallelTemplates { get; set; }
}

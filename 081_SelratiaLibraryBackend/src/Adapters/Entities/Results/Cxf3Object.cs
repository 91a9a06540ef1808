/*
 * Holds a named colour object with CIE L*a*b* values and a preview string. The extensions copy it
 * field for field onto Cxf3ObjectDto, either for one object or for a whole sequence.
 */
using Selratia.Library.Backend.Abstractions.Dto;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class Cxf3Object
{
    public string Name { get; set; }
    public string Id { get; set; }
    public string? Comment { get; set; }
    public string ColorPreview { get; set; }
    public double? CieL { get; set; }
    public double? CieA { get; set; }
    public double? CieB { get; set; }
    public DateTime? CreationDate { get; set; }
}

public static class Cxf3ObjectMappingExtensions
{
    public static Cxf3ObjectDto ToDto(this Cxf3Object source)
    {
        return new Cxf3ObjectDto
        {
            Name = source.Name,
            Id = source.Id,
            Comment = source.Comment,
            ColorPreview = source.ColorPreview,
            CieL = source.CieL,
            CieA = source.CieA,
            CieB = source.CieB,
            CreationDate = source.CreationDate
        };
    }

    /// <summary>
    /// Runs eagerly and builds the full list at once. An empty sequence gives an empty list, and a
    /// null element throws when ToDto reads its fields.
    /// </summary>
    public static List<Cxf3ObjectDto> ToDto(this IEnumerable<Cxf3Object> sources)
    {
        return sources.Select(s => s.ToDto()).ToList();
    }
}


/*
 * Template for creating standards: name, substrate, memo, audit fields and custom properties,
 * without any colour values.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class StandardTemplateDto
{
    public Guid Oid { get; set; }

    public string? Name { get; set; }

    public SubstrateDetailDto? Substrate { get; set; }

    public string? Memo { get; set; }

    public DateTime CreationDate { get; set; }

    public DateTime? ModificationDate { get; set; }
   
    public string? UserModified { get; set; }

    public List<CustomPropertyDto>? CustomProperties { get; set; }
}

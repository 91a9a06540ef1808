/*
 * Pairs a template's object id with its nullable name.
 */
namespace Selratia.Library.Backend.Abstractions.Dto;

public class ParallelTemplateDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
}

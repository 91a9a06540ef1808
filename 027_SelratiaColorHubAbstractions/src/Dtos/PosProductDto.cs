/*
 * Identifies a product by id and name, together with the ProductTemplateOid and name of its
 * template.
 */
namespace Selratia.ColorHub.Abstractions.Dtos;

public class PosProductDto
{
    /// <summary>
    /// Chains to the full constructor with Guid.Empty ids and empty names, so no string starts
    /// null.
    /// </summary>
    public PosProductDto() : this(Guid.Empty, "", Guid.Empty, "")
    {
    }

    public PosProductDto(Guid id, string name, Guid productTemplateOid, string templateName)
    {
        Id = id;
        Name = name;
        ProductTemplateOid = productTemplateOid;
        TemplateName = templateName;
    }

    public Guid Id { get; set; }
    public Guid ProductTemplateOid { get; set; }
    public string Name { get; set; }

    public string TemplateName { get; set; }
}

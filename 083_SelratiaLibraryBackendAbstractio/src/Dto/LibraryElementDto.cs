/*
 * Names a library element by id, name, preview and type, all supplied through one constructor.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class LibraryElementDto
{
    /// <summary>
    /// Copies each argument straight into its property; the properties stay settable afterward, and
    /// there is no parameterless constructor.
    /// </summary>
    public LibraryElementDto(Guid oid, string? name, string? colorPreview, LibraryElementTypeEnum elementType)
    {
        ElementOid = oid;
        ElementName = name;
        ElementColorPreview = colorPreview;
        ElementType = elementType;
    }

    public Guid ElementOid { get; set; }
    public string? ElementName { get; set; }
    public string? ElementColorPreview { get; set; }
    public LibraryElementTypeEnum ElementType { get; set; }
}

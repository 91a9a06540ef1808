/*
 * Forms a folder tree: each node nests child nodes and may name its parent by id.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Dto;

public class FolderNodeDto
{
    public Guid Oid { get; set; }
    public string? Name { get; set; }
    public FolderTypeDtoEnum FolderType { get; set; }
    public List<FolderNodeDto>? Children { get; set; }
    public Guid? ParentOid { get; set; }
}

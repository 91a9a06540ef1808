/*
 * One node of a folder tree: it points up through ParentOid and down through an optional Children
 * list, and carries its folder type.
 */
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Adapters.Entities.Results;

public class FolderNode
{
	public Guid Oid { get; set; }
	public string Name { get; set; }
	public IList<FolderNode>? Children { get; set; }
	public FolderTypeEnum FolderType { get; set; }
	public Guid? ParentOid { get; set; }
}

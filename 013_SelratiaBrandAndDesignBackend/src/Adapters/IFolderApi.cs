/*
 * Lists folders the given user groups can access, either as Oids or as Oid-name pairs.
 */
namespace Selratia.BrandAndDesign.Backend.Adapters;

public interface IFolderApi
{
    Task<List<Guid>> AccessibleFolderOidsAsync(IList<Guid> userGroupOids, CancellationToken ct);
    Task<List<(Guid FolderOid, string FolderName)>> AccessibleFolderOidsWithNamesAsync(IList<Guid> userGroupOids, CancellationToken ct);
}

using Selratia.Domain.Constants;

namespace Selratia.Domain.Tuples;

public class FolderPathCacheKey
{
	public FolderPathCacheKey(Guid folderOid, FolderType.FolderTypeEnum folderTypeEnum)
	{
		FolderOid = folderOid;
		FolderTypeEnum = folderTypeEnum;
	}

	public Guid FolderOid { get; }

	public FolderType.FolderTypeEnum FolderTypeEnum { get; }

	/// <summary>
	/// Only the folder id feeds the hash. Equals is not overridden, so two keys match only if they
	/// are the same instance.
	/// </summary>
	public override int GetHashCode()
	{
		return FolderOid.GetHashCode();
	}
}

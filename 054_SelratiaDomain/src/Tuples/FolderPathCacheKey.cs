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
	/// Only the folder id feeds the hash. Two keys are equal when both the folder id and the
	/// folder type match.
	/// </summary>
	public override int GetHashCode()
	{
		return FolderOid.GetHashCode();
	}

	public override bool Equals(object? obj)
	{
		return obj is FolderPathCacheKey other
			&& FolderOid == other.FolderOid
			&& FolderTypeEnum == other.FolderTypeEnum;
	}
}

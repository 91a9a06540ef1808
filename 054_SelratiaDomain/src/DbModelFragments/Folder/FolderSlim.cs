/*
 * Wraps an AbstractFolder as a read-only view of its Oid, name and folder type, each read live
 * from the folder on every access.
 */
using System;
using System.Runtime.CompilerServices;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.DbModelFragments.Folder;

public class FolderSlim 
{
    AbstractFolder Folder { get; }

    public Guid FolderOid => Folder.Oid;

    public string FolderName => Folder.Name;

    public Constants.FolderType.FolderTypeEnum FolderType => Folder.FolderType;

    private FolderSlim(AbstractFolder  folder)
    {
        Folder = folder;
    }

    /// <summary>
    /// The only way to build one, because the constructor is private.
    /// </summary>
    public static FolderSlim Create(AbstractFolder folder)
    {
        return new FolderSlim(folder);
    }

    public AbstractFolder GetUnderLyingFolderForSerializationOnly() => Folder;
}

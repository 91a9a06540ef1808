/*
 * Builds a Folder tree from a LibraryFolder by copying Oid, Name, FolderType and ParentFolderOid,
 * then recursively converting each real child folder.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Framework.Collections;

namespace Selratia.Domain.DbEntities.FolderAggregate;

public partial class Folder
{
    public static Folder Create(LibraryFolder libraryFolder)
    {
        if (libraryFolder == null) return null;

        var newFolder = new Folder
        {
            Oid = libraryFolder.Oid,
            Name = libraryFolder.Name,
            FolderType = libraryFolder.FolderType,
            ParentFolderOid = libraryFolder.ParentFolderOid,
        };
        
        // A null RealChildFolders yields a folder with no children; otherwise each child is
        // converted by this same method.
        newFolder.AbstractChildFolders.AddRange((libraryFolder.RealChildFolders == null ? [] : libraryFolder.RealChildFolders.Select(c => Folder.Create(c)).ToList<AbstractFolder>()));

        return newFolder;
    }
}

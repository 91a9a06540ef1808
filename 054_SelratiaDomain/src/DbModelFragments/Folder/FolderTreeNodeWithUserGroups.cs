/*
 * Builds an eager tree of nodes that mirrors an AbstractFolder hierarchy. Each node keeps its
 * folder, its parent's slash-delimited path and the user group Oids copied at construction. Create
 * recurses through AbstractChildFolders, handing each child a path that ends with its parent's
 * name. Name lookups go one level at a time through GetChildByName, and TraversePath chains them
 * down a list of segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Framework;

namespace Selratia.Domain.DbModelFragments.Folder;

public class FolderTreeNodeWithUserGroups 
{
    AbstractFolder Folder { get; }
        
    public Guid FolderOid => Folder.Oid;
    public List<Guid> UserGroups { get; }
        
    public List<FolderTreeNodeWithUserGroups> Childs { get; }
        
    public string Path { get; }
        
    /// <summary>
    /// A root built by Create has Path "", so a root named A gives "/A", and its child B has Path
    /// "/A" and FullPath "/A/B".
    /// </summary>
    public string FullPath => $"{Path}{PathDelimiter}{FolderName}";

    public string FolderName => Folder.Name;

    public Constants.FolderType.FolderTypeEnum FolderType => Folder.FolderType;

    private FolderTreeNodeWithUserGroups(AbstractFolder folder, string path, List<FolderTreeNodeWithUserGroups> children)
    {
        Folder = folder;
        Path = path;
        Childs = children;
        // ToList copies the Oids, so later changes to the folder's UserGroupFolder are not seen by
        // this node.
        UserGroups = Folder.UserGroupFolder.Select(i => i.ColibriUserGroupOid).ToList();
    }

    public const char PathDelimiter = '/';

    public IEnumerable<FolderTreeNodeWithUserGroups> Traverse() =>
        new List<FolderTreeNodeWithUserGroups>() { this }.Traverse(f => f.Childs);

    public static FolderTreeNodeWithUserGroups Create(AbstractFolder folder)
    {
        return Create(folder, "");
    }

    private static FolderTreeNodeWithUserGroups Create(AbstractFolder folder, string path)
    {
        var folderPath = path + PathDelimiter + folder.Name;
        var childs =
            folder.AbstractChildFolders.Select(f => Create(f, folderPath))
                .ToList();
        return new FolderTreeNodeWithUserGroups(folder, path, childs);
    }

    public FolderTreeNodeWithUserGroups? GetChildByName(String name)
    {
        return Childs.FirstOrDefault(c => string.Equals(c.FolderName, RemoveLeadingSlash(name), StringComparison.InvariantCultureIgnoreCase));
    }
        
    public void AddChildFolder(Selratia.Domain.DbEntities.FolderAggregate.Folder folder)
    {
        // Only the underlying folder changes. Childs was fixed at creation and gains no node, so
        // Traverse and name lookups skip this folder until a new tree is created.
        Folder.AbstractChildFolders.Add(folder);
        folder.SetParentFolder(Folder);

    }

    public IEnumerable<FolderTreeNodeWithUserGroups> TraversePath(List<string> path)
    {
        var currentNode = this;
        // An empty list throws here from First(). If the first segment names this node, the node
        // is yielded and the segment dropped; otherwise every segment is looked up starting from
        // this node's children.
        var firstPath = path.First();
        if (string.Equals(FolderName, RemoveLeadingSlash(firstPath),
                StringComparison.InvariantCultureIgnoreCase))
        {
            path = path.GetRange(1, path.Count - 1);
            yield return currentNode;
        }

        foreach (var p in path)
        {
            currentNode = currentNode.GetChildByName(p);
            yield return currentNode;
        }
    }

    public static string RemoveLeadingSlash(string folderPath)
    {
        // Strips at most one slash, so "//a" becomes "/a"; null and empty strings come back
        // unchanged.
        if (!string.IsNullOrEmpty(folderPath) && folderPath[0] == '/')
        {
            folderPath = folderPath.Substring(1);
        }
        return folderPath;
    }

    public Selratia.Domain.DbEntities.FolderAggregate.AbstractFolder GetUnderLyingFolderForSerializationOnly() => Folder;
}

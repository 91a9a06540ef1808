namespace Selratia.Domain.Tuples;

/// <summary>
/// Value 1 is obsolete but keeps its number, so stored values 0 and 2 still map correctly.
/// </summary>
public enum FolderCreationGroupInheritanceEnum
{
    UseOnlyDefaultFolderAccessGroup = 0,
    
    [System.Obsolete("Don't use any longer!")]
    TakeGroupsFromParent = 1,
    
    IntersectionOfOwnGroupsAndGroupsFromParent = 2,
    GroupAdminInheritance,
    TakeDefaultGroupAsFallback, TakeAllGroups, NONE,
    OVERWRITE_ALL, InheritHumanUserGroups,
}

/*
 User: Group A, B
    Folder => Only Default Folder Access Group
 User's Session: Group B => Folder Group B

 Parent Folder: Group B, C
 User: Group B
    Take Groups From Parent => Folder Group B, C
 User's Session: Group B => Folder Group B, C
 */

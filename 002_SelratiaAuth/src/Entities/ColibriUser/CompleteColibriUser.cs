/*
 * Immutable user with name, language code, groups and default group Guids. The folder access
 * default is always present; the ink match and evaluation defaults may be absent.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Auth.Entities.ColibriUser;

public class CompleteColibriUser
{
    public string Name { get; }
    public string LanguageCode { get; }
    public IReadOnlyList<ColibriUserGroup> Groups { get; }
    public Guid FolderAccessDefaultGroup { get; }
    public Guid? InkMatchDefaultGroup { get; }
    public Guid? EvaluationDefaultGroup { get; }

    public CompleteColibriUser(
        string name,
        string languageCode,
        IEnumerable<ColibriUserGroup> groups,
        Guid folderAccessDefaultGroup,
        Guid? inkMatchDefaultGroup = null,
        Guid? evaluationDefaultGroup = null)
    {
        InkMatchDefaultGroup = inkMatchDefaultGroup;
        EvaluationDefaultGroup = evaluationDefaultGroup;
        Name = name;
        LanguageCode = languageCode;
        FolderAccessDefaultGroup = folderAccessDefaultGroup;
        // The groups sequence is copied into a new list, so the user's group list cannot change
        // afterwards; null throws.
        Groups = new List<ColibriUserGroup>(groups);
    }
}

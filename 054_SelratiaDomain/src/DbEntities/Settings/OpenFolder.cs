/*
 * Recursive open-folder node: ChildFolders maps each child Guid to its own node and starts empty.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Domain.DbEntities.Settings;

public class OpenFolder
{
    [ModelProperty(PropertyAlias = "ChFo")]
    public Dictionary<Guid, OpenFolder> ChildFolders { get; set; } = new();
}

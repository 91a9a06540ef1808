/*
 * Request model naming a parent folder GUID and a list of user-group GUIDs, each tagged with a
 * short ModelProperty alias.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class ChildFoldersParameters
    {
        [ModelProperty(PropertyAlias = "UsGr")]
        public List<Guid> UserGroups { get; set; }

        [ModelProperty(PropertyAlias = "PaFo")]
        public Guid ParentFolderOid { get; set; }
    }
}

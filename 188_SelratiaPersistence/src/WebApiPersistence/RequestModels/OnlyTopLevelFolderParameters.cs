/*
 * Request model naming user-group GUIDs and one folder type, not a list of types, tagged with the
 * ModelProperty aliases UsGr and FoTy.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;
using static Selratia.Domain.Constants.FolderType;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class OnlyTopLevelFolderParameters
    {
        [ModelProperty(PropertyAlias = "UsGr")]
        public List<Guid> UserGroups { get; set; }

        [ModelProperty(PropertyAlias = "FoTy")]
        public FolderTypeEnum FolderTypeEnum { get; set; }
    }
}

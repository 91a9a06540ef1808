/*
 * Request model listing parent folder GUIDs, a depth and a flag to exclude custom properties;
 * ModelProperty gives each the short alias PaFo, De or ExCu.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class LibraryFolderWithChildFoldersParameters
    {
        [ModelProperty(PropertyAlias = "PaFo")]
        public IList<Guid> ParentFolderOids { get; set; }

        [ModelProperty(PropertyAlias = "De")]
        public int Depth { get; set; }

        [ModelProperty(PropertyAlias = "ExCu")]
        public bool ExcludeCustomProperties { get; set; }
    }
}

/*
 * Request model listing parent folder GUIDs and a flag to exclude custom properties, tagged with
 * the ModelProperty aliases PaFo and ExCu.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.Abstractions;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class LibraryFolderByParentParameters
    {
        [ModelProperty(PropertyAlias = "PaFo")]
        public IList<Guid> ParentFolderOids { get; set; }

        [ModelProperty(PropertyAlias = "ExCu")]
        public bool ExcludeCustomProperties { get; set; }
    }
}

/*
 * Request model naming a folder Oid and a level count, tagged with the ModelProperty aliases Oid
 * and NuLe.
 */
using System;
using Selratia.Domain.Abstractions;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class FolderTreeWithUserGroupsRequestData
    {
        [ModelProperty(PropertyAlias = "Oid")]
        public Guid Oid { get; set; }

        [ModelProperty(PropertyAlias = "NuLe")]
        public int NumLevels { get; set; }

    }
}

/*
 * Request model holding one folder Oid, tagged with the ModelProperty alias Oid.
 */
using Selratia.Domain.Abstractions;
using System;

namespace Selratia.Persistence.WebApiPersistence.RequestModels
{
    public class FolderSlimParameters
    {
        [ModelProperty(PropertyAlias = "Oid")]
        public Guid Oid { get; set; }
    }
}

/*
 * Guid-keyed entity with a nullable, settable parent folder key.
 */
using Selratia.Domain.Abstractions.Interfaces;
using System;

namespace Selratia.Domain.Interfaces.Domain;

public interface IEntityWithParentFolderOid: IEntity<Guid>
{
    Guid? FolderOid { get; set; }
}

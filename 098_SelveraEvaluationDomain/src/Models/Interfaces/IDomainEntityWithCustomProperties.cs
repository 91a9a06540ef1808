/*
 * Declares an entity that exposes its oid, its custom-property entity type and a settable
 * string-to-string dictionary of custom properties.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;
using System;
using System.Collections.Generic;
namespace Selvera.Evaluation.Domain.Models.Interfaces;
public interface IDomainEntityWithCustomProperties
{
    Guid GetOid();
    CustomPropertyEntityTypeEnum EntityType { get; }
    Dictionary<string, string> CustomProperties { get; set; }
}

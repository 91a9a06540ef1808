using System.ComponentModel.DataAnnotations;

namespace Selratia.BrandAndDesign.Backend.Domain.Shared.Interfaces;

/// <summary>
/// Defines the contract for entities
/// </summary>
public interface IEntity
{
    /// <summary>
    /// OID of the entity
    /// </summary>
    [Required]
    Guid Oid { get; }
    
    /// <summary>
    /// Creation date
    /// </summary>
    [Required]
    DateTime CreatedAt { get; }
}

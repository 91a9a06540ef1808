/*
 * Refers to a substrate only by its Guid; record equality compares that id.
 */
namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SubstrateReferenceDto(Guid SubstrateOid);

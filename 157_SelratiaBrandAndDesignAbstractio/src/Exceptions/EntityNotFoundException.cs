/*
 * Reports any entity missing by oid, as HTTP 404 with code BD16.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class EntityNotFoundException : HttpException
{
    public EntityNotFoundException(Guid entityOid) : base($"Entity with Oid '{entityOid}' not found in the system", 404, ErrorCode.BD16)
    {
    }
}

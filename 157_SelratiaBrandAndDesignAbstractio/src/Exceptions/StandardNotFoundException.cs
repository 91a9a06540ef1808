/*
 * Reports a missing standard by oid, as HTTP 400 with code BD15.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class StandardNotFoundException : HttpException
{
    public StandardNotFoundException(Guid standardOid) : base($"Standard with Oid '{standardOid}' not found in DB", 400, ErrorCode.BD15)
    {
    }
}

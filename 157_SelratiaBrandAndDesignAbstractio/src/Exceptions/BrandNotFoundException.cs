/*
 * Reports a missing brand by oid, as HTTP 400 with code BD7.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class BrandNotFoundException : HttpException
{
    public BrandNotFoundException(Guid brandOid) : base($"Brand with Oid '{brandOid}' not found", 400, ErrorCode.BD7)
    {
    }
}

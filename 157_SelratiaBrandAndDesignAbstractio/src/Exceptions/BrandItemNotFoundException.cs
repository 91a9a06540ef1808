/*
 * Reports a missing brand item by oid, as HTTP 400 with code BD6.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class BrandItemNotFoundException: HttpException
{
    public BrandItemNotFoundException(Guid brandItemOid) : base($"BrandItem with Oid {brandItemOid} not found", 400, ErrorCode.BD6)
    {
    }
}

/*
 * Reports that a brand is already a sub-brand, as HTTP 400 with code BD1.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class CantAddBrandToSubBrandException : HttpException
{
    public CantAddBrandToSubBrandException(Guid brandOid) : base($"Brand with Oid '{brandOid}' is already a sub-brand.", 400, ErrorCode.BD1)
    {
    }
}

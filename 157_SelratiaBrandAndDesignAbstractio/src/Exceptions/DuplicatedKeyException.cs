/*
 * Reports an entity already stored in the database, as HTTP 409 with code BD2.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class DuplicatedKeyException : HttpException
{
    public DuplicatedKeyException() : base("Entity was already added in the database", 409, ErrorCode.BD2)
    {
    }
}

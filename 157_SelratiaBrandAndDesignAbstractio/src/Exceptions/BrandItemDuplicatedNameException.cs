/*
 * Reports a brand item name that already exists, as HTTP 409 with code BD20.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class BrandItemDuplicatedNameException : HttpException
{
    public BrandItemDuplicatedNameException(string name) : base($"Name already exists: '{name}'", 409, ErrorCode.BD20)
    {
    }
}

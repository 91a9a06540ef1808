/*
 * Reports a sub-brand name already used in its brand, as HTTP 409 with code BD19.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class SubBrandDuplicatedNameException : HttpException
{
    public SubBrandDuplicatedNameException(string name) : base($"Name already exists: '{name}'", 409, ErrorCode.BD19)
    {
    }
}

/*
 * Reports a duplicate name as HTTP 409, code BD17; a null or empty name is left out of the
 * message.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class DuplicatedNameException : HttpException
{
    public DuplicatedNameException(string name) : base(string.IsNullOrEmpty(name) ? "Name already exists" : $"Name already exists: '{name}'", 409, ErrorCode.BD17)
    {
    }
}

/*
 * Reports an unsupported image extension, as HTTP 400 with code BD10.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions;

public class ExtensionNotSupportedException : HttpException
{
    public ExtensionNotSupportedException(string extension) : base($"Extension {extension} not supported", 400, ErrorCode.BD10)
    {
    }
}

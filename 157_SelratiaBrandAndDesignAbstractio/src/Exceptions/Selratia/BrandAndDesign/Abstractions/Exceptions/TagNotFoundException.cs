/*
 * Reports a missing tag as HTTP 404, code BD21; global:: skips the nested Selratia namespace this
 * file declares.
 */
namespace Selratia.BrandAndDesign.Abstractions.Exceptions.Selratia.BrandAndDesign.Abstractions.Exceptions;

public class TagNotFoundException : HttpException
{
    public TagNotFoundException(string tag) : base($"Tag {tag} Not found", 404, global::Selratia.BrandAndDesign.Abstractions.Exceptions.ErrorCode.BD21)
    {
    }
}

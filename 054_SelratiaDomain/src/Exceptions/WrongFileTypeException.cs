/*
 * User-facing error whose Reason inserts the rejected file type into a localized template.
 */
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class WrongFileTypeException : UserFriendlyException
{
    private readonly string fileType;

    public WrongFileTypeException(string fileType)
    {
        // The file type passes Check.ArgumentNullCheck before it is stored.
        Check.ArgumentNullCheck(fileType, nameof(fileType));
        this.fileType = fileType;
    }

    public override string Reason => string.Format(LiteralsResx.WrongFileFormat0, fileType);
}

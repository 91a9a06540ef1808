/*
 * User-facing error whose Reason inserts the missing file name into a localized template on each
 * read.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class MissingFileException(string fileName) : UserFriendlyException
{
    public override string Reason => string.Format(LiteralsResx.MissingFile0, FileName);

    private string FileName { get; } = fileName;
}

/*
 * User-facing error whose Reason inserts the rejected file name into a localized template, rebuilt
 * on each read.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class InvalidBacPacFileException(string fileName) : UserFriendlyException
{
    public override string Reason => string.Format(LiteralsResx.InvalidBacPacFile0, FileName);

    private string FileName { get; } = fileName;
}

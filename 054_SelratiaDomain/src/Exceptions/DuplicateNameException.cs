/*
 * User-facing error whose Reason is a localized text followed by the offending name in
 * parentheses.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class DuplicateNameException(string name) : UserFriendlyException
{
    private string Name { get; } = name;

    public override string Reason => LiteralsResx.NAME_ALREADY_EXIST + " (" + Name + ")";
}

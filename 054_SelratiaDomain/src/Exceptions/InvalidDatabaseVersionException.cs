/*
 * User-facing error whose Reason is a fixed localized incompatible-database-version text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class InvalidDatabaseVersionException : UserFriendlyException
{
    public override string Reason => LiteralsResx.IncompatibleDatabaseVersion;
}

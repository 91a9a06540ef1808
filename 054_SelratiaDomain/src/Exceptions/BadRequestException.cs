/*
 * User-facing error whose Reason joins a localized prefix, a colon and the caller's message.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class BadRequestException(string errorMessage) : UserFriendlyException
{
    public override string Reason => LiteralsResx.BadRequest + ": " + errorMessage;
}

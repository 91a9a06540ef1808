/*
 * Permission error that replaces the general permission Reason with a more specific localized
 * text.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class CorrectionPermissionMissingException : NotEnoughPermissionsException
{
    public override string Reason => LiteralsResx.CorrectionPermissionMissing;
}

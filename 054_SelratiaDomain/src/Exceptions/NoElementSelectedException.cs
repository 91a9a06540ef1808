/*
 * User-facing error with a fixed localized Reason for an empty selection.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class NoElementSelectedException : UserFriendlyException
{
    public override string Reason => LiteralsResx.NoElementSelected;
}

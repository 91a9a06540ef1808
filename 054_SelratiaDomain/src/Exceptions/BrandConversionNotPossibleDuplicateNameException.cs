/*
 * User-facing error with a fixed localized Reason about duplicate names.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class BrandConversionNotPossibleDuplicateNameException : UserFriendlyException
{ 
    public override string Reason => LiteralsResx.DuplicateNamesExists;
}

/*
 * User-facing error whose Reason formats the missing ingredient's sku into a localized template.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class IngredientNotFoundException(string sku) : UserFriendlyException
{
    private string Sku { get; } = sku;

    public override string Reason => string.Format(LiteralsResx.Ingredient0NotFound, Sku);
}

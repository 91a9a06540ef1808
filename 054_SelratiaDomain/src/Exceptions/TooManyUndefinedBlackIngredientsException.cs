/*
 * User-facing error whose Reason formats the names of the black ingredients found into a localized
 * template.
 */
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class TooManyUndefinedBlackIngredientsException : UserFriendlyException
{
    private readonly string ingredientNames;

    public TooManyUndefinedBlackIngredientsException(string ingredientNames)
    {
        // The names pass Check.ArgumentNullCheck before being stored; the Reason text is rebuilt
        // on every read.
        Check.ArgumentNullCheck(ingredientNames, nameof(ingredientNames));
        this.ingredientNames = ingredientNames;
    }

    public override string Reason => string.Format(LiteralsResx.MoreThanOneBlackIngredientDetected0ButNoDefaultBlackDefined, ingredientNames);
}

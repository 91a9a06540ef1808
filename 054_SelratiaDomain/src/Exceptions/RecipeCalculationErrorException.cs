/*
 * Abstract base for recipe calculation errors; Reason returns Message by default, so subclasses
 * that override Message get the same Reason.
 */
using Selratia.Framework.Interfaces;

namespace Selratia.Domain.Exceptions;

public abstract class RecipeCalculationErrorException : ColibriException, IUserFriendlyException
{
    protected RecipeCalculationErrorException()
    {
    }

    protected RecipeCalculationErrorException(string message) : base(message)
    {
    }

    public virtual string Reason => Message;
}

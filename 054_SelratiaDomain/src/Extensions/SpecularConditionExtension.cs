/*
 * Copies the specular type from one specular condition onto another, changing the target in place
 * after Check.NullCheck has checked both arguments. Only SpecularTypeEnum is transferred.
 */
using Selratia.Domain.Interfaces.Domain;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.Extensions;

public static class SpecularConditionExtension
{
    public static void TakeOverSpecularCondition(
        this ISpecularCondition condition,
        ISpecularCondition toTakeOverCondition)
    {
        Check.NullCheck(condition, nameof(condition), nameof(TakeOverSpecularCondition));
        Check.NullCheck(toTakeOverCondition, nameof(toTakeOverCondition), nameof(TakeOverSpecularCondition));
        condition.SpecularTypeEnum = toTakeOverCondition.SpecularTypeEnum;
    }
}

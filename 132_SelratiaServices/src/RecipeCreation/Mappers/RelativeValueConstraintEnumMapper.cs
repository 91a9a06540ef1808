/*
 * Converts the DTO's relative-constraint baseline enum to the domain enum member with the same
 * name.
 */
using Selratia.Services.Concerns.Abstractions.DTOs.Recipe;
using ColorantSetAggregate = Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Services.RecipeCreation.Mappers;
public class RelativeValueConstraintEnumMapper
{
    public static ColorantSetAggregate.RelativeConstraintBaseLine MapDtoToDomain(RelativeConstraintBaselineType type)
    {
        // FFF and Sample map by name. Any other value, such as an undefined integer cast to the
        // enum, throws ArgumentOutOfRangeException with the value's text as the parameter name.
        return type switch
        {
            RelativeConstraintBaselineType.FFF => ColorantSetAggregate.RelativeConstraintBaseLine.FFF,
            RelativeConstraintBaselineType.Sample => ColorantSetAggregate.RelativeConstraintBaseLine.Sample,
            _ => throw new ArgumentOutOfRangeException(type.ToString())
        };
    }
}

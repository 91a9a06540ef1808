/*
 * Declares a parameterless creator for colorant-set-to-expert-group link entities on the shared
 * factory base.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Factory
{
	public interface IColorantSetExpertGroupFactory : IEntityFactoryBase<ColorantSet_ExpertGroup>
	{
        ColorantSet_ExpertGroup CreateColorantSet_ExpertGroup();
	}
}

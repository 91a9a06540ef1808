/*
 * Creates colormatch template data as a copy, as an empty record named and identified by the
 * caller, or from all its control states.
 */
using System;

using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;

namespace Selratia.Domain.Interfaces.Factory
{
	public interface IColormatchTemplateDataFactory : IEntityFactoryBase<ColormatchTemplateData>
	{
		ColormatchTemplateData Create(ColormatchTemplateData colormatchTemplateData);
        /// <summary>
        /// Takes only the template name and id.
        /// </summary>
        ColormatchTemplateData CreateEmpty(string templateName, Guid templateOid);
        /// <summary>
        /// Passes each control state separately, alongside the template and product template ids
        /// and the recipe save path.
        /// </summary>
        ColormatchTemplateData Create(Guid templateOid, string templateName, string recipeSavePath, Guid productTemplateOid, ColorantsControlState colorantsControlState, ColorantSetSelectionControlState colorantSetSelectionControlState, CustomPropertiesControlState customPropertiesControlState, ExpertSystemControlState expertSystemControlState, FormulationControlState formulationControlState, QualityControlState qualityControlState, RecipeControlState recipeControlState, StandardSelectionControlState standardSelectionControlState);
	}
}

/*
 * Builds ColormatchTemplateData entities. A full Create sets each of the twelve values on a blank
 * instance from the base factory, and a copy overload reads them from an existing entity.
 * CreateEmpty fills in a default save path, an empty product template id and newly constructed
 * control states.
 */
using Selratia.Domain.DbEntities.JobAggregate.ColormatchTemplateBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using System;

namespace Selratia.Biz.Factories.JobAggregate;
public class ColormatchTemplateDataFactory : EntityFactoryBase<ColormatchTemplateData>, IColormatchTemplateDataFactory
{
    /// <summary>
    /// Copies field by field from another ColormatchTemplateData through the full Create, so the
    /// argument order must match that Create's parameter list.
    /// </summary>
    public ColormatchTemplateData Create(
         ColormatchTemplateData colormatchTemplateData
    )
    {

        // The source must not be null, and its fields are read only after this check.
        Check.ArgumentNullCheck(colormatchTemplateData, nameof(colormatchTemplateData), nameof(ColormatchTemplateDataFactory.Create));

        return this.Create(
            colormatchTemplateData.TemplateOid,
            colormatchTemplateData.TemplateName,
            colormatchTemplateData.RecipeSavePath,
            colormatchTemplateData.ProductTemplateOid,
            colormatchTemplateData.ColorantsControlState,
            colormatchTemplateData.ColorantSetSelectionControlState,
            colormatchTemplateData.CustomPropertiesControlState,
            colormatchTemplateData.ExpertSystemControlState,
            colormatchTemplateData.FormulationControlState,
            colormatchTemplateData.QualityControlState,
            colormatchTemplateData.RecipeControlState,
            colormatchTemplateData.StandardSelectionControlState
        );
    }

    /// <summary>
    /// Only the name and id come from the caller; the product template id is Guid.Empty and each of
    /// the eight control states is a newly constructed default.
    /// </summary>
    public ColormatchTemplateData CreateEmpty(string templateName, Guid templateOid)
    {
        // The recipe save path is a fixed pattern whose angle-bracket tokens are stored here as
        // plain text, not expanded.
        return this.Create(
           templateOid,
           templateName,
           "/AutoSave/<Date,yyyy>/<Date,MM>/<Date,dd>/<Template>/<Standard>",
           Guid.Empty,
           new ColorantsControlState(),
           new ColorantSetSelectionControlState(),
           new CustomPropertiesControlState(),
           new ExpertSystemControlState(),
           new FormulationControlState(),
           new QualityControlState(),
           new RecipeControlState(),
           new StandardSelectionControlState()
           );
    }

    /// <summary>
    /// Assigns the arguments unchanged with no null or empty checks, so a null name, path or
    /// control state is stored as passed.
    /// </summary>
    public ColormatchTemplateData Create(
        Guid templateOid,
        string templateName,
        string recipeSavePath,
        Guid productTemplateOid,
        ColorantsControlState colorantsControlState,
        ColorantSetSelectionControlState colorantSetSelectionControlState,
        CustomPropertiesControlState customPropertiesControlState,
        ExpertSystemControlState expertSystemControlState,
        FormulationControlState formulationControlState,
        QualityControlState qualityControlState,
        RecipeControlState recipeControlState,
        StandardSelectionControlState standardSelectionControlState)
    {
        // Blank instance from the base factory's parameterless Create, which every overload of
        // this class reaches through this method.
        var colormatchTemplateData = this.Create();
        colormatchTemplateData.TemplateOid = templateOid;
        colormatchTemplateData.TemplateName = templateName;
        colormatchTemplateData.RecipeSavePath = recipeSavePath;
        colormatchTemplateData.ProductTemplateOid = productTemplateOid;
        colormatchTemplateData.ColorantsControlState = colorantsControlState;
        colormatchTemplateData.ColorantSetSelectionControlState = colorantSetSelectionControlState;
        colormatchTemplateData.CustomPropertiesControlState = customPropertiesControlState;
        colormatchTemplateData.ExpertSystemControlState = expertSystemControlState;
        colormatchTemplateData.FormulationControlState = formulationControlState;
        colormatchTemplateData.QualityControlState = qualityControlState;
        colormatchTemplateData.RecipeControlState = recipeControlState;
        colormatchTemplateData.StandardSelectionControlState = standardSelectionControlState;

        return colormatchTemplateData;
    }
}

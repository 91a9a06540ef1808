/*
 * Settings holder that exposes one EditRecipeSettingsModel as a model property.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class ColorQualityWizardRecipeSettings : ModelBase
{
    private EditRecipeSettingsModel? editRecipeSettingsModel;

    [ModelProperty(PropertyAlias = "EdReSeMo")]
    public EditRecipeSettingsModel EditRecipeSettingsModel
    {
        // Created lazily on read, so the getter never returns null, even after null is assigned.
        get => editRecipeSettingsModel ??= new EditRecipeSettingsModel();
        set => editRecipeSettingsModel = value;
    }
}

/*
 * Carries an already-loaded color quality template, the main view model and a folder type to
 * NewColorQualityFromTemplateCommand, letting it skip the repository lookup.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewColorQualityFromTemplateCommandParameters : OpenModelBaseEntityCommandParameters<ColorQuality>
{
    public NewColorQualityFromTemplateCommandParameters(ColorQuality colorQualityTemplateElement, IMainViewModel mainViewModel, FolderType folderType) : base(colorQualityTemplateElement, mainViewModel, folderType)
    {
    }
}

/*
 * Reports whether template shortcuts are allowed for the current user. It creates the matching
 * new-from-template command through the object factory and returns its IsEnabled value, so the
 * command's own enabling rules decide the answer.
 */
using Selratia.Ui.Commands;
using Selratia.Domain.Commands;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Utilities;

public class UserShortcutSettingsUiService(IObjectFactory objectFactory) : IUserShortcutSettingsUiService
{
    public bool ColorQualityTemplateShortcutsAllowedForCurrentUser()
    {
        var newColorQualityFromTemplateCommand = objectFactory.Create<NewColorQualityFromTemplateCommand>();
        return newColorQualityFromTemplateCommand.IsEnabled;
    }
    public bool RecipeShortcutsAllowedForCurrentUser()
    {
        var newRecipeFromTemplateCommand = objectFactory.Create<INewRecipeFromTemplateCommand>();
        return newRecipeFromTemplateCommand.IsEnabled;
    }
}

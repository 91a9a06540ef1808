/*
 * Registers the Windows client's service implementations with the dependency container, mapping
 * each interface to a concrete type and a lifetime. Most paste, restore and factory services are
 * singletons. The selection-form factories are registered through delegates that return each
 * factory's static Instance, so the container hands out that existing object instead of
 * constructing one. The three main-controller interfaces all resolve through the same call on the
 * main form. Scoped registrations give one instance per container scope.
 */
using Selratia.Biz.Interfaces;
using Selratia.Client.UI.IngredientVisibility;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.DataBrowser.SelectionForms;
using Selratia.DataBrowser.SelectionForms.BatchCalculator;
using Selratia.Database;
using Selratia.Framework.DependencyInjection;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Persistence.WinForms.Windows.BackupRestoreMigrate;

namespace Selratia;

public class C1WindowsBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        container.Register<IEnhancedNamePathFactory, EnhancedNamePathFactory>(LifeStyle.Singleton);

        container.Register<ISamplePaste, SamplePaste>(LifeStyle.Singleton);
        container.Register<IQcJobPaste, QcJobPaste>(LifeStyle.Singleton);
        container.Register<IRestoreLegacy, RestoreLegacy>(LifeStyle.Singleton);
            
        // No lifetime argument is given here or for IRecipeDsPaste, so these two use whatever
        // default the container applies.
        container.Register<IQcJobBeforeSaveHandlerFactory, QcJobBeforeSaveHandlerFactory>();
        container.Register<IIngredientVisibilityUiModelFactory, IngredientVisibilityUiModelFactory>(LifeStyle.Singleton);
        // The delegate runs at most once under the singleton lifetime, and it returns the
        // factory's own static Instance rather than a new object.
        container.Register<ITemplateSelectionFormFactory>(
            LifeStyle.Singleton,
            () => TemplateSelectionFormFactory.Instance
        );
        container.Register<IStandardSelectionFormFactory>(
            LifeStyle.Singleton,
            () => StandardSelectionFormFactory.Instance
        );
        container.Register<ISaveProductTemplateFormFactory>(
            LifeStyle.Singleton,
            () => SaveProductTemplateFormFactory.Instance
        );
        container.Register<IFolderSelectionFormFactory>(
            LifeStyle.Singleton,
            () => FolderSelectionFormFactory.Instance
        );
        container.Register<IRecipeSelectionFormFactory>(
            LifeStyle.Singleton, 
            () => RecipeSelectionFormFactory.Instance
        );
        // Transient with a delegate means every resolve calls GetMainController again, so
        // consumers get whatever the main form returns at that moment rather than a cached
        // controller.
        container.Register<IMainController>(
            LifeStyle.Transient,
            () => Client.ColibriMainForm.GetMainController()
        );
        container.Register<Domain.Interfaces.Biz.IToNewProductTemplateController>(
            LifeStyle.Transient,
            () => Client.ColibriMainForm.GetMainController()
        );
        container.Register<Domain.Interfaces.Ui.IMainControllerPoco>(
            LifeStyle.Transient,
            () => Client.ColibriMainForm.GetMainController()
        );
            
        // Registered by concrete type, so consumers ask for BacPacRestoreRunner itself, not an
        // interface.
        container.Register<BacPacRestoreRunner>(LifeStyle.Scoped);
        container.Register<Domain.Interfaces.Persistence.IClassicFolderDeletion, 
            ClassicFolderDeletion>(LifeStyle.Scoped);
        container.Register<IRecipeDsExportToClipboard, RecipeDsExportToClipboard>(LifeStyle.Scoped);
        container.Register<IRecipeDsPaste, RecipeDsPaste>();
        container.Register<SelratiaUserGroupService>(LifeStyle.Scoped);
    }
}

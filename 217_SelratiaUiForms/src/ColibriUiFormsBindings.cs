/*
 * Registers the Windows Forms implementations of UI services, commands, factories and view models
 * with the dependency injection container, mapping each interface to a concrete type. Commands and
 * the login view model are transient, so each resolution gets a new instance. Form factories and
 * most services are singletons shared for the container's life, and the dispatcher is scoped.
 * Three classes are registered under their own type rather than an interface, so consumers must
 * request them by that class.
 */
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Commands;
using Selratia.Domain.WinForms.Interfaces.Ui;
using Selratia.Domain.WinForms.Windows.Interfaces.Ui;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Emeas.Ui.Forms;
using Selratia.Emeas.Ui.Forms.Interfaces;
using Selratia.Ui.ColorQualityReportTemplateEditor.Service;
using Selratia.Ui.Commands;
using Selratia.Ui.Forms.ApplicationUtils;
using Selratia.Ui.Forms.Commands;
using Selratia.Ui.Forms.Dialogs;
using Selratia.Ui.Forms.Drawing;
using Selratia.Ui.Forms.Factories;
using Selratia.Ui.Forms.Login;
using Selratia.Ui.Forms.Services;
using Selratia.Ui.Forms.SingleReports;
using Selratia.Ui.Forms.Threading;
using Selratia.Ui.Forms.WindowsFolderSelection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Login.ViewModels;
using Selratia.Ui.SingleReports.Services;

namespace Selratia.Ui.Forms;

public class ColibriUiFormsBindings : ColibriDiBindings
{
    public override void Register(IContainer container)
    {
        // Transient, so each resolution builds a fresh view model or command and no state carries
        // over between uses.
        container.Register<LoginViewModel, RichClientLoginViewModel>(LifeStyle.Transient);
        container.Register<INewMasterStandardFromMeasurementCommand, NewMasterStandardFromMeasurementCommand>(LifeStyle.Transient);
        container.Register<INewMasterStandardFromTemplateFromMeasurementCommand, NewMasterStandardFromTemplateFromMeasurementCommand>(LifeStyle.Transient);
        container.Register<IRestartCommand, RestartCommand>(LifeStyle.Transient);
        container.Register<IWindowsServiceUserConfigurationCommand, WindowsServiceUserConfigurationCommand>(LifeStyle.Transient);
        container.Register<IWindowsServiceInstallationCommand, WindowsServiceInstallationCommand>(LifeStyle.Transient);
        container.Register<IWindowsServiceStatusCommand, WindowsServiceStatusCommand>(LifeStyle.Transient);
        container.Register<IOpenFilePathCommand, OpenFilePathCommand>(LifeStyle.Transient);
        container.Register<IEditColorQualityAsRecipeCommand, WindowsEditColorQualityAsRecipeCommand>(LifeStyle.Transient);
        // Factories are singletons: one instance serves every consumer, so any state a factory
        // keeps is shared by all of them.
        container.Register<IBatchCalculationMonitorFormFactory, BatchCalculationMonitorFormFactory>(LifeStyle.Singleton);
        container.Register<ICalcServerNodeControlFormFactory, CalcServerNodeControlFormFactory>(LifeStyle.Singleton);
        container.Register<IQcJobEditorFactory, QcJobEditorFactory>(LifeStyle.Singleton);
        container.Register<IColorQualityWizardFactory, ColorQualityWizardFactory>(LifeStyle.Singleton);
        container.Register<IEditIngredientCombiListWindowModelFactory, EditEditIngredientCombiListWindowModelFactory>(LifeStyle.Singleton);
        container.Register<IThicknessDefinitionEditorFormFactory, ThicknessDefinitionEditorFormFactory>(LifeStyle.Singleton);
        container.Register<IClassicMainFormFactory, ClassicMainFormFactory>(LifeStyle.Singleton);
        container.Register<ICustomPropertyEditorFormFactory, CustomPropertyEditorFormFactory>(LifeStyle.Singleton);
        container.Register<IMainFormFactory, MainFormFactory>(LifeStyle.Singleton);
        container.Register<IImportExportFormFactory, ImportExportFormFactory>(LifeStyle.Singleton);
        container.Register<IDataTransferFormFactory, DataTransferFormFactory>(LifeStyle.Singleton);
        // Registered under its own class type, so consumers depend on
        // ColorQualitySingleReportFactory directly rather than on an interface.
        container.Register<ColorQualitySingleReportFactory>(LifeStyle.Singleton);
        container.Register<IColorQualityReportTemplateWizardFactory, ColorQualityReportTemplateWizardFactory>(LifeStyle.Singleton);
        container.Register<ISaveFileDialog, WinFormsSaveFileDialog>(LifeStyle.Singleton);
        container.Register<ILiveViewFormFactory, LiveViewFormFactory>(LifeStyle.Singleton);
        container.Register<IErrorMessageDisplayer, ErrorMessageDisplayer>(LifeStyle.Singleton);
        container.Register<IOpenLiveViewWindowCommand, OpenLiveViewWindowCommand>(LifeStyle.Transient);
        container.Register<IPdfDialog, WinFormsPdfDialog>(LifeStyle.Singleton);
        container.Register<IWindowsFolderSelectionService, WindowsFolderSelectionService>(LifeStyle.Singleton);
        container.Register<IFileManager, WindowsFileExplorer>(LifeStyle.Singleton);
        container.Register<IColorClipboard, RichClientColorClipboard>(LifeStyle.Singleton);
        container.Register<ILogginViewModelModuleBindingsParams, RichClientLogginViewModelModuleBindingsParams>(LifeStyle.Singleton);
        container.Register<IPdfColorQualitySingleReportService, RichClientPdfColorQualitySingleReportService>(LifeStyle.Singleton);
        container.Register<IColibriClassicUi, ColibriClassicUi>(LifeStyle.Singleton);
        // Singleton, so every caller shares one PdfCreationRunner and with it the single child
        // process and its cached connection data.
        container.Register<PdfCreationRunner>(LifeStyle.Singleton);
        // Scoped because FormDispatcher captures the dispatcher of the thread that constructs it;
        // each scope gets the dispatcher of the thread that first resolves it there.
        container.Register<IDispatcher, FormDispatcher>(LifeStyle.Scoped);
        // Resolved by concrete type and transient, so each resolution creates a new form.
        container.Register<LiveViewForm>(LifeStyle.Transient);
        container.Register<IColibriFontFamilyService, ColibriFontFamilyServiceForWindows>(LifeStyle.Singleton);
    }
}

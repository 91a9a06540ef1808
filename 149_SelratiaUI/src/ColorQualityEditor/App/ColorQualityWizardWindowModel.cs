/*
 * Window model for the color quality wizard: Initialize starts the wizard on a new, empty color
 * quality and disposes the wizard view model when the window closes.
 */
using System.Threading.Tasks;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using ObriLin.Core.Serialization;
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.App;

public class ColorQualityWizardWindowModel : RamphastosWindowModel
{
    private readonly IObjectFactory objectFactory;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IWhiteLabelService whiteLabelService;
    
    public ColorQualityWizardWindowModel(IObjectFactory objectFactory,
        IColorQualityFactory colorQualityFactory,
        IWhiteLabelService whiteLabelService)
    {
        this.objectFactory = objectFactory;
        this.colorQualityFactory = colorQualityFactory;
        this.whiteLabelService = whiteLabelService;
    }

    protected override void Initialize()
    {
        WindowTitle = whiteLabelService.JobName();
        var colorQualityWizardMainViewModel = objectFactory.Create<ColorQualityWizardMainViewModel>();
        // The wizard starts from an empty color quality whose job type is Undefined.
        var cq = colorQualityFactory.CreateEmpty(Domain.Constants.JobTypeEnum.Undefined);
        // Initialize is synchronous, so the async setup runs on the thread pool and is waited on.
        // Task.Run keeps its continuations off the calling thread while Wait blocks it, and a
        // failure surfaces as an AggregateException.
        Task.Run(() => colorQualityWizardMainViewModel.InitializeAsync(cq, Domain.Constants.FolderType.ColorQuality, false, true))
            .Wait();
        RootViewModel = colorQualityWizardMainViewModel;
        // Subscribed after RootViewModel is set. OnClose never cancels the close; it only disposes
        // the root view model when that is still a ColorQualityWizardMainViewModel.
        Closing += OnClose;
    }

    private void OnClose(RamphastosCancelEventArgs args)
    {
        (RootViewModel as ColorQualityWizardMainViewModel)?.Dispose();
    }
}

/*
 * Window model for the color quality editor: Initialize titles the window with the white-label job
 * name, builds a ColorQualityMainViewModel from the ColorQuality set beforehand, and makes it the
 * root view model.
 */
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ColorQualityEditor.ViewModels;
using ObriLin.Core.Serialization;
using ObriLin.Core;

namespace Selratia.Ui.ColorQualityEditor.App;

public class ColorQualityWindowModel : RamphastosWindowModel
{
    private readonly IObjectFactory objectFactory;
    private readonly IWhiteLabelService whiteLabelService;

    public ColorQualityWindowModel(IObjectFactory objectFactory,
        IWhiteLabelService whiteLabelService)
    {
        this.objectFactory = objectFactory;
        this.whiteLabelService = whiteLabelService;
    }

    /// <summary>
    /// Write-only from outside and serialized for the session only; it must be set before
    /// Initialize, which passes it to Init.
    /// </summary>
    [RamphastosSerializeSessionOnly]
    public ColorQuality ColorQuality { 
        private get;
        set;
    }

    protected override void Initialize()
    {
        WindowTitle = whiteLabelService.JobName();
        var colorQualityMainViewModel = objectFactory.Create<ColorQualityMainViewModel>();
        // The out result of Init is discarded.
        colorQualityMainViewModel.Init(ColorQuality, out _);
        RootViewModel = colorQualityMainViewModel;
    }
}

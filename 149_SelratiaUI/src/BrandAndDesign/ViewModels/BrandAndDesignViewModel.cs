using System;
using System.Linq;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Localization;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using ObriLin.Core;
using ObriLin.Core.Routing;

namespace Selratia.Ui.BrandAndDesign.ViewModels;

/// <summary>
/// Hosts the external brand-and-design page and passes it settings; the route's only parameter
/// fills SelectedElements.
/// </summary>
[RamphastosRouting(Route)]
public class BrandAndDesignViewModel(IObjectFactory objectFactory)
    : ColibriViewModel, IWindowName, IRouting, IRoutingParams, IExternalSettingsInjectionProvider
{
    public const string BaseRoute = "BrandAndDesign";
    /// <summary>
    /// For example, with a parameter "logo" the route resolves to "BrandAndDesign/logo".
    /// </summary>
    public const string Route = $"{BaseRoute}/{{{nameof(SelectedElements)}}}";
    private ExternalSettingsInjectionDto? injectionDto;

    public string TryGetName() => string.Format(LiteralsResx.Z0AndDesign, CustomizedLiterals.Brand);

    public string GetRoute()
    {
        return $"main/{BaseRoute}/{SelectedElements}";
    }

    public string ExternalUrl => objectFactory.Create<IUserState>().GetSettingsDto().ExternalUrlBrandAndDesignFrontend;

    public string ExternalUrlLastPath => string.Empty;

    private string PlatformId => objectFactory.Create<IColibriPlatformProvider>().GetPlatformId() ?? string.Empty;

    private string ColibriMain => "/main/";

    private string selectedElements;

    /// <summary>
    /// Gets or sets the selected element of the brand and design.
    /// This is used as routing parameter.
    /// </summary>
    /// <value>
    /// The selected element of the brand and design.
    /// </value>
    public string SelectedElements
    {
        get => selectedElements;
        set => SetValue(ref selectedElements, value);
    }

    /// <summary>
    /// A trailing slash is trimmed so the page can join paths onto the backend URL without a double
    /// slash.
    /// </summary>
    private string BackendUrl => objectFactory.Create<IUserState>().GetSettingsDto().ExternalUrlBrandAndDesignBackend.TrimEnd('/');

    public string InjectionDtoJson
    {
        get
        {
            // Built once and cached until TriggerSettingsChange drops the cache.
            injectionDto ??= new ExternalSettingsInjectionDto(
                "1",
                BackendUrl,
                PlatformId,
                ColibriMain,
                RichClientAccessToken,
                "");
            return injectionDto.ToString()!;
        }
    }

    private string RichClientAccessToken => objectFactory.Create<IUserState>().ConcernJwt ?? "";

    public override RamphastosViewModel? ResolveRoutingChild(string baseRoute, params string[] routeArguments) => null;

    public void Set(params string[] routingArgs)
    {
        // Only the first routing argument is used; null or empty arguments give an empty
        // selection.
        SelectedElements = routingArgs?.FirstOrDefault() ?? "";
    }

    /// <summary>
    /// Drops the cached DTO and notifies the view that the settings should be injected again.
    /// </summary>
    public void TriggerSettingsChange()
    {
        injectionDto = null;
        OnPropertyChanged(nameof(InjectionDtoJson));
    }
}

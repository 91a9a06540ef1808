/*
 * View model for the ColorHub package tool page, routed under ColorHub with the selected elements
 * as its one route argument. Each time they are read, it takes the frontend and backend URLs,
 * platform id and access token from services created through the object factory. It packs these
 * values into a cached settings-injection DTO whose text is exposed as InjectionDtoJson.
 */
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.Abstractions.Dtos;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using ObriLin.Core.Files;
using ObriLin.Core.Routing;
using ObriLin.Core.Serialization;
using ObriLin.Core;

namespace Selratia.Ui.ColorHubPackageTool.ViewModels;

using System;
using System.Linq;

/// <summary>
/// The {SelectedElements} part of Route matches SelectedElements, which Set fills from the first
/// routing argument.
/// </summary>
[RamphastosRouting(Route)]
public class ColorHubPackageToolViewModel : ColibriViewModel, IRouting, IRoutingParams, IExternalSettingsInjectionProvider
{
    private readonly IObjectFactory objectFactory;
    public const string BaseRoute = "ColorHub";
    public const string Route = "ColorHub/{SelectedElements}";
    private ExternalSettingsInjectionDto injectionDto;

    /// <summary>
    /// Example: with SelectedElements "a,b" this returns "main/ColorHub/a,b"; with the default
    /// empty string it returns "main/ColorHub/".
    /// </summary>
    public string GetRoute()
    {
        return $"main/{BaseRoute}/{selectedElements}";
    }

    public ColorHubPackageToolViewModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Null when the user state has no settings DTO; unlike BackendUrl, it is not defaulted to an
    /// empty string.
    /// </summary>
    public string ExternalUrl => objectFactory.Create<IUserState>().GetSettingsDto()?.ExternalUrlColorHubFrontend;
    public string ExternalUrlLastPath => "";
    public string InjectionDtoJson
    {
        get
        {
            // Built once and cached until TriggerSettingsChange drops the cache, so it is rebuilt
            // with the current URL, platform and token.
            if (injectionDto == null)
            {
                // PlatformId, RichClientAccessToken and BackendUrl become empty strings when missing.
                injectionDto = new ExternalSettingsInjectionDto("1",
                    BackendUrl,
                    PlatformId,
                    SelratiaMain,
                    RichClientAccessToken,
                    "");
            }

            // ToString runs on every read, but the values inside were captured when the DTO was
            // built.
            return injectionDto.ToString();
        }
    }

    public string PlatformId => objectFactory.Create<IColibriPlatformProvider>().GetPlatformId() ?? "";
    public string SelratiaMain => "/main/";

    private string selectedElements = "";

    public string SelectedElements
    {
        get => selectedElements;
        set => SetValue(ref selectedElements, value);
    }

    /// <summary>
    /// TrimEnd removes every trailing slash, so "host/api//" becomes "host/api"; a missing DTO or
    /// URL gives "".
    /// </summary>
    public string BackendUrl => objectFactory.Create<IUserState>().GetSettingsDto()
            ?.ExternalUrlColorHubBackend?.TrimEnd( '/' ) ?? ""; 

    public string RichClientAccessToken => objectFactory.Create<IUserState>().ConcernJwt ?? "";
    
    
    public override RamphastosViewModel ResolveRoutingChild(string baseRoute, params string[] routeArguments)
    {
        // No child view models are resolved below this route.
        return null;
    }

    public void Set(params string[] routingArgs)
    {
         // A null or empty argument array leaves SelectedElements as the empty string; arguments
         // after the first are ignored.
         SelectedElements = routingArgs?.FirstOrDefault() ?? "";
    }

    /// <summary>
    /// Drops the cached DTO so it is rebuilt on the next read, then raises the change.
    /// </summary>
    public void TriggerSettingsChange()
    {
        injectionDto = null;
        OnPropertyChanged(nameof(InjectionDtoJson));
    }
}

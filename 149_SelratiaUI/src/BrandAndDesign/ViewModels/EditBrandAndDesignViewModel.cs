/*
 * Edits a brand and hands an external brand-and-design frontend the settings it needs. Routing
 * supplies the brand id and the selected elements to Set, and GetRoute writes both back into the
 * route. Backend URL, platform id and access token are read fresh from the object factory and
 * combined into an injection DTO whose JSON stays cached until TriggerSettingsChange clears it.
 */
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
using System;
using System.Linq;

namespace Selratia.Ui.BrandAndDesign.ViewModels;

[RamphastosRouting(Route)]
public class EditBrandAndDesignViewModel : ColibriViewModel, IWindowName, IRouting, IRoutingParams, IExternalSettingsInjectionProvider
{
    private readonly IObjectFactory objectFactory;

    public const string BaseRoute = "BrandAndDesignEdit";
    public const string Route = BaseRoute + "/{Oid}/{SelectedElements}";

    private Guid oid = Guid.Empty;
    private string selectedElements = "";

    public EditBrandAndDesignViewModel(IObjectFactory objectFactory) 
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Builds a route with the id only, while GetRoute also appends the selected elements, giving
    /// Main/BrandAndDesignEdit/{id}/{elements}.
    /// </summary>
    public static string BuildRoute(Guid id) => $"{ColibriRoutes.Main}/{BaseRoute}/{id}";

    public string GetRoute()
    {
        return $"{ColibriRoutes.Main}/{BaseRoute}/{Oid}/{selectedElements}";
    }

    public string TryGetName()
    {
        return string.Format(LiteralsResx.Edit0, CustomizedLiterals.Brand);
    }

    public string ExternalUrl => objectFactory.Create<IUserState>()
        .GetSettingsDto()?.ExternalUrlBrandAndDesignFrontend;
    public string ExternalUrlLastPath => "";

    public string PlatformId => objectFactory.Create<IColibriPlatformProvider>().GetPlatformId() ?? "";

    public string ColibriMain => "/main/";

    public Guid Oid { get => oid; set => SetValue(ref oid, value); }
    public string SelectedElements { get => selectedElements; set => SetValue(ref selectedElements, value); }
    /// <summary>
    /// Empty when there is no settings DTO or no backend URL; trailing slashes are trimmed.
    /// </summary>
    public string BackendUrl => objectFactory.Create<IUserState>()
        .GetSettingsDto()?.ExternalUrlBrandAndDesignBackend?.TrimEnd('/') ?? "";

    ExternalSettingsInjectionDto? injectionDto = null;
    public string InjectionDtoJson
    {
        get
        {
            // Built once and cached until TriggerSettingsChange drops the cache.
            injectionDto ??= new ExternalSettingsInjectionDto("1", BackendUrl, PlatformId, ColibriMain, RichClientAccessToken, "");
            return injectionDto.ToString();
        }
    }

    public string RichClientAccessToken => objectFactory.Create<IUserState>().ConcernJwt ?? "";

    public override RamphastosViewModel? ResolveRoutingChild(string baseRoute, params string[]? routeArguments)
    {
        return null;
    }

    public void Set(params string[]? routingArgs)
    {
        // The first argument is the id and the second the selected elements; absent ones become
        // empty strings.
        var oidString = routingArgs?.FirstOrDefault() ?? "";
        var elements = routingArgs?.Skip(1).Take(1).FirstOrDefault() ?? "";

        // A non-GUID id keeps the previous Oid, while SelectedElements is replaced every time; for
        // example, ["x"] keeps Oid and sets SelectedElements to empty.
        if (Guid.TryParse(oidString, out var oid)) Oid = oid;
        SelectedElements = elements;
    }

    /// <summary>
    /// Clearing the cache before raising the change makes the next InjectionDtoJson read rebuild
    /// the DTO with the current token and URLs.
    /// </summary>
    public void TriggerSettingsChange()
    {
        injectionDto = null;
        OnPropertyChanged(nameof(InjectionDtoJson));
    }
}

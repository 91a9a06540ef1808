/*
 * Edits a single brand item within a brand and supplies an external brand-and-design frontend with
 * the settings it needs. Routing passes the brand id, the item id and the selected elements to
 * Set, which fills the bound properties, and GetRoute turns the two ids back into a route. Backend
 * URL, platform id and access token are pulled from the object factory on each read and packed
 * into an injection DTO whose JSON is cached. TriggerSettingsChange must be called to rebuild that
 * JSON after the settings or the token change.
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
public class EditBrandAndDesignBrandItemViewModel : ColibriViewModel, IWindowName, IRouting, IRoutingParams, IExternalSettingsInjectionProvider
{
    private readonly IObjectFactory objectFactory;

    public const string BaseRoute = "BrandAndDesignSkuEdit";
    public const string Route = BaseRoute + "/{BrandOid}/{BrandItemOid}/{SelectedElements}";

    private Guid brandOid = Guid.Empty;
    private Guid brandItemOid = Guid.Empty;
    private string selectedElements = "";

    public EditBrandAndDesignBrandItemViewModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Takes only the two ids, so the route it yields never carries SelectedElements; for example,
    /// brand A and item B give Main/BrandAndDesignSkuEdit/A/B.
    /// </summary>
    public static string BuildRoute(Guid brandOid, Guid skuOid) => $"{ColibriRoutes.Main}/{BaseRoute}/{brandOid}/{skuOid}";

    public string GetRoute()
    {
        return BuildRoute(this.BrandOid, this.BrandItemOid);
    }

    public string TryGetName()
    {
        return string.Format(LiteralsResx.Edit0, CustomizedLiterals.Brand);
    }

    /// <summary>
    /// May be null when the user has no settings DTO or no frontend URL.
    /// </summary>
    public string ExternalUrl => objectFactory.Create<IUserState>()
        .GetSettingsDto()?.ExternalUrlBrandAndDesignFrontend;
    public string ExternalUrlLastPath => "";

    private string PlatformId => objectFactory.Create<IColibriPlatformProvider>().GetPlatformId() ?? "";

    private string ColibriMain => "/main/";

    public Guid BrandOid { get => brandOid; set => SetValue(ref brandOid, value); }
    public Guid BrandItemOid { get => brandItemOid; set => SetValue(ref brandItemOid, value); }
    public string SelectedElements { get => selectedElements; set => SetValue(ref selectedElements, value); }
    /// <summary>
    /// Trailing slashes are trimmed, so "api/" becomes "api"; unlike the platform id and the token,
    /// this stays null when there is no settings DTO or no backend URL.
    /// </summary>
    private string BackendUrl => objectFactory.Create<IUserState>()
        .GetSettingsDto()?.ExternalUrlBrandAndDesignBackend?.TrimEnd('/');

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
    private string RichClientAccessToken => objectFactory.Create<IUserState>().ConcernJwt ?? "";
    public override RamphastosViewModel? ResolveRoutingChild(string baseRoute, params string[]? routeArguments)
    {
        return null;
    }

    public void Set(params string[]? routingArgs)
    {
        // Arguments are read by position; a missing one becomes an empty string.
        var brandOidString = routingArgs?.FirstOrDefault() ?? "";
        var brandItemOidString = routingArgs?.Skip(1).Take(1).FirstOrDefault() ?? "";
        var elements = routingArgs?.Skip(2).Take(1).FirstOrDefault() ?? "";

        // An unparsable id leaves the earlier value in place, whereas SelectedElements is always
        // overwritten, even with an empty string.
        if (Guid.TryParse(brandOidString, out var brandOid)) BrandOid = brandOid;
        if (Guid.TryParse(brandItemOidString, out var brandItemOid)) BrandItemOid = brandItemOid;

        SelectedElements = elements;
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

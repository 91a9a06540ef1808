/*
 * Supplies the labels and permission-based disabled flags for choosing what to search. Labels pass
 * through the white-label service, so branded wording replaces the default literals. Each Disabled
 * flag negates a permission check on the current user's principal. The user state is created
 * through the object factory on every read, so each flag reflects the principal at the moment it
 * is read.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Library.ViewModels.Search.SearchLocation;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Domain.Localization;

namespace Selratia.Ui.Library.ViewModels.Search;

public class LibrarySearchConfigWhatViewModel : SearchLocationBaseViewModel
{
    private readonly IWhiteLabelService whiteLabelService;
    private readonly IObjectFactory objectFactory;

    public LibrarySearchConfigWhatViewModel(IWhiteLabelService whiteLabelService, IObjectFactory objectFactory)
    {
        this.whiteLabelService = whiteLabelService;
        this.objectFactory = objectFactory;
    }

    public string JobName => whiteLabelService.JobName();
    public string Catalogs => whiteLabelService.Whiten(LiteralsResx.CATALOGS);
    public string Brands => whiteLabelService.Whiten(LiteralsResx.BRANDS);
    public string BrandItems => whiteLabelService.Whiten(LiteralsResx.BrandItems);
    /// <summary>
    /// Unlike the labels above, this one is not whitened; it formats Search0 with the customized
    /// Standards literal.
    /// </summary>
    public string SearchStandardsLabel => string.Format(LiteralsResx.Search0, CustomizedLiterals.Standards);

    /// <summary>
    /// Catalog, standards and sample searches all depend on SearchSampleAllowed, so they are
    /// enabled and disabled together.
    /// </summary>
    public bool CatalogSearchDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchSampleAllowed);
    public bool RecipeSearchDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchRecipeAllowed);
    public bool StandardsSearchDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchSampleAllowed);
    public bool SubstratesSearchDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SubstrateR);
    public bool QcJobsSearchDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchQcJobsAllowed);
    public bool ColorQualitySearchDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchColorQualityAllowed);
    public bool SampleSearchDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.SearchSampleAllowed);
    /// <summary>
    /// Brands and brand items share BrandView, so both flags always match.
    /// </summary>
    public bool SearchBrandsDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BrandView);
    public bool SearchBrandItemsDisabled => !objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.BrandView);

}

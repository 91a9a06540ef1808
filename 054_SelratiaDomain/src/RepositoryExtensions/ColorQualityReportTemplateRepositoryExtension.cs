using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Domain.RepositoryExtensions;

/// <summary>
/// Provides extension methods for working with color quality report templates.
/// </summary>
public static class ColorQualityReportTemplateRepositoryExtension
{
    /// <summary>
    /// Asynchronously retrieves all color quality report templates contained directly in the specified folder.
    /// </summary>
    /// <param name="colorQualityReportTemplateRepository">The color quality report template repository.</param>
    /// <param name="folderOid">The OID of the folder to retrieve templates from.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    /// A list of color quality report templates in the specified folder.
    /// </returns>
    public static async Task<IList<ColorQualityReportTemplate>> GetByFolderAsync(
        this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        Guid folderOid,
        CancellationToken cancellationToken = default)
    {
        // Any failure other than cancellation is logged with the folder OID and then rethrown
        // unchanged, so callers still see the original exception.
        try
        {
            var filterSet = new ColorQualityReportTemplateFilterSet();
            filterSet.AddFolderPks(folderOid);
            filterSet.ExcludeCustomProperties = true;
            filterSet.ExcludePrivateCustomProperties = true;
            // Folder listings load only what navigation needs: custom properties, private ones
            // included, are left out and the folder is included.
            filterSet.ForNavigation = true;

            return await colorQualityReportTemplateRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ObjectFactory.CreateLogger(typeof(ColorQualityReportTemplateRepositoryExtension)).Error(
                $"Error while retrieving folder content for folder with OID={folderOid}", ex);
            throw;
        }
    }

    /// <summary>
    /// Asynchronously retrieves multiple color quality report templates by their OIDs.
    /// </summary>
    /// <param name="colorQualityReportTemplateRepository">The color quality report template repository.</param>
    /// <param name="colorQualityReportTemplateOids">The OIDs of the color quality report templates to retrieve.</param>
    /// <param name="forNavigation">True if object is loaded for navigation purposes.
    /// In this case we need to include folder (compare ListItemInfoAndAncestorFolderExtension.Map(ColorQualityReportTemplate);)</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    /// A list of color quality report templates matching the specified OIDs.
    /// </returns>
    public static async Task<IList<ColorQualityReportTemplate>> GetByOidsAsync(
        this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        ICollection<Guid> colorQualityReportTemplateOids,
        bool forNavigation = false,
        CancellationToken cancellationToken = default)
    {
        // An empty OID collection returns a new empty list without querying, so the filter never
        // gets an empty primary key set.
        if (colorQualityReportTemplateOids.Count == 0)
        {
            return new List<ColorQualityReportTemplate>();
        }

        var filterSet = new ColorQualityReportTemplateFilterSet();
        filterSet.AddPrimaryKeys(colorQualityReportTemplateOids);
        filterSet.ForNavigation = forNavigation;
        // Custom properties are excluded exactly when loading for navigation; a full load keeps
        // them.
        filterSet.ExcludeCustomProperties = forNavigation;

        return await colorQualityReportTemplateRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Asynchronously checks if a color quality report template name already exists in the specified folder.
    /// </summary>
    /// <param name="colorQualityReportTemplateRepository">The color quality report template repository.</param>
    /// <param name="name">The name of the color quality report template to check for.</param>
    /// <param name="folderOid">The OID of the folder to search in.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns><c>true</c> if a color quality report template name exists in the folder; otherwise, <c>false</c>.</returns>
    public static async Task<bool> ExistsColorQualityReportTemplateNameInFolderAsync(
        this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        string name,
        Guid folderOid,
        CancellationToken cancellationToken = default)
    {
        var filterSet = new ColorQualityReportTemplateFilterSet();
        filterSet.AddNames(name);
        filterSet.AddFolderPks(folderOid);
        filterSet.ForNavigation = true;

        // Existence counts matching rows by name and folder; any count above zero means the name
        // is taken. This loads no entities.
        if (await colorQualityReportTemplateRepository.CountAsync(filterSet, cancellationToken).ConfigureAwait(false) > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asynchronously checks if a color quality report template OID already exists.
    /// </summary>
    /// <param name="colorQualityReportTemplateRepository">The color quality report template repository.</param>
    /// <param name="oid">The OID of the color quality report template to check for.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns><c>true</c> if a color quality report template OID exists; otherwise, <c>false</c>.</returns>
    public static async Task<bool> ExistsColorQualityReportTemplateOidAsync(
        this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        Guid oid,
        CancellationToken cancellationToken = default)
    {
        var filterSet = new ColorQualityReportTemplateFilterSet();
        // The existence test filters on the primary key alone and ignores the folder, so a
        // template in any folder counts.
        filterSet.AddPrimaryKeys(oid);
        filterSet.ForNavigation = true;

        if (await colorQualityReportTemplateRepository.CountAsync(filterSet, cancellationToken).ConfigureAwait(false) > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asynchronously gets the OID of a color quality report template by name and folder.
    /// </summary>
    /// <param name="colorQualityReportTemplateRepository">The color quality report template repository.</param>
    /// <param name="name">The name of the color quality report template.</param>
    /// <param name="folderOid">The OID of the folder.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    /// The OID of the color quality report template with the specified name and folder.
    /// </returns>
    public static async Task<Guid> GetOidByNameAndFolderAsync(
        this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        string name,
        Guid folderOid,
        CancellationToken cancellationToken = default)
    {
        var filterSet = new ColorQualityReportTemplateFilterSet();
        filterSet.AddNames(name);
        filterSet.AddFolderPks(folderOid);
        filterSet.ForNavigation = true;
        // If several templates share the name in the folder, the first one returned is used; the
        // order depends on the repository.
        IList<ColorQualityReportTemplate> retList = await colorQualityReportTemplateRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        if (retList != null && retList.Count > 0)
        {
            return retList[0].Oid;
        }
        // Guid.Empty means no match, so callers must test for it rather than for null.
        return Guid.Empty;
    }

    /// <summary>
    /// Gets the default color quality report template, creating it if it doesn't exist.
    /// </summary>
    /// <param name="colorQualityReportTemplateRepository">The color quality report template repository.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The default color quality report template.</returns>
    public static ColorQualityReportTemplate GetOrCreateDefaultTemplate(
        this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
        CancellationToken cancellationToken = default)
    {
        // This is a blocking wrapper. Task.Run moves the async work to the thread pool so its
        // continuations do not need the caller's synchronization context. Failures come back
        // wrapped in an AggregateException from Result.
        return Task.Run(() => GetOrCreateDefaultTemplateAsync(
            colorQualityReportTemplateRepository, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Gets the default color quality report template, creating it if it doesn't exist.
    /// </summary>
    /// <param name="colorQualityReportTemplateRepository">The color quality report template repository.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The default color quality report template.</returns>
    public static async Task<ColorQualityReportTemplate> GetOrCreateDefaultTemplateAsync(
            this IColorQualityReportTemplateRepository colorQualityReportTemplateRepository,
            CancellationToken cancellationToken = default)
    {
        // The default template is found by its fixed OID, not by name, so renaming it does not
        // cause a duplicate.
        ColorQualityReportTemplate? defaultcolorQualityReportTemplate = await colorQualityReportTemplateRepository.GetSingleAsync(
            DEFAULT_ITEMS.DefaultColorQualityReportTemplateOid, cancellationToken).ConfigureAwait(false);

        var colibriLog = ObjectFactory.Create<IColibriLoggerSingleton>();
        if (defaultcolorQualityReportTemplate == null)
        {
            IColorQualityReportTemplateFactory jobFactory =
                ObjectFactory.Create<IColorQualityReportTemplateFactory>();
            colibriLog.Debug("Could not find Default Color Quality Report Template and will create a new one.");
            defaultcolorQualityReportTemplate = jobFactory.CreateWithDefaultValues();

            // Ensure a specific Oid.
            defaultcolorQualityReportTemplate.CreateNewGuids(DEFAULT_ITEMS.DefaultColorQualityReportTemplateOid, setTrackingStateAdded: true);

            int savedRows = await colorQualityReportTemplateRepository.SaveAsync(defaultcolorQualityReportTemplate, cancellationToken).ConfigureAwait(false);
            colibriLog.DebugFormat("Saving of Default Color Quality Report Template affected '{0}' row(s).", savedRows);

            // The template is read back after saving so the caller gets the stored state rather
            // than the factory instance. The result is assumed non-null below.
            defaultcolorQualityReportTemplate = await colorQualityReportTemplateRepository.GetSingleAsync(
                DEFAULT_ITEMS.DefaultColorQualityReportTemplateOid, cancellationToken).ConfigureAwait(false);
        }

        return defaultcolorQualityReportTemplate!;
    }
}

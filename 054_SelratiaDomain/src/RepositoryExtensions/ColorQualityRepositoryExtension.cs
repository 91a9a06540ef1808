using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Spectrometer.Abstractions.Constants;


namespace Selratia.Domain.RepositoryExtensions;

/// <summary>
/// Provides extension methods for working with color quality.
/// </summary>
public static class ColorQualityRepositoryExtension
{
    /// <summary>
    /// Asynchronously retrieves all color quality contained directly in the specified folder.
    /// </summary>
    /// <param name="colorQualityRepository">The color quality repository.</param>
    /// <param name="folderOid">The OID of the folder to retrieve color quality from.</param>
    /// <param name="excludeCustomProperties">True to exclude custom properties from the result; otherwise, false.</param>
    /// <param name="excludePrivateCustomProperties">True to exclude private custom properties from the result; otherwise, false.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    /// A list of color quality in the specified folder.
    /// </returns>
    public static async Task<IList<ColorQuality>> GetByFolderAsync(
        this IColorQualityRepository colorQualityRepository,
        Guid folderOid,
        bool excludeCustomProperties,
        bool excludePrivateCustomProperties,
        CancellationToken cancellationToken = default)
    {
        // Any failure other than cancellation is logged with the folder OID and rethrown;
        // cancellation passes straight through without logging.
        try
        {
            var filterSet = new ColorQualityFilterSet();
            filterSet.AddFolderPks(folderOid);
            filterSet.ExcludeCustomProperties = excludeCustomProperties;
            filterSet.ExcludePrivateCustomProperties = excludePrivateCustomProperties;
            // Unlike the report template listing, the folder is not loaded here and custom
            // property exclusion is left to the caller.
            filterSet.ForNavigation = false;

            return await colorQualityRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            ObjectFactory.CreateLogger(typeof(ColorQualityRepositoryExtension)).Error(
                $"Error while retrieving folder content for folder with OID={folderOid}", ex);
            throw;
        }
    }

    /// <summary>
    /// Asynchronously retrieves multiple color quality by their OIDs.
    /// </summary>
    /// <param name="colorQualityRepository">The color quality repository.</param>
    /// <param name="colorQualityOids">The OIDs of the color quality to retrieve.</param>
    /// <param name="forNavigation">True if object is loaded for navigation purposes.
    /// In this case we need to include folder (compare ListItemInfoAndAncestorFolderExtension.Map(ColorQuality);)</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    /// A list of color quality matching the specified OIDs.
    /// </returns>
    public static async Task<IList<ColorQuality>> GetByOidsAsync(
        this IColorQualityRepository colorQualityRepository,
        ICollection<Guid> colorQualityOids,
        bool forNavigation = false,
        CancellationToken cancellationToken = default)
    {
        // An empty OID collection short-circuits to a new empty list, so no query is built with an
        // empty key set.
        if (colorQualityOids.Count == 0)
        {
            return new List<ColorQuality>();
        }

        var filterSet = new ColorQualityFilterSet();
        filterSet.AddPrimaryKeys(colorQualityOids);
        filterSet.ForNavigation = forNavigation;
        // Custom properties are dropped only for navigation loads.
        filterSet.ExcludeCustomProperties = forNavigation;

        return await colorQualityRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Gets the default job template, creating it if it doesn't exist.
    /// </summary>
    /// <param name="colorQualityRepository">The color quality repository.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The default job template.</returns>
    public static ColorQuality GetOrCreateDefaultTemplate(
        this IColorQualityRepository colorQualityRepository,
        CancellationToken cancellationToken = default)
    {
        // Sync-over-async wrapper: the work runs on the thread pool so awaiting inside does not
        // deadlock on a captured context. Exceptions arrive wrapped in an AggregateException.
        return Task.Run(() => GetOrCreateDefaultTemplateAsync(
            colorQualityRepository, cancellationToken), cancellationToken).Result;
    }

    /// <summary>
    /// Gets the default job template, creating it if it doesn't exist.
    /// </summary>
    /// <param name="colorQualityRepository">The color quality repository.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>The default job template.</returns>
    public static async Task<ColorQuality> GetOrCreateDefaultTemplateAsync(
        this IColorQualityRepository colorQualityRepository,
        CancellationToken cancellationToken = default)
    {
        // The default color quality template is identified only by its fixed OID.
        ColorQuality? defaultJob = await colorQualityRepository.GetSingleAsync(
            DEFAULT_ITEMS.DefaultColorQualityTemplateOid, cancellationToken).ConfigureAwait(false);
        
        var colibriLog = ObjectFactory.Create<IColibriLoggerSingleton>();
        if (defaultJob == null)
        {
            IColorQualityFactory colorQualityFactory = ObjectFactory.Create<IColorQualityFactory>();
            colibriLog.Debug("Could not find job default template and will create a new one.");
            // A newly created default is an empty SingleMultiColor template. Forcing the fixed OID
            // onto the whole graph lets later calls find it instead of creating it again.
            defaultJob = colorQualityFactory.CreateEmptyTemplate(JobTypeEnum.SingleMultiColor);
           
            // Ensure a specific Oid.
            defaultJob.CreateNewGuids(DEFAULT_ITEMS.DefaultColorQualityTemplateOid, setTrackingStateAdded: true);

            int savedRows = await colorQualityRepository.SaveAsync(defaultJob, cancellationToken).ConfigureAwait(false);
            colibriLog.DebugFormat("Saving of job DefaultTemplate affected '{0}' row(s).", savedRows);

            // The template is reloaded after the save so the returned object reflects storage.
            defaultJob = await colorQualityRepository.GetSingleAsync(
                DEFAULT_ITEMS.DefaultColorQualityTemplateOid, cancellationToken).ConfigureAwait(false);
        }
       
        var colibriStatus = ObjectFactory.Create<IColibriStatusPoco>();
       
        // A default condition is added whenever it is missing, including on a template that was
        // just loaded. This repair happens in memory only and is not saved here.
        if (defaultJob!.DefaultCondition == null)
        {
            JobCondition initialCondition = CreateNewJobCondition(colibriStatus);
            defaultJob.AddNewCondition(initialCondition);
            // The new condition becomes the default by OID, so it must already have its OID when
            // created.
            defaultJob.DefaultConditionOid = initialCondition.Oid;
        }

        // Visibility settings are filled in whenever the template data or its visibility settings
        // are absent. The settings object itself is assumed non-null.
        if (defaultJob!.Settings!.TemplateData?.JobVisibilitySettings == null)
        {
            var jobSettingsFactory = ObjectFactory.Create<IJobSettingsFactory>();
            jobSettingsFactory.SetJobVisibilitySettings(defaultJob);
        }

        return defaultJob!;
    }

    /// <summary>
    /// Builds the initial condition from the status object's default illuminant and observer.
    /// Instrument, geometry and filter are wildcards, no spectrum adjustment is applied, and the
    /// full default spectrum range is used.
    /// </summary>
    private static JobCondition CreateNewJobCondition(IColibriStatusPoco colibriStatus)
    {
        StdIlluminant? defaultStdIlluminant = colibriStatus.DefaultStdIlluminant;
        StdObserver? stdObserver = colibriStatus.DefaultStdObserver;
        // The display name comes from the combined illuminant and observer, even when either of
        // them is null.
        StdIlluminantObserver defaultStdIlluminantAndObserver = StdIlluminantObserver.TryFromIllAndObs(defaultStdIlluminant, stdObserver);
        
        return ObjectFactory.Create<IJobConditionFactory>().Create(
            defaultStdIlluminant, stdObserver, SpecularGeometryType.Wildcard, 
            defaultStdIlluminantAndObserver.DisplayName, default, default, default,
            default, default, default, default, default, InstrumentType.Wildcard, null, 
            SpectrumAdjustmentMode.None, ColorQualitySpectrumFormat.NewDefaultMaxRange,
            ColorQualityFilterType.Wildcard, null, "", default);
    }
    
    /// <summary>
    /// Asynchronously checks if a color quality name already exists in the specified folder.
    /// </summary>
    /// <param name="colorQualityRepository">The color quality repository.</param>
    /// <param name="name">The name of the color quality to check for.</param>
    /// <param name="folderOid">The OID of the folder to search in.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns><c>true</c> if a color quality name exists in the folder; otherwise, <c>false</c>.</returns>
    public static async Task<bool> ExistsColorQualityNameInFolderAsync(
        this IColorQualityRepository colorQualityRepository,
        string name,
        Guid folderOid,
        CancellationToken cancellationToken = default)
    {
        var filterSet = new ColorQualityFilterSet();
        filterSet.AddNames(name);
        filterSet.AddFolderPks(folderOid);
        filterSet.ForNavigation = true;

        // A count above zero means a color quality with this name already exists in the folder; no
        // entities are loaded.
        if (await colorQualityRepository.CountAsync(filterSet, cancellationToken).ConfigureAwait(false) > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asynchronously checks if a color quality OID already exists.
    /// </summary>
    /// <param name="colorQualityRepository">The color quality repository.</param>
    /// <param name="oid">The OID of the color quality to check for.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns><c>true</c> if a color quality OID exists; otherwise, <c>false</c>.</returns>
    public static async Task<bool> ExistsColorQualityOidAsync(
        this IColorQualityRepository colorQualityRepository,
        Guid oid,
        CancellationToken cancellationToken = default)
    {
        var filterSet = new ColorQualityFilterSet();
        // Matches on the primary key only, across all folders.
        filterSet.AddPrimaryKeys(oid);
        filterSet.ForNavigation = true;

        if (await colorQualityRepository.CountAsync(filterSet, cancellationToken).ConfigureAwait(false) > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Asynchronously gets the OID of a color quality by name and folder.
    /// </summary>
    /// <param name="colorQualityRepository">The color quality repository.</param>
    /// <param name="name">The name of the color quality.</param>
    /// <param name="folderOid">The OID of the folder.</param>
    /// <param name="cancellationToken">A cancellation token to observe while waiting for the task to complete.</param>
    /// <returns>
    /// The OID of the color quality with the specified name and folder.
    /// </returns>
    public static async Task<Guid> GetOidByNameAndFolderAsync(
        this IColorQualityRepository colorQualityRepository,
        string name,
        Guid folderOid,
        CancellationToken cancellationToken = default)
    {
        var filterSet = new ColorQualityFilterSet();
        filterSet.AddNames(name);
        filterSet.AddFolderPks(folderOid);
        filterSet.ForNavigation = true;
        // With duplicate names in a folder, the first row returned wins.
        IList<ColorQuality> retList = await colorQualityRepository.GetByFilterAsync(filterSet, cancellationToken).ConfigureAwait(false);
        if (retList != null && retList.Count > 0)
        {
            return retList[0].Oid;
        }
        // Guid.Empty signals that nothing was found.
        return Guid.Empty;
    }
}

/*
 * A context-menu command that builds a new color quality in which a chosen measurement becomes the
 * standard. The chosen measurement is cloned into a fresh target. The old target's measurements
 * then replace the contents of the job sequence that held the chosen measurement. These changes
 * are made on a copy produced by the color quality factory. The copy is added to the user's color
 * quality cache, opened through the opening service and reported with a toast. Parameters can also
 * be rebuilt from the route segments that the Parameters class puts into its menu link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using static System.ArgumentNullException;

namespace Selratia.Ui.Commands;

public class SwapStandardCommand : BaseCommandAsyncWithBaseResult<SwapStandardCommand.Parameters>, IContextMenuCommand<SwapStandardCommand.Parameters>
{
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IColorQualityFactory colorQualityFactory;
    private readonly IJobTargetFactory jobTargetFactory;
    private readonly IOpeningService openingService;
    private readonly IUserState userState;

    public SwapStandardCommand(IOpeningService openingService,
                               IJobMeasurementFactory jobMeasurementFactory,
                               IColorQualityFactory colorQualityFactory,
                               IJobTargetFactory jobTargetFactory,
                               IColibriLoggerSingleton logger,
                               IObjectFactory objectFactory,
                               IUserState userState) : base(logger, objectFactory)
    {
        this.openingService = openingService;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.colorQualityFactory = colorQualityFactory;
        this.jobTargetFactory = jobTargetFactory;
        this.userState = userState;
    }

    /// <summary>
    /// The segment used in the link built by BuildRoute. For Oids a and b the link is
    /// main/colorqualityswap/a/b.
    /// </summary>
    public const string Route = "colorqualityswap";
    
    private static string BuildRoute(Guid colorQualityOid, Guid measurementToSwapOid)
    {
        return $"main/{Route}/{colorQualityOid}/{measurementToSwapOid}";
    }

    /// <summary>
    /// Null-safe: returns false for null parameters or when either the color quality or the
    /// measurement is missing.
    /// </summary>
    public virtual bool CanExecute(Parameters contextMenuParameters)
    {
        return contextMenuParameters?.ColorQuality != null 
               && contextMenuParameters.MeasurementToSwap != null;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.SwapStandardColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
    {
        // Missing data returns a failed result with the empty literal here, instead of reaching
        // the null guards in SwapStandard, which throw.
        if (!CanExecute(parameters))
        {
            return new CommandResult(false, LiteralsResx.EMPTY);
        }

        ColorQuality swappedColorQuality = SwapStandard(parameters);
        
        // The swapped copy is cached before it is opened. ExtractSwapStandardCommandParams
        // resolves color qualities by Oid from the user state's color quality cache.
        userState.ColorQualityUserCache.Add(swappedColorQuality);

        ICommandResultBase result = await openingService.OpenElementAsync(parameters.MainViewModel, swappedColorQuality, null, cancellationToken);
        
        // The toast only appears when there is a current view model. Its text and title follow
        // result.Success, and the opening result is returned either way.
        parameters.MainViewModel.CurrentViewModel?.CreateToastr(
            result.Success ? LiteralsResx.Success : LiteralsResx.SomethingWentWrongPleaseContactSupport, 
            result.Success ? LiteralsResx.INFORMATION : LiteralsResx.ERROR,
            ToastModel.ToastrTypeEnum.SnackbarWithActionButton, 
            ToastModel.ToastrMessageTypeEnum.Normal);
        
        return result;
    }
    
    /// <summary>
    /// Expects exactly two route arguments: the color quality Oid first, then the measurement Oid.
    /// A different count, an unparsable Guid, a color quality not in the cache or a measurement it
    /// cannot find each log an error and return null.
    /// </summary>
    public Parameters ExtractSwapStandardCommandParams(
        IModalStackProviderAndMainViewModel mainViewModel, 
        IEnumerable<string> routeArguments,
        CancellationToken ct = default)
    {
        string[] array = routeArguments.ToArray();

        if (array.Length != 2)
        {
            Logger.ErrorFormat("Could not load ColorQuality." +
                             $"Expect two Oids; ColorQualityOid and JobMeasurement Oid.");
            return null;
        }
        
        // The token is checked once, after the count check and before any parsing or lookup. A
        // cancelled token throws OperationCanceledException.
        ct.ThrowIfCancellationRequested();
        
        string colorQualityStringOid = array[0];
        if (!Guid.TryParse(colorQualityStringOid, out Guid colorQualityOid))
        {
            Logger.ErrorFormat("Could not parse argument '{0}'.", colorQualityStringOid);
            return null;
        }
        
        // The color quality comes only from the color quality cache of an IUserState created by
        // the object factory. A cache miss gives null.
        ColorQuality colorQuality = ObjectFactory.Create<IUserState>().ColorQualityUserCache.TryGet(colorQualityOid, out ColorQuality result) ? result : null;

        if (colorQuality == null)
        {
            Logger.ErrorFormat("Could not load ColorQuality with Oid '{0}', " +
                               "this means the affected job has not been saved yet.", colorQualityOid);
            return null;
        }
        
        string measurementToSwapStringOid = array[1];
        
        if (!Guid.TryParse(measurementToSwapStringOid, out Guid measurementToSwapOid))
        {
            Logger.ErrorFormat("Could not parse argument '{0}'.", measurementToSwapStringOid);
            return null;
        }

        JobMeasurement jobMeasurement = colorQuality.FindMeasurement(measurementToSwapOid);
        if (jobMeasurement == null)
        {
            Logger.ErrorFormat("Could not find measurement with Oid '{0}' with color quality '{1}'.", measurementToSwapOid, colorQualityOid);
            return null;
        }
        
        return new Parameters(mainViewModel, jobMeasurement, colorQuality);
    }

    /// <summary>
    /// Order matters. ReplaceTarget changes only the copy. ReplaceMeasurement then reads the
    /// original's target, so the previous standards are what end up in the sequence.
    /// </summary>
    private ColorQuality SwapStandard(Parameters parameters)
    {
        ArgumentNullException.ThrowIfNull(parameters.ColorQuality);
        ArgumentNullException.ThrowIfNull(parameters.MeasurementToSwap);
        
        ColorQuality colorQualityToSwap = parameters.ColorQuality;
        JobMeasurement measurementToSwap = parameters.MeasurementToSwap;
        
        ColorQuality colorQuality = Clone(colorQualityToSwap);
        
        ReplaceTarget(colorQuality, measurementToSwap);
        ReplaceMeasurement(colorQuality, colorQualityToSwap, measurementToSwap);

        return colorQuality;
    }

    /// <summary>
    /// The factory copy gets the folder path and folder Oid copied explicitly plus a new name. The
    /// result therefore sits in the same folder under a different name.
    /// </summary>
    private ColorQuality Clone(ColorQuality colorQuality)
    {
        ColorQuality clone = colorQualityFactory.Create(colorQuality);

        clone.FolderPath = colorQuality.FolderPath;
        clone.FolderOid = colorQuality.FolderOid;
        clone.Name = GetNewColorQualityName(colorQuality.Name);
        
        return clone;
    }

    /// <summary>
    /// Builds a target holding one clone of the chosen measurement, created with the copy's default
    /// condition and conditions. Sequence metadata is carried over only when the copy's current
    /// target is an AbstractJobSequence; otherwise null is passed.
    /// </summary>
    private void ReplaceTarget(ColorQuality colorQuality, JobMeasurement measurementToSwap)
    {
        JobMeasurement clonedStandardMeasurement = jobMeasurementFactory.Create(
            measurementToSwap,
            colorQuality.DefaultCondition,
            colorQuality.Conditions, null);
        
        var sequenceMetaData = (colorQuality.Target as AbstractJobSequence)?.GetMetaDataAs<AbstractJobSequenceMetaData>();

        JobTarget clonedTarget = jobTargetFactory.CreateTarget(
            colorQuality.JobTypeEnum, 
            sequenceMetaData, 
            [clonedStandardMeasurement],
            colorQuality.DefaultCondition);
        
        colorQuality.SetTarget(clonedTarget);
    }

    /// <summary>
    /// The sequence is found by index in the original and the same index is taken in the copy, so
    /// both must list their job sequences in the same order. Example: the original target holds s1
    /// and sequence 1 holds m1 and m2. Swapping m2 gives a target with a clone of m2, and sequence
    /// 1 becomes a clone of s1. m1 is dropped because the whole sequence is cleared.
    /// </summary>
    private void ReplaceMeasurement(
        ColorQuality colorQualityClone, 
        ColorQuality colorQuality, 
        JobMeasurement measurementToSwap)
    {
        JobSequence sequenceWithMeasurementClone = null;
        for (var i = 0; i < colorQuality.JobSequences.Count; i++)
        {
            if (colorQuality.JobSequences[i].Measurements.Select(x => x.Oid).Contains(measurementToSwap.Oid))
            {
                sequenceWithMeasurementClone = colorQualityClone.JobSequences[i];
                break;
            }
        }

        if (sequenceWithMeasurementClone is null)
        {
            // If no sequence contains the measurement, this throws and no copy is returned, even
            // though its target was already replaced.
            throw new ArgumentException($"Cannot find sequence with measurement {measurementToSwap.Oid} in color quality {colorQuality.Oid}.", nameof(measurementToSwap));
        }

        JobTarget target = colorQuality.Target;
        sequenceWithMeasurementClone.Measurements.ClearIKnowWhatIAmDoing();
        
        // These come from the original's target, which ReplaceTarget left alone, so they are the
        // previous standard measurements, each cloned under the copy's conditions.
        foreach (JobMeasurement measurement in target.Measurements)
        {
            JobMeasurement clonedMeasurement = jobMeasurementFactory.Create(measurement, 
                colorQualityClone.DefaultCondition, 
                colorQualityClone.Conditions, null);
            
            sequenceWithMeasurementClone.AddMeasurement(clonedMeasurement, colorQuality.DefaultCondition);
        }
    }

    /// <summary>
    /// Puts the localized Swapped literal and an underscore in front of the original name, so a
    /// color quality named Job gets that literal followed by _Job.
    /// </summary>
    private static string GetNewColorQualityName(string originalName)
    {
        return $"{LiteralsResx.Swapped}{'_'}{originalName}";
    }
    
    /// <summary>
    /// Context-menu parameters for the swap. Besides holding the inputs, they build the menu link
    /// to the swap route, opened with the target "_blank".
    /// </summary>
    public class Parameters : ContextMenuParameters
    {
        public Parameters(
            IModalStackProviderAndMainViewModel mainViewModel, 
            JobMeasurement measurementToSwap, 
            ColorQuality colorQuality)
        {
            MainViewModel = mainViewModel;

            ColorQuality = colorQuality;
            MeasurementToSwap = measurementToSwap;

            // When either input is missing the route is empty, so a route with a missing Oid is
            // never formed.
            string route = ColorQuality is null || MeasurementToSwap is null
                ? string.Empty
                : BuildRoute(ColorQuality.Oid, MeasurementToSwap.Oid);
            
            MenuLink = new MenuLink(route, "_blank");
        }
        
        public IModalStackProviderAndMainViewModel MainViewModel { get; }

        public ColorQuality ColorQuality { get; }

        public JobMeasurement MeasurementToSwap { get; }

        public override MenuLink MenuLink { get; }
    }
}

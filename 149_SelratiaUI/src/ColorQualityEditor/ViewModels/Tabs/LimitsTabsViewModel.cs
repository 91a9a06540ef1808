/*
 * Builds and switches the limit tabs of a ColorQuality, with a tab layout that depends on its job
 * type. Two lists are kept in step: LimitTabModels holds the tab headers (index, title, active
 * flag), and tabsViewModels holds the content view-model at the same position. SelectTab uses that
 * shared position to mark one header active and to publish its content as LimitTabViewModel.
 * Initialize builds the tabs; Update rebuilds them only when the job type differs from the one
 * they were built for, and otherwise forwards the ColorQuality to every tab. Visibility and
 * settings changes go only to the tab kinds that handle them, and disposal is passed on to the tab
 * view-models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorQualityEditor.Interfaces.Tabs.Limit;
using Selratia.Ui.ColorQualityEditor.Models.Tabs.Limit;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Tabs;

public class LimitsTabsViewModel : ColibriViewModel, IDisposable
{
    private readonly IObjectFactory objectFactory;

    private readonly IColibriLoggerSingleton logger;

    /// <summary>
    /// Job type the current tabs were built for; it is null until the first CreateTabs, which makes
    /// Update build the tabs in that case.
    /// </summary>
    private JobType jobTypeUsedToGenerateTabs;
    private List<LimitTabModel> limitTabModels;
    private List<ILimitTabViewModel> tabsViewModels;
    private ILimitTabViewModel limitTabViewModel;

    public LimitsTabsViewModel(IObjectFactory objectFactory, IColibriLoggerSingleton logger)
    {
        this.objectFactory = objectFactory;
        this.logger = logger;
    }

    public void Dispose()
    {
        DisposeTabs();
    }

    /// <summary>
    /// Disposes only tabs that implement IDisposable; the list itself is left for CreateTabs to
    /// replace.
    /// </summary>
    private void DisposeTabs()
    {
        if (tabsViewModels == null)
        {
            return;
        }

        foreach (var tab in tabsViewModels)
        {
            (tab as IDisposable)?.Dispose();
        }
    }

    #region Calculated Interface

    public List<LimitTabModel> LimitTabModels
    {
        get => limitTabModels;
        private set => SetValue(ref limitTabModels, value);
    }

    public ILimitTabViewModel LimitTabViewModel
    {
        get => limitTabViewModel;
        private set => SetValue(ref limitTabViewModel, value);
    }

    #endregion

    #region Methods

    #region Initialize - Update

    public void Initialize(ColorQuality colorQuality)
    {
        Check.NullCheck(colorQuality, nameof(colorQuality), nameof(Initialize));

        CreateTabs(colorQuality);
    }

    private void CreateTabs(ColorQuality colorQuality)
    {
        // Old tabs are disposed before the new ones are built, so any rebuild, including one
        // triggered from Update, releases the previous set first.
        DisposeTabs();
        jobTypeUsedToGenerateTabs = colorQuality.JobType;
        // Undefined gives no tabs at all, and the Smartmatch types get the same layout as Single
        // and Multi. Any other value throws, after the old tabs have already been disposed and the
        // job type recorded.
        switch (colorQuality.JobType.TypeEnum)
        {
            case JobTypeEnum.Undefined:
                InitializeTabsEmpty();
                break;

            case JobTypeEnum.Single:
            case JobTypeEnum.Multi:
                InitializeTabsForSingleMulti(colorQuality);
                break;

            case JobTypeEnum.Cmyk:
            case JobTypeEnum.CmykOpv:
                InitializeTabsForCmyk(colorQuality);
                break;

            case JobTypeEnum.Smartmatch:
            case JobTypeEnum.SmartmatchUndertone:
                InitializeTabsForIndustrial(colorQuality);
                break;

            default:
                throw new ArgumentOutOfRangeException(nameof(colorQuality.JobType), colorQuality.JobType, "Unknown job type");
        }
    }

    public void Update(ColorQuality colorQuality)
    {
        Check.NullCheck(colorQuality, nameof(colorQuality), nameof(Update));
        // The != operator of JobType decides whether the layout must change; a different type
        // needs a different set of tabs, so they are rebuilt instead of updated.
        if (jobTypeUsedToGenerateTabs == null || jobTypeUsedToGenerateTabs != colorQuality.JobType)
        {
            CreateTabs(colorQuality);
            return;
        }

        // For the same job type, each existing tab refreshes itself from the new ColorQuality.
        foreach (var tab in tabsViewModels)
        {
            tab.Update(colorQuality);
        }
    }

    public void UpdateVisibility(JobVisibilitySettings jobVisibilitySettings)
    {
        // Needs the tabs to exist, so Initialize or Update must run first. Only group tabs handle
        // visibility; the summary tab is skipped.
        foreach (var tab in tabsViewModels.OfType<LimitsGroupTabViewModel>())
        {
            tab.UpdateVisibility(jobVisibilitySettings);
        }
    }

    public void UpdateSettings(JobSettings colorQualitySettings)
    {
        // Only summary tabs take job settings; group tabs are skipped.
        foreach (var tab in tabsViewModels.OfType<LimitsSummaryTabViewModel>())
        {
            tab.UpdateSettings(colorQualitySettings);
        }
    }

    #endregion Initialize

    #region Initialize - Cmyk

    /// <summary>
    /// Each CMYK group tab shows the limit groups of one of these categories.
    /// </summary>
    private static readonly List<JobLimitGroupType> SolidsCategory = new List<JobLimitGroupType> { JobLimitGroupType.SolidsProcessColors, JobLimitGroupType.SolidsSpotColors };
    private static readonly List<JobLimitGroupType> ToneValuesCategory = new List<JobLimitGroupType> { JobLimitGroupType.ToneValueProcessColors, JobLimitGroupType.ToneValueSpotColors };
    private static readonly List<JobLimitGroupType> OverPrintCategory = new List<JobLimitGroupType> { JobLimitGroupType.SolidsSecondaries, JobLimitGroupType.SolidsTertiaries };
    private static readonly List<JobLimitGroupType> GrayBalancesCategory = new List<JobLimitGroupType> { JobLimitGroupType.GrayBalancesCmy, JobLimitGroupType.GrayBalancesK };
    private static readonly List<JobLimitGroupType> SubstratesCategory = new List<JobLimitGroupType> { JobLimitGroupType.Substrates };

    private void InitializeTabsForCmyk(ColorQuality colorQuality)
    {
        var jobModelTabs = new List<LimitTabModel>();
        var newTabsViewModels = new List<ILimitTabViewModel>();

        int index = 0;
        // Seven tabs result: All at 0, the five categories at 1 to 5, and Summary at 6. The last
        // call passes index without incrementing it because nothing follows.
        AddCmykTab(colorQuality, jobModelTabs, newTabsViewModels, index++, LiteralsResx.All, new List<JobLimitGroupType> { JobLimitGroupType.All });
        AddCmykTab(colorQuality, jobModelTabs, newTabsViewModels, index++, LiteralsResx.SOLIDS, SolidsCategory);
        AddCmykTab(colorQuality, jobModelTabs, newTabsViewModels, index++, LiteralsResx.ToneValues, ToneValuesCategory);
        AddCmykTab(colorQuality, jobModelTabs, newTabsViewModels, index++, LiteralsResx.Overprints, OverPrintCategory);
        AddCmykTab(colorQuality, jobModelTabs, newTabsViewModels, index++, LiteralsResx.GreyBalances, GrayBalancesCategory);
        AddCmykTab(colorQuality, jobModelTabs, newTabsViewModels, index++, LiteralsResx.SUBSTRATES, SubstratesCategory);
        AddSummaryTab(colorQuality, jobModelTabs, newTabsViewModels, index, LiteralsResx.SUMMARY);

        // The lists are published only once complete, and then the first tab, All, is selected.
        LimitTabModels = jobModelTabs;
        tabsViewModels = newTabsViewModels;
        SelectTab(0);
    }

    #endregion

    #region Initialize - Industrial

    // For Smartmatch, they're the same, but keep it this way in case it ever has to be changed...
    private void InitializeTabsForIndustrial(ColorQuality colorQuality)
    {
        InitializeTabsForSingleMulti(colorQuality);
    }

    #endregion

    #region Initialize - SingleMulti

    private void InitializeTabsForSingleMulti(ColorQuality colorQuality)
    {
        var jobModelTabs = new List<LimitTabModel>();
        var newTabsViewModels = new List<ILimitTabViewModel>();

        int index = 0;
        // Two tabs result: All at index 0 and Summary at index 1.
        AddSingleMultiViewTab(colorQuality, jobModelTabs, newTabsViewModels, index++, LiteralsResx.All);
        AddSummaryTab(colorQuality, jobModelTabs, newTabsViewModels, index, LiteralsResx.SUMMARY);

        LimitTabModels = jobModelTabs;
        tabsViewModels = newTabsViewModels;
        SelectTab(0);
    }

    #endregion

    #region InitializeTabsEmpty

    private void InitializeTabsEmpty()
    {
        logger.Warn("No job type set. This is not supported.");
        var jobModelTabs = new List<LimitTabModel>();
        var newTabsViewModels = new List<ILimitTabViewModel>();

        // No tab is selected because there is none; SelectTab(0) would only log an out-of-range
        // index.
        LimitTabModels = jobModelTabs;
        tabsViewModels = newTabsViewModels;
    }

    #endregion

    #endregion

    private void AddCmykTab(ColorQuality colorQuality, ICollection<LimitTabModel> tabModels, ICollection<ILimitTabViewModel> newTabsViewModels, int index, string title, List<JobLimitGroupType> associatedJobLimitGroupTypes)
    {
        // The header gets the same index as the position its view-model takes in
        // newTabsViewModels, which keeps the two lists aligned for SelectTab.
        tabModels.Add(new LimitTabModel(index, title));
        // Each tab view-model comes from the object factory and is initialized before being added.
        var vm = objectFactory.Create<LimitsGroupTabForCmykViewModel>();
        vm.Initialize(colorQuality, associatedJobLimitGroupTypes);
        newTabsViewModels.Add(vm);
    }

    private void AddSingleMultiViewTab(ColorQuality colorQuality, ICollection<LimitTabModel> tabModels, ICollection<ILimitTabViewModel> newTabsViewModels, int index, string title)
    {
        tabModels.Add(new LimitTabModel(index, title));
        var vm = objectFactory.Create<LimitsGroupTabForSingleMultiViewModel>();
        vm.Initialize(colorQuality);
        newTabsViewModels.Add(vm);
    }

    private void AddSummaryTab(ColorQuality colorQuality, ICollection<LimitTabModel> tabModels, ICollection<ILimitTabViewModel> newTabsViewModels, int index, string title)
    {
        tabModels.Add(new LimitTabModel(index, title));
        var vm = objectFactory.Create<LimitsSummaryTabViewModel>();
        vm.Initialize(colorQuality);
        newTabsViewModels.Add(vm);
    }

    #region Commands

    [RamphastosCommand]
    public void SelectTab(int tabIndex)
    {
        if (tabsViewModels == null)
        {
            logger.Error("tabViewModel list is null");
            return;
        }

        // An invalid index is logged and ignored, leaving the current selection unchanged.
        if (tabIndex < 0 || tabIndex >= tabsViewModels.Count)
        {
            logger.ErrorFormat("wrong index: {0} (tabsViewModels size {1}", tabIndex, tabsViewModels.Count);
            return;
        }

        // Marks only the header at tabIndex as active; for two tabs and tabIndex 1 the flags
        // become false, true.
        for (int i = 0; i < LimitTabModels.Count; i++)
        {
            LimitTabModels[i].Active = tabIndex == i;
        }

        var vm = tabsViewModels[tabIndex];
        // The tab is told it is selected before it becomes the shown content.
        vm.OnSelect();

        LimitTabViewModel = vm;
        // The list instance is unchanged, so the notification is raised here explicitly to have
        // bindings re-read the Active flags.
        OnPropertyChanged(nameof(LimitTabModels));
    }

    #endregion
}

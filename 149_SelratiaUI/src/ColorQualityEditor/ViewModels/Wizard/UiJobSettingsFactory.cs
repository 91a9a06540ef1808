/*
 * Builds the tab and sub-menu view models of a color-quality editor from the layout tabs stored on
 * a ColorQuality, and writes edited layouts back to it. There are two build paths. The template
 * path makes one tab per layout tab item, using a single template data context, and gives it
 * wizard sub-menus wired to gridster add/remove handlers. The other path makes one tab per data
 * context returned for each tab item, with ColorQualityTabSubMenuModel sub-menus. Both end by
 * assigning TabModels, resetting the current view model and navigating to the first visible tab,
 * in that order. Saving copies the gridster state into each page item and then rebuilds the Tabs
 * list from the tab models.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selratia.Domain.Constants;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext;
using Selratia.Domain.DataContext.ColorQualityDataContext.DataSource;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.ColorQualityEditor.Models.Tabs;
using Selratia.Ui.ColorQualityEditor.Service;
using Selratia.Ui.Gridster.ViewModels;
using Selratia.Ui.TabMenu.Models;
using Selratia.Ui.TabMenu.ViewModels;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard
{
    /// <summary>
    /// Holds no state of its own beyond the injected services, so every call builds fresh tab and
    /// sub-menu models and shares nothing between calls.
    /// </summary>
    public class UiJobSettingsFactory
    {
        private readonly IColibriLoggerSingleton logger;
        /// <summary>
        /// Used to create a separate JobGridsterItemService for each sub-menu, including those
        /// appended later.
        /// </summary>
        private readonly IObjectFactory objectFactory;
        /// <summary>
        /// Maps a tab type oid plus the ColorQuality to the data context or contexts that feed a
        /// tab's pages.
        /// </summary>
        private readonly IColorQualityDataContextFactory colorQualityDataContextFactory;
        /// <summary>
        /// Only used when appending a page, to build a new JobLayoutPageItem that already holds one
        /// default widget.
        /// </summary>
        private readonly IJobLayoutSettingsFactory jobLayoutSettingsFactory;

	    public UiJobSettingsFactory(IObjectFactory objectFactory, IColibriLoggerSingleton logger, IColorQualityDataContextFactory colorQualityDataContextFactory, IJobLayoutSettingsFactory jobLayoutSettingsFactory)
        {
            this.objectFactory = objectFactory;
            this.logger = logger;
            this.colorQualityDataContextFactory = colorQualityDataContextFactory;
            this.jobLayoutSettingsFactory = jobLayoutSettingsFactory;
        }

        /// <summary>
        /// Template build: each layout tab item must yield a non-null template data context,
        /// otherwise an InvalidOperationException names the tab position and oid. The add/remove
        /// handlers are passed to every wizard sub-menu so gridster edits reach the caller.
        /// </summary>
        public void CreateTemplateTabsFromColorQualitySettings(ColorQuality aColorQuality, TabMenuViewModel tabMenuViewModel, AddGridsterElementHandler onGridsterElementAdded, RemoveGridsterElementHandler onGridsterElementRemoved)
        {
            // If any link in this chain is null the result is null, and the ArgumentNullException
            // reports jobLayoutTabItems whichever link was missing.
            var jobLayoutTabItems = aColorQuality?.Settings?.LayoutSettings?.JobLayoutTabSettings?.Tabs;
            if (jobLayoutTabItems == null)
            {
                throw new ArgumentNullException(nameof(jobLayoutTabItems));
            }

            // An empty tab list only logs a warning and returns, leaving the view model's existing
            // tabs untouched. Because this check comes before the view model null check, a null
            // tabMenuViewModel with no tabs is not treated as an error.
            if (jobLayoutTabItems.Count <= 0)
            {
                logger.Warn("No JobLayoutTabItems!");
                return;
            }

            if (tabMenuViewModel == null)
            {
                throw new ArgumentNullException(nameof(tabMenuViewModel));
            }

            var tabModels = new List<TabModel>();
            // Kept apart from tabItemsIndex because it numbers the created tabs. Here the two
            // advance together, but in the non-template path they can diverge.
            var tabIndex = 0;
            for (var tabItemsIndex = 0; tabItemsIndex < jobLayoutTabItems.Count; tabItemsIndex++)
            {
                var jobLayoutTabItem = jobLayoutTabItems[tabItemsIndex];
                var tabType = JobLayoutTabType.TryGetFromGuid(jobLayoutTabItem.JobLayoutTabTypeOid);
                var dataContext = colorQualityDataContextFactory.CreateDataContextTemplatesFromOids(jobLayoutTabItem.JobLayoutTabTypeOid, aColorQuality);
                if (dataContext == null)
                {
                    throw new InvalidOperationException($"Missing DataContextTemplate on tab with index '{tabItemsIndex}' and JobLayoutTabTypeOid '{jobLayoutTabItem.JobLayoutTabTypeOid}'!");
                }

                //Info: Need to set this first, since the ColorQualityTabModel is using this index as identifier...
                GetTabModelTittleTooltipsAndColorPreview(jobLayoutTabItem, dataContext, aColorQuality.JobType, out string title, out string tooltips, out string colorPreview);

                // The running tabIndex becomes the tab's Index, so indices are dense from 0 in
                // creation order.
                var tabModel = CreateTabModel(tabMenuViewModel, tabIndex, dataContext, title, tooltips, colorPreview, jobLayoutTabItem.JobLayoutTabTypeOid);
                tabIndex++;

                //subitems
                var subMenuModels = new ImprovedObservableCollection<TabSubMenuModel>();
                // Each layout page becomes one sub-menu whose index is the page's position in
                // LayoutPages.
                for (var subMenuIndex = 0; subMenuIndex < jobLayoutTabItem.LayoutPages.Count; subMenuIndex++)
                {
                    var templateSubMenuModel = CreateTemplateSubMenuModel(tabModel, subMenuIndex, dataContext, jobLayoutTabItem.LayoutPages[subMenuIndex], jobLayoutTabItem.JobLayoutTabTypeOid, onGridsterElementAdded, onGridsterElementRemoved);
                    subMenuModels.Add(templateSubMenuModel);
                }

                tabModel.SubMenuModels = subMenuModels;
                
                if (tabType.IsOverview())
                {
                    // The delegate reads the ColorQuality settings each time it is called rather
                    // than once, so later changes to the OverviewTab setting change the tab's
                    // visibility. If any part of the chain is null, the enum's default value is
                    // compared with ENABLED.
                    tabModel.SetVisibleDelegate(() => {
                        return (aColorQuality.Settings.TemplateData?.JobVisibilitySettings?.JobVisibilityLayoutSettings?.OverviewTab).GetValueOrDefault() == GuiElementStateEnum.ENABLED;
                    });
                }
                tabModels.Add(tabModel);
            }

            // TabModels is replaced with a new list, not merged, so tabs from a previous build do
            // not survive.
            tabMenuViewModel.TabModels = tabModels;
            tabMenuViewModel.ResetCurrentViewModel(); //reset Wizard after tabMenuViewModel.TabModels has been set

            // Navigation runs last so that it sees both the new tabs and the reset state.
            tabMenuViewModel.NavigateToFirstVisibleTab();
        }

        /// <summary>
        /// Non-template build: a tab item can expand into several tabs, one per data context, and
        /// every tab gets its own sub-menus built from the same layout pages.
        /// </summary>
        public void CreateTabsFromColorQualitySettings(ColorQuality aColorQuality, TabMenuViewModel tabMenuViewModel)
        {
            var jobLayoutTabItems = aColorQuality?.Settings?.LayoutSettings?.JobLayoutTabSettings?.Tabs;
            if (jobLayoutTabItems == null)
            {
                throw new ArgumentNullException(nameof(jobLayoutTabItems));
            }

            if (jobLayoutTabItems.Count <= 0)
            {
                logger.Warn("No JobLayoutTabItems!");
                return;
            }

            if (tabMenuViewModel == null)
            {
                throw new ArgumentNullException(nameof(tabMenuViewModel));
            }

            //Info: We need to clear the existing tabsViewModels-collection here, otherwise removed-tabs from Designer wont be removed...
            var tabModels = new List<TabModel>();
            var tabIndex = 0;
            for (var tabItemsIndex = 0; tabItemsIndex < jobLayoutTabItems.Count; tabItemsIndex++)
            {
                var jobLayoutTabItem = jobLayoutTabItems[tabItemsIndex];
                var tabType = JobLayoutTabType.TryGetFromGuid(jobLayoutTabItem.JobLayoutTabTypeOid);
                var dataContexts = colorQualityDataContextFactory.CreateDataContextsFromOids(jobLayoutTabItem.JobLayoutTabTypeOid, aColorQuality, false);
                // With no data contexts the item produces no tab and the loop moves on. For
                // example, items A with 2 contexts, B with 0 and C with 1 give tabs indexed 0 and
                // 1 for A, none for B and 2 for C.
                if (dataContexts.Count == 0)
                {
                    logger.Warn($"Missing dataContexts on tab with index '{tabItemsIndex}' and JobLayoutTabTypeOid '{jobLayoutTabItem.JobLayoutTabTypeOid}'!");
                }

                // Title, tooltip and color preview are worked out per data context, so tabs
                // sharing one layout item can show different measurement names.
                foreach (var dataContext in dataContexts)
                {
                    //Info: Need to set this first, since the ColorQualityTabModel is using this index as identifier...
                    GetTabModelTittleTooltipsAndColorPreview(jobLayoutTabItem, dataContext, aColorQuality.JobType, out string title, out string tooltips, out string colorPreview);

                    var tabModel = CreateTabModel(tabMenuViewModel, tabIndex, dataContext, title, tooltips, colorPreview, jobLayoutTabItem.JobLayoutTabTypeOid);
                    tabIndex++;

                    //subitems
                    var subMenuModels = new ImprovedObservableCollection<TabSubMenuModel>();
                    for (var subMenuIndex = 0; subMenuIndex < jobLayoutTabItem.LayoutPages.Count; subMenuIndex++)
                    {
                        var subMenuModel = CreateSubMenuModel(tabModel, subMenuIndex, dataContext, jobLayoutTabItem.LayoutPages[subMenuIndex], jobLayoutTabItem.JobLayoutTabTypeOid);
                        subMenuModels.Add(subMenuModel);
                    }

                    tabModel.SubMenuModels = subMenuModels;

                    if (tabType.IsOverview()) 
                    {
                        tabModel.SetVisibleDelegate(() => {
                            return (aColorQuality.Settings.TemplateData?.JobVisibilitySettings?.JobVisibilityLayoutSettings?.OverviewTab).GetValueOrDefault() == GuiElementStateEnum.ENABLED;
                        });
                    }
                    tabModels.Add(tabModel);
                }
            }

            tabMenuViewModel.TabModels = tabModels;
            tabMenuViewModel.ResetCurrentViewModel(); //reset Wizard after tabMenuViewModel.TabModels has been set

            tabMenuViewModel.NavigateToFirstVisibleTab();
        }


        /// <summary>
        /// Uses the target measurement only when the data source is one of the two target view
        /// types and both the measurement and the default condition are set. Otherwise it falls
        /// back to the tab type's title and the color preview stored on the layout item. The
        /// tooltip always equals the title.
        /// </summary>
        private static void GetTabModelTittleTooltipsAndColorPreview(JobLayoutTabItem jobLayoutTabItem, IColibriDataContext dataContext, JobType jobType, out string title, out string tooltips, out string colorPreview)
        {
            JobMeasurement? targetMeasurement = null;
            JobCondition? defaultCondition = null;
            if (dataContext is ColibriDataContext<Guid, IDataSource> selratiaDataContext)
            {
                if (selratiaDataContext.DataSource is TargetViewDataSource targetViewDataSource)
                {
                    targetMeasurement = targetViewDataSource.TargetMeasurement;
                    defaultCondition = targetViewDataSource.DefaultCondition;
                }

                // Checked after the first test, so a data source matching both types takes its
                // values from this branch.
                if (selratiaDataContext.DataSource is WithCorrectionTargetViewDataSource withCorrectionTargetViewDataSource)
                {
                    targetMeasurement = withCorrectionTargetViewDataSource.TargetMeasurement;
                    defaultCondition = withCorrectionTargetViewDataSource.DefaultCondition;
                }
            }

            if (targetMeasurement != null && defaultCondition != null)
            {
                var jobMeasurement = targetMeasurement;
                title = tooltips = jobMeasurement.Name;
                // The evaluation for the default condition is fetched or created on the
                // measurement itself, so building the title can add an evaluation as a side
                // effect.
                colorPreview = jobMeasurement.GetOrCreateEvaluation(defaultCondition).ColorPreview;
                return;
            }

            title = GetTranslatedTabTitle(jobLayoutTabItem);
            tooltips = title;
            colorPreview = jobLayoutTabItem.ColorPreview;
        }

        private static string GetTranslatedTabTitle(JobLayoutTabItem jobLayoutTabItem)
        {
            var tabType = JobLayoutTabType.TryGetFromGuid(jobLayoutTabItem.JobLayoutTabTypeOid);
            // An oid with no known tab type gives an empty title rather than an error.
            return tabType == null ? "" : tabType.Title;
        }

        /// <summary>
        /// The index goes into the constructor, and Init receives the gridster handlers so the page
        /// can report widget additions and removals.
        /// </summary>
        private TabSubMenuModel CreateTemplateSubMenuModel(TabModel aParent, int aTabSubMenuIndex, IColibriDataContext aDataContext, JobLayoutPageItem aJobLayoutPageItem, Guid jobLayoutTabTypeOid, AddGridsterElementHandler onGridsterElementAdded, RemoveGridsterElementHandler onGridsterElementRemoved)
        {
            var subMenuModel = new ColorQualityWizardTabSubMenuModel(aParent, aTabSubMenuIndex, aJobLayoutPageItem.Title, objectFactory.Create<JobGridsterItemService>());
            subMenuModel.Init(aDataContext, aJobLayoutPageItem, onGridsterElementAdded, onGridsterElementRemoved);
            subMenuModel.JobLayoutTabTypeOid = jobLayoutTabTypeOid;
            return subMenuModel;
        }

        private TabSubMenuModel CreateSubMenuModel(TabModel aParent, int aTabSubMenuIndex, IColibriDataContext aDataContext, JobLayoutPageItem aJobLayoutPageItem, Guid jobLayoutTabTypeOid)
        {
            // The index is given both to the constructor and again through Index after Init.
            var tabSubMenuModel = new ColorQualityTabSubMenuModel(aParent, aTabSubMenuIndex, aJobLayoutPageItem.Title, objectFactory.Create<JobGridsterItemService>());
            tabSubMenuModel.Init(aDataContext, aJobLayoutPageItem);
            tabSubMenuModel.Index = aTabSubMenuIndex;
            tabSubMenuModel.JobLayoutTabTypeOid = jobLayoutTabTypeOid;
            return tabSubMenuModel;
        }

        /// <summary>
        /// The tab receives the shared logger and its data context.
        /// AppendAndSelectANewDefaultSubMenuTo later reads that DataContext back to feed new pages.
        /// </summary>
        private ColorQualityTabModel CreateTabModel(TabMenuViewModel aTabMenuViewModel, int index, IColibriDataContext aDataContext, string title, string tooltip, string colorPreview, Guid jobLayoutTabTypeOid)
        {
            return new ColorQualityTabModel(aTabMenuViewModel, logger, aDataContext)
            {
                Index = index,
                Title = title,
                Tooltip = tooltip,
                ColorPreview = colorPreview,
                TabTypeOid = jobLayoutTabTypeOid,
            };
        }

        /// <summary>
        /// Every failed precondition logs and returns without throwing: a null tab, a tab that is
        /// not a ColorQualityTabModel, a missing data context or a page item the factory did not
        /// create. In each case no sub-menu is added.
        /// </summary>
        public void AppendAndSelectANewDefaultSubMenuTo(TabModel tabModel, AddGridsterElementHandler onGridsterElementAdded, RemoveGridsterElementHandler onGridsterElementRemoved)
        {
            if (tabModel == null)
            {
                logger.Error("currentTabModel not found! no sub menu added");
                return;
            }

           
            if (!(tabModel is ColorQualityTabModel colorQualityTabModel))
            {
                logger.Warn("Not a ColorQuality Tab!");
                return;
            }

            //billed data source for dataContext: must be the same for all sub menu. At least for all white/black panel. In future renamed jobGridsterItemLayoutModel could be used for other template tabs!
            var datenContext = colorQualityTabModel.DataContext;
            if (datenContext == null)
            {
                logger.Error("dataContext is null! no sub menu added");
                return;
            }

            //create the right pageTitle name
            var pageTitle = string.Format(global::Selratia.Localization.Abstractions.LiteralsResx.Page0, colorQualityTabModel.SubMenuModels.Count + 1);

            //create the right jobLayoutPageItem with one default widget
            var jobLayoutTabTypeOid = colorQualityTabModel.TabTypeOid;
            // The tab type can come back null for an unknown oid. It is passed on as is, and a
            // null page item from the factory is caught below.
            var jobLayoutTabType = JobLayoutTabType.TryGetFromGuid(jobLayoutTabTypeOid);
            var jobLayoutPageItemToAdd = jobLayoutSettingsFactory.CreateNewJobLayoutPageItemWithOneDefaultWidget(jobLayoutTabType, pageTitle);
            if (jobLayoutPageItemToAdd == null)
            {
                logger.Error("jobLayoutPageItemToAdd is null! no sub menu added");
                return;
            }

            //create subMenuModel from jobLayoutPageItem and datenContext
            var subMenuModel = new ColorQualityWizardTabSubMenuModel(colorQualityTabModel, tabModel.SubMenuModels.Count, jobLayoutPageItemToAdd.Title, objectFactory.Create<JobGridsterItemService>());
            subMenuModel.Init(datenContext, jobLayoutPageItemToAdd, onGridsterElementAdded, onGridsterElementRemoved);
            subMenuModel.JobLayoutTabTypeOid = colorQualityTabModel.TabTypeOid;
            
            //add subMenu to tab
            colorQualityTabModel.AddSubMenu(subMenuModel);
            // Selection uses the index just assigned, so the newly appended page becomes current.
            colorQualityTabModel.SetCurrentSubMenu(subMenuModel.Index);
        }

        /// <summary>
        /// Pushes each wizard sub-menu's gridster state into its page item. Other sub-menu types
        /// are skipped here, and a null or empty collection does nothing.
        /// </summary>
        private static void SynchroniseGridsterViewModelToJobLayoutPageItem(ICollection<TabModel>? tabModels)
        {
            if (tabModels == null)
            {
                return;
            }

            if (tabModels.Count <= 0)
            {
                return;
            }

            foreach (var tabModel in tabModels)
            {
                foreach (var tabSubMenuModel in tabModel.SubMenuModels)
                {
                    if (tabSubMenuModel is ColorQualityWizardTabSubMenuModel colorQualityWizardTabSubMenuModel)
                    {
                        colorQualityWizardTabSubMenuModel.CopyGridsterViewModelToJobLayoutPageItem();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds JobLayoutTabSettings.Tabs from the tab models. Missing settings log and throw a
        /// NullReferenceException. A null or empty tabModels returns early and keeps the stored
        /// tabs.
        /// </summary>
        public void SaveCurrentLayoutSettingsToColorQuality(ColorQuality colorQuality, ICollection<TabModel> tabModels)
        {
            var destination = colorQuality.Settings?.LayoutSettings?.JobLayoutTabSettings;
            if (destination == null)
            {
                logger.Error("destination is null! cannot save (exception thrown)");
                throw new NullReferenceException();
            }

            if (tabModels == null)
            {
                return;
            }
            
            if (tabModels.Count <= 0)
            {
                return;
            }

            // Must run before reading the page items, otherwise they would not hold the latest
            // gridster edits.
            SynchroniseGridsterViewModelToJobLayoutPageItem(tabModels);
            var jobLayoutTabList = new List<JobLayoutTabItem>();

            foreach (var tabModelVariable in tabModels)
            {
                List<JobLayoutPageItem> jobLayoutPageList = new List<JobLayoutPageItem>();
                foreach (var tabSubMenuModel in tabModelVariable.SubMenuModels)
                {
                    // Any non-wizard sub-menu aborts the save with an InvalidOperationException.
                    // Since Tabs is assigned only at the end, the stored layout then stays
                    // unchanged.
                    if (tabSubMenuModel is not ColorQualityWizardTabSubMenuModel)
                    {
                        throw new InvalidOperationException();
                    }

                    var colorQualityWizardTabSubMenuModel = tabSubMenuModel as ColorQualityWizardTabSubMenuModel;
                    var jobLayoutPageItem = colorQualityWizardTabSubMenuModel.JobLayoutPageItem();
                    // A sub-menu without a page item is logged and left out, and the tab is still
                    // saved with its remaining pages, even if none remain.
                    if (jobLayoutPageItem == null)
                    {
                        logger.Error("No layout!");
                        continue;
                    }

                    jobLayoutPageList.Add(jobLayoutPageItem);
                }

                // Only the tab's display fields, pages and type oid are stored. Data contexts and
                // indices are rebuilt from these on the next load.
                var jobLayoutTabItem = new JobLayoutTabItem
                {
                    Title = tabModelVariable.Title,
                    Tooltip = tabModelVariable.Tooltip,
                    ColorPreview = tabModelVariable.ColorPreview,
                    LayoutPages = jobLayoutPageList,
                    JobLayoutTabTypeOid = tabModelVariable.TabTypeOid,
                };

                jobLayoutTabList.Add(jobLayoutTabItem);
            }

            if (jobLayoutTabList.Count == 0)
            {
                logger.Error("Erase colorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs: jobLayoutTabList is empty SaveCurrentLayoutSettingsToColorQuality operation failed!!");
            }

            // The whole list is replaced, so tabs removed in the editor disappear from the saved
            // settings.
            colorQuality.Settings.LayoutSettings.JobLayoutTabSettings.Tabs = jobLayoutTabList;
        }
    }
}

/*
 * Holds the tab list and the content view model shown for the selected sub-menu of the selected
 * tab. Selection is kept only as TabModelIndex here and as TabSubMenuModelIndex in each tab, and
 * the models compare these against their own Index. The show commands change selection directly,
 * while the add and remove commands only raise SubMenuAdded or SubMenuRemoved for subscribers to
 * act on. SetCurrentTab is the path that swaps CurrentViewModel and raises TabSelectionChanged,
 * and TriggerTabUpdate reselects the first visible tab.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Ui.TabMenu.Models;
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.Serialization;
using ObriLin.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Selratia.Domain.Constants.ColibriModule;

namespace Selratia.Ui.TabMenu.ViewModels
{
    public class TabMenuViewModel : ColibriViewModel, IDisposable
    {
        private readonly IColibriLoggerSingleton logger;

        /// <summary>
        /// Always holds a copy sorted by TabModel.Index, because the property setter builds one.
        /// </summary>
        private List<TabModel> tabModels;
        private bool enableEditStyle;
        private bool enableRemoveSubMenus;
        private bool enableAddTabs;
        private bool enableAddSubMenus;
        private bool enableRenameSubMenus;
        private bool loading;
        private RamphastosViewModel currentViewModel;

        private RamphastosParameterCommand<int> showTabCommand;
        private RamphastosParameterCommand<int> showSubMenuCommand;
        private RamphastosParameterCommand<int> removeSubMenuCommand;
        private RamphastosVoidCommand addSubMenuCommand;

        /// <summary>
        /// Starts with no tabs and an EmptyViewModel as content, so CurrentViewModel is not null
        /// before any tab is selected.
        /// </summary>
        public TabMenuViewModel(IColibriLoggerSingleton logger)
        {
            this.logger = logger;
            WatchPropertyChanges = false;
            EnableAddTabs = true;
            Loading = false;

            TabModels = new List<TabModel>();

            ResetCurrentViewModel();
        }

        [RamphastosWatchOnClient]
        public List<TabModel> TabModels
        {
            get => tabModels;
            // SetCurrentTab range-checks against Count while selection matches TabModel.Index, so
            // tab indexes are expected to run from 0 to Count-1.
            set => SetValue(ref tabModels, new List<TabModel>(value.OrderBy(t => t.Index).ToList()));
        }

        public bool EnableEditStyle
        {
            get => enableEditStyle;
            set => SetValue(ref enableEditStyle, value);
        }

        public bool EnableRemoveSubMenus
        {
            get => enableRemoveSubMenus;
            set => SetValue(ref enableRemoveSubMenus, value);
        }

        public bool EnableAddTabs
        {
            get => enableAddTabs;
            set => SetValue(ref enableAddTabs, value);
        }

        public bool EnableAddSubMenus
        {
            get => enableAddSubMenus;
            set => SetValue(ref enableAddSubMenus, value);
        }

        public bool EnableRenameSubMenus
        {
            get => enableRenameSubMenus;
            set => SetValue(ref enableRenameSubMenus, value);
        }

        public bool Loading
        {
            get => loading;
            private set => SetValue(ref loading, value);
        }

        public RamphastosViewModel CurrentViewModel
        {
            get => currentViewModel;
            private set => SetValue(ref currentViewModel, value);
        }

        /// <summary>
        /// Also called by TabModel.RemoveSubMenu when the displayed sub-menu is removed.
        /// </summary>
        public void ResetCurrentViewModel()
        {
            CurrentViewModel = new EmptyViewModel();
        }

        public void SetCurrentViewModel(RamphastosViewModel newCurrentViewModel)
        {
            CurrentViewModel = newCurrentViewModel;
        }

        /// <summary>
        /// Returns the first tab whose Index equals TabModelIndex, or null when none does.
        /// </summary>
        public TabModel GetSelectedTabModel()
        {
            return tabModels.FirstOrDefault(i => i.IsCurrentTab);
        }

        public RamphastosParameterCommand<int> ShowTabCommand 
        {
            // Created on first read through CreateValueCommand with the backing field. Loading
            // stays true across the animation wait and is reset in finally. ConfigureAwait(false)
            // lets SetCurrentTab continue without returning to the captured context, and
            // exceptions are reported instead of propagated.
            get => showTabCommand ?? CreateValueCommand(ref showTabCommand, async index =>
                {
                    try
                    {
                        Loading = true;
                        await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
                        SetCurrentTab(index);
                    }
                    catch (Exception ex)
                    {
                        ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(ShowTabCommand));
                    }
                    finally
                    { 
                        Loading = false; 
                    }
                });
        }

        public RamphastosParameterCommand<int> ShowSubMenuCommand
        {
            // Does nothing when no tab or no sub-menu is selected, or when the requested sub-menu
            // is already selected. Otherwise it delegates to TabModel.SetCurrentSubMenu and
            // refreshes TabModels.
            get => showSubMenuCommand ?? CreateValueCommand(ref showSubMenuCommand, async subMenuIndex =>
            {
                try
                {
                    Loading = true;
                    await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
                    var tabModel = GetSelectedTabModel();
                    var currentSubMenu = tabModel?.GetSelectedSubMenuModel();

                    if (currentSubMenu == null)
                        return;

                    if (currentSubMenu.Index != subMenuIndex)
                    {
                        tabModel.SetCurrentSubMenu(subMenuIndex);

                        OnPropertyChanged(nameof(TabModels));
                    }
                }
                catch (Exception ex)
                {
                    ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(ShowSubMenuCommand));
                }
                finally
                {
                    Loading = false;
                }
            });
        }

        public RamphastosParameterCommand<int> RemoveSubMenuCommand
        {
            // Looks up the sub-menu by Index in the selected tab but does not remove it itself; it
            // passes both to SubMenuRemoved handlers. Unlike the show commands, it sets no Loading
            // flag and does not wait.
            get => removeSubMenuCommand ?? CreateValueCommand(ref removeSubMenuCommand, subMenuIndex =>
            {
                try
                {
                    var tabModel = GetSelectedTabModel();
                    var currentSubMenu = tabModel?.SubMenuModels.FirstOrDefault(i=>i.Index == subMenuIndex);

                    if (currentSubMenu == null)
                        return;

                    OnSubMenuRemoved(new TabMenuChangedEventArgs{ TabModel = tabModel, TabSubMenuModel = currentSubMenu});
                    OnPropertyChanged(nameof(TabModels));
                }
                catch (Exception ex)
                {
                    ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(RemoveSubMenuCommand));
                }
            });
        }

        public RamphastosVoidCommand AddSubMenuCommand
        {
            // Raises SubMenuAdded with only TabModel set, leaving creation of the sub-menu to
            // handlers; without a selected tab nothing is raised.
            get => addSubMenuCommand ?? CreateCommand(ref addSubMenuCommand, () =>
                {
                    try
                    {
                        var tabModel = GetSelectedTabModel();

                        if (tabModel == null) 
                            return;
                        
                        OnSubMenuAdded(new TabMenuChangedEventArgs { TabModel = tabModel });
                        OnPropertyChanged(nameof(TabModels));
                    }
                    catch (Exception ex)
                    {
                        ShowErrorAndLogDetails(logger, ex, ColibriModuleEnum.Ui, nameof(AddSubMenuCommand));
                    }
                });
        }

        public event RemoveSubMenuEventHandler SubMenuRemoved;
        public event AddSubMenuEventHandler SubMenuAdded;
        public event TabSelectionEventHandler TabSelectionChanged;

        /// <summary>
        /// Compared against each TabModel.Index to decide IsCurrentTab; only SetCurrentTab changes
        /// it.
        /// </summary>
        public int TabModelIndex { get; private set; }

        public void SetCurrentTab(int tabModelIndex)
        {
            // An invalid index, such as the -1 from NavigateToFirstVisibleTab, is logged and
            // leaves the selection and content unchanged.
            if (tabModelIndex < 0 || tabModelIndex >= TabModels.Count)
            {
                logger.ErrorFormat("Wrong index: {0}. Menu length is {1}", tabModelIndex, TabModels.Count);
                return;
            }

            TabModelIndex = tabModelIndex;
            OnPropertyChanged(nameof(TabModels));

            TabModel tabModel = null;
            TabSubMenuModel tabSubMenuModel = null;

            // TabModelIndex is already updated, so this loop finds the newly selected tab and
            // deletes the content view model of its selected sub-menu before a new one is created
            // below.
            foreach (var menu in TabModels)
            {
                if (menu.IsCurrentTab)
                {
                    var previousSubMenu = menu.GetSelectedSubMenuModel();

                    if (previousSubMenu == null)
                        break;
                    
                    previousSubMenu.DeleteContentViewModel();

                    break;
                }
            }
            // No break: if several tabs share the selected Index, the last one wins.
            foreach (var menu in TabModels)
            {
                if (menu.IsCurrentTab)
                {
                    tabModel = menu;
                    tabSubMenuModel = menu.GetSelectedSubMenuModel();
                }
            }

            // With a selected sub-menu, fresh content is shown and TabSelectionChanged is raised;
            // otherwise the content is emptied and the miss is logged.
            if (tabSubMenuModel != null)
            {
                CurrentViewModel = tabSubMenuModel.CreateContentViewModel();

                OnTabSelectionChanged(new TabMenuChangedEventArgs
                {
                    TabModel = tabModel,
                    TabSubMenuModel = tabSubMenuModel
                });
            }
            else
            {
                ResetCurrentViewModel();
                logger.ErrorFormat("{0} selectedSubMenuModel not found", GetType());
            }
        }

        private void OnSubMenuRemoved(TabMenuChangedEventArgs e)
        {
            SubMenuRemoved?.Invoke(this, e);
        }

        private void OnSubMenuAdded(TabMenuChangedEventArgs e)
        {
            SubMenuAdded?.Invoke(this, e);
        }

        private void OnTabSelectionChanged(TabMenuChangedEventArgs e)
        {
            TabSelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises a refresh first so the client sees changed tabs, then reselects so a hidden tab
        /// does not stay current.
        /// </summary>
        public void TriggerTabUpdate()
        {
            OnPropertyChanged(nameof(TabModels));
            NavigateToFirstVisibleTab();
        }

        public void NavigateToFirstVisibleTab()
        {
            // Visible runs each tab's delegate. If no tab is visible the index becomes -1, which
            // SetCurrentTab rejects. Example: tabs with Index 0 hidden and Index 1 visible select
            // Index 1.
            var firstVisibleTabIndex = TabModels.FirstOrDefault(item => item.Visible)?.Index ?? -1;
            SetCurrentTab(firstVisibleTabIndex);
        }

        /// <summary>
        /// Disposes the displayed content view model when it implements IDisposable, then every
        /// tab, which in turn disposes its sub-menus.
        /// </summary>
        public void Dispose()
        {
            (CurrentViewModel as IDisposable)?.Dispose();
            foreach (var tab in tabModels)
            {
                tab.Dispose();
            }
        }
    }

    /// <summary>
    /// Carries the tab and, for removal and selection, the sub-menu; for SubMenuAdded,
    /// TabSubMenuModel is left null.
    /// </summary>
    public class TabMenuChangedEventArgs : EventArgs
    {
        public TabModel TabModel { get; set; }

        public TabSubMenuModel TabSubMenuModel { get; set; }
    }
}

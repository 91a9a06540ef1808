/*
 * Models one tab of the tab menu: its display properties, a visibility rule and an ordered list of
 * sub-menus whose selection is held as TabSubMenuModelIndex. Whether this tab or a sub-menu is
 * current is computed on demand by comparing indexes: the tab against the parent's TabModelIndex,
 * and each sub-menu against this TabSubMenuModelIndex. Selection therefore changes only when those
 * indexes are set. When this tab is current, sub-menu selection and removal push new or empty
 * content view models into the parent TabMenuViewModel.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.TabMenu.ViewModels;
using ObriLin.Core.Notification;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Ui.TabMenu.Models
{
    public class TabModel : AdvancedNotifyingObject, IDisposable
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly TabMenuViewModel parent;

        private int index;
        private string title;
        private string colorPreview;
        private string tooltip;
        private readonly Func<bool> isCurrentTabDelegate;
        /// <summary>
        /// Set to always visible in the constructor and replaceable through SetVisibleDelegate. It
        /// is evaluated on every read of Visible, so the rule can depend on live state.
        /// </summary>
        private Func<bool> visibleDelegate;
        private ImprovedObservableCollection<TabSubMenuModel> subMenuModels;

        private Guid tabTypeOid;

        public TabModel(TabMenuViewModel parent, IColibriLoggerSingleton logger)
        {
            // Goes through the property setter, which wraps a sorted copy, so the field starts as
            // an empty collection rather than null.
            SubMenuModels = new ImprovedObservableCollection<TabSubMenuModel>();

            this.parent = parent;
            this.logger = logger;

            visibleDelegate = () => true;
            // Computed rather than stored: true while the parent's TabModelIndex equals this tab's
            // Index, so changing either side changes the result.
            isCurrentTabDelegate = () => parent.TabModelIndex == index;
        }

        public int Index
        {
            get => index;
            set => SetValue(ref index, value);
        }

        public string Title
        {
            get => title;
            set => SetValue(ref title, value);
        }

        public string ColorPreview
        { 
            get => colorPreview;
            set => SetValue(ref colorPreview, value);
        }

        public string Tooltip
        {
            get => tooltip;
            set => SetValue(ref tooltip, value);
        }

        public bool IsCurrentTab => isCurrentTabDelegate();

        public void SetVisibleDelegate(Func<bool> newVisibleDelegate)
        {
            visibleDelegate = newVisibleDelegate;
        }

        public bool Visible => visibleDelegate();

        public ImprovedObservableCollection<TabSubMenuModel> SubMenuModels
        {
            get => subMenuModels;
            // Stores a new collection sorted by each sub-menu's Index instead of the passed
            // instance, so later changes to the caller's collection are not seen. A null value
            // makes OrderBy throw.
            set => SetValue(ref subMenuModels, new ImprovedObservableCollection<TabSubMenuModel>(value.OrderBy(s => s.Index).ToList()));
        }

        [DoNotSerializeToUi]
        public Guid TabTypeOid
        {
            get => tabTypeOid; 
            set => SetValue(ref tabTypeOid, value); 
        }

        /// <summary>
        /// Returns the first sub-menu whose Index equals TabSubMenuModelIndex, or null when none
        /// matches, for example after an out-of-range SetCurrentSubMenu.
        /// </summary>
        public TabSubMenuModel GetSelectedSubMenuModel()
        {
            return subMenuModels.FirstOrDefault(i => i.IsCurrentSubMenu);
        }

        public void AddSubMenu(TabSubMenuModel aSubMenuModel)
        {
            // New sub-menus take the next position: with three sub-menus (Index 0 to 2), the added
            // one gets Index 3, which keeps indexes contiguous.
            aSubMenuModel.Index = SubMenuModels.Count;
            SubMenuModels.Add(aSubMenuModel);
        }

        public void RemoveSubMenu(int anIndex)
        {
            if(anIndex < 0 || anIndex >= SubMenuModels.Count)
            {
                logger.ErrorFormat("Wrong index: {0}. Submenu length is {1}", anIndex, SubMenuModels.Count);
                return;
            }

            // Keeps at least one sub-menu: with a single entry the removal is refused and logged.
            if(subMenuModels.Count < 2)
            {
                logger.ErrorFormat("cannot remove a submenu: not enough remaining submenus after removal (size={0})!", subMenuModels.Count);
                return;
            }

            TabSubMenuModel tabSubMenuToRemove = subMenuModels[anIndex];
            // Looked up before renumbering, while the indexes still match TabSubMenuModelIndex.
            TabSubMenuModel selectedSubMenuBeforeRemoval = GetSelectedSubMenuModel();

            // The displayed content belongs to the sub-menu being removed, so the parent's view is
            // emptied first; SetCurrentSubMenu below supplies the replacement.
            if(tabSubMenuToRemove.IsCurrentSubMenu && IsCurrentTab)
            {
                parent.ResetCurrentViewModel();
            }

            subMenuModels.Remove(tabSubMenuToRemove);

            // Renumbers the remaining sub-menus to 0..Count-1 so that Index equals list position,
            // which AddSubMenu and the range checks rely on.
            for(int i = 0; i < subMenuModels.Count; ++i)
            {
                subMenuModels[i].Index = i;
            }

            int newSelectedSubMenuIndex = 0;

            // The removed sub-menu keeps its old Index and TabSubMenuModelIndex is still
            // unchanged, so this still tells whether it was the selected one.
            if(tabSubMenuToRemove.IsCurrentSubMenu)
            {
                //this is the removed submenu so we move the selection to the previous submenu
                if(1 < tabSubMenuToRemove.Index)
                {
                    // Example: removing the selected sub-menu at Index 3 selects Index 2; removing
                    // it at Index 0 or 1 leaves the default 0.
                    newSelectedSubMenuIndex = tabSubMenuToRemove.Index - 1;
                }
            }
            else
            {
                // Renumbering can shift the selected sub-menu's Index, so its new Index is reread
                // from the sub-menu found before renumbering.
                if(selectedSubMenuBeforeRemoval != null)
                {
                    newSelectedSubMenuIndex = selectedSubMenuBeforeRemoval.Index;
                }
                else
                {
                    logger.Error("cannot find current submenu!");
                }
            }

            // Re-selects in every branch, so a fresh content view model is created whenever this
            // tab is current, even if the removed sub-menu was not the selected one.
            SetCurrentSubMenu(newSelectedSubMenuIndex);
        }

        /// <summary>
        /// Position of the selected sub-menu; each TabSubMenuModel's IsCurrentSubMenu delegate
        /// reads it.
        /// </summary>
        internal int TabSubMenuModelIndex { get; private set; }

        public void SetCurrentSubMenu(int newTabSubMenuModelIndex)
        {
            // The index is stored and the SubMenuModels change is raised before the range check,
            // so an out-of-range value still leaves no sub-menu current but creates no content.
            TabSubMenuModelIndex = newTabSubMenuModelIndex;
            OnPropertyChanged(nameof(SubMenuModels));

            if (TabSubMenuModelIndex < 0 || TabSubMenuModelIndex >= subMenuModels.Count)
            {
                logger.ErrorFormat("Wrong index: {0}. Submenu length is {1}", TabSubMenuModelIndex, subMenuModels.Count);
                return;
            }

            // Only when this tab is current does the matching sub-menu's new content view model
            // become the parent's CurrentViewModel.
            foreach (var subMenu in subMenuModels)
            {
                if (subMenu.IsCurrentSubMenu && IsCurrentTab)
                {
                    parent.SetCurrentViewModel(subMenu.CreateContentViewModel());
                }
            }
        }

        /// <summary>
        /// Disposes each sub-menu; ColorQualityTabModel overrides this and calls it afterwards.
        /// </summary>
        public virtual void Dispose()
        {
            foreach (var subMenu in subMenuModels)
            {
                subMenu.Dispose();
            }
        }
    }
}

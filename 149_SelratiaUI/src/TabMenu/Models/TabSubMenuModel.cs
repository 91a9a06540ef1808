/*
 * Abstract base for one sub-menu entry of a tab; subclasses create and delete the content view
 * model shown for it. IsCurrentSubMenu compares Index with the owning TabModel's
 * TabSubMenuModelIndex, captured from the constructor's parent.
 */
using ObriLin.Core;
using ObriLin.Core.Notification;
using System;

namespace Selratia.Ui.TabMenu.Models
{
    public abstract class TabSubMenuModel : AdvancedNotifyingObject, IDisposable
    {
        private readonly Func<bool> isCurrentSubMenuDelegate;

        private int index;

        protected TabSubMenuModel(TabModel parent, int newIndex, string newTitle)
        {
            Index = newIndex;
            Title = newTitle;
            isCurrentSubMenuDelegate = () => parent.TabSubMenuModelIndex == Index;
        }

        public int Index 
        { 
            get => index; 
            internal set
            {
                index = value;
                // IsCurrentSubMenu is derived from Index, so renumbering in TabModel.RemoveSubMenu
                // raises its change notification.
                OnPropertyChanged(nameof(IsCurrentSubMenu));
            }
        }
        public string Title { get; set; }

        public bool IsCurrentSubMenu => isCurrentSubMenuDelegate();

        public abstract RamphastosViewModel CreateContentViewModel();
        public abstract void DeleteContentViewModel();
        public abstract void Dispose();
    }
}

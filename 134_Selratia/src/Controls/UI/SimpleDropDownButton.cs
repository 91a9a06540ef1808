/*
 * A drop-down button whose face runs one of several Guid-keyed actions: the popup lists each added
 * item, and a plain click runs the handler of the current default item. Picking a popup item makes
 * it the default and then runs it through the same click path. menuItems and eventHandlers are
 * updated together on add and remove. defaultMenuId is moved to an enabled item where one exists,
 * otherwise it is Guid.Empty and the button hides itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using Selratia.Domain.Constants;

namespace Selratia.Controls.UI
{
    public class SimpleDropDownButton : DropDownButton
    {
        public delegate void ButtonPressedEventHandler(object sender, SimpleButtonPressedEventArgs e);
        public delegate void DefaultMenuItemChangedEventHandler(object sender, DefaultMenuItemChangedEventArgs e);

        #region private constants

        private readonly DXPopupMenu popupMenu;
        /// <summary>
        /// Items keyed by the caller's Guid; the handler for each item is stored separately in
        /// eventHandlers, keyed by the item instance.
        /// </summary>
        private readonly IDictionary<Guid, DXMenuItem> menuItems;
        private readonly IDictionary<DXMenuItem, ButtonPressedEventHandler> eventHandlers;
        /// <summary>
        /// Guid.Empty means there is no default item, which also hides the button.
        /// </summary>
        private Guid defaultMenuId;
		#endregion private constants

		#region Constructor

		public SimpleDropDownButton()
		{
			popupMenu = new DXPopupMenu();
			menuItems = new Dictionary<Guid, DXMenuItem>();
			eventHandlers = new Dictionary<DXMenuItem, ButtonPressedEventHandler>();
			Click += buttonClick;
		}

		protected override void Dispose(bool disposing)
		{
			foreach (var item in menuItems.Values)
			{
				item.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Constructor

		#region public methods

		[Category("SimpleDropDownButton")]
		public event DefaultMenuItemChangedEventHandler DefaultMenuItemChanged;

		public void AddMenuItem(Guid menuId, string caption, ButtonPressedEventHandler eventHandler)
		{
            AddMenuItem(menuId,caption,GUI_ELEMENT_STATE.VISIBLE_AND_ENABLED,eventHandler);
		}

        public void AddMenuItem(Guid menuId, string caption, GUI_ELEMENT_STATE visibility, ButtonPressedEventHandler eventHandler)
        {
            DXMenuItem item;
            // Re-adding an existing id only updates its visibility; the caption and handler from
            // the first add are kept.
            if (menuItems.TryGetValue(menuId, out item))
            {
                SetVisibility(item, menuId, visibility);
                return;
            }
			var menuItem = new DXMenuItem(caption, popupClick);
			menuItems.Add(menuId, menuItem);
            // The item is already in menuItems here, so when there is no default yet this call
            // already picks the first enabled item and raises DefaultMenuItemChanged before the
            // handler is registered below.
            SetVisibility(menuItem, menuId, visibility);

            eventHandlers.Add(menuItem, eventHandler);
			popupMenu.Items.Add(menuItem);
			DropDownControl = popupMenu;

			// Only the first item in the menu is made default here, and only when it is enabled.
			if (popupMenu.Items.Count == 1 && menuItem.Enabled)
			{
				DefaultMenuItemId = menuId;
			}
		}
		
        private void SetVisibility(DXMenuItem item, Guid menuId, GUI_ELEMENT_STATE visibility)
        {
            // INVISIBLE hides and disables the item, VISIBLE shows it greyed out, and any other
            // state shows it enabled.
            if (visibility == GUI_ELEMENT_STATE.INVISIBLE)
            {
				item.Visible = false;
				item.Enabled = false;
			}
            else if (visibility == GUI_ELEMENT_STATE.VISIBLE)
            {
				item.Enabled = false;
				item.Visible = true;
			}
            else
            {
				item.Enabled = true;
				item.Visible = true;
			}

            // && binds before ||, so a new default is picked when the current default has just
            // been disabled, or when there is no default at all. Example: the default item is set
            // to VISIBLE, so it is disabled and the first enabled item takes its place.
            if (menuId == DefaultMenuItemId && !item.Enabled || DefaultMenuItemId == Guid.Empty)
            {
				SelectDefault();
			}
			// The button is shown only while some enabled item is the default.
			Visible = DefaultMenuItemId != Guid.Empty;
        }

        public void RemoveMenuItem(Guid menuId)
		{
			// The indexer throws KeyNotFoundException for an id that was never added.
			var item = menuItems[menuId];
			popupMenu.Items.Remove(item);
			menuItems.Remove(menuId);
			eventHandlers.Remove(item);

			// Removing the default item makes the first remaining enabled item the default, in
			// dictionary enumeration order.
			if (menuId == defaultMenuId)
			{
				SelectDefault();
			}
			Visible = DefaultMenuItemId != Guid.Empty;
		}

		private void SelectDefault()
		{
			// Clearing first leaves Guid.Empty when nothing is enabled. It also makes the setter
			// see a change, so DefaultMenuItemChanged fires even when the same item is picked
			// again.
			defaultMenuId = Guid.Empty;
			foreach (var item in menuItems)
			{
				if (item.Value.Enabled)
				{
					DefaultMenuItemId = item.Key;
					break;
				}
			}
		}

		[Category("SimpleDropDownButton")]
		[DefaultValue("00000000-0000-0000-0000-000000000000")]
		public Guid DefaultMenuItemId
		{
			get { return defaultMenuId; }
			set
			{
				// Unknown, disabled or unchanged ids are ignored without raising the event.
				if (value != defaultMenuId && menuItems.ContainsKey(value) && menuItems[value].Enabled)
				{
					defaultMenuId = value;
					var menuItem = menuItems[value];
					// The button face shows the caption of the default item.
					Text = menuItem.Caption;
                    if (DefaultMenuItemChanged != null)
                    {
                        DefaultMenuItemChanged(this, new DefaultMenuItemChangedEventArgs(defaultMenuId));
                    }
				}
			}
		}
        public void SetVisibility(Guid menuId, GUI_ELEMENT_STATE guiElementState)
        {
            DXMenuItem item;
            if (menuItems.TryGetValue(menuId, out item))
            {
                // Unlike AddMenuItem, INVISIBLE here removes the item and its handler completely.
                // Ids that are not present are ignored.
                switch (guiElementState)
                {
                    case GUI_ELEMENT_STATE.VISIBLE_AND_ENABLED:
                    case GUI_ELEMENT_STATE.VISIBLE:
                        SetVisibility(item, menuId, guiElementState);
                        break;
                    case GUI_ELEMENT_STATE.INVISIBLE:
                        RemoveMenuItem(menuId);
                        break;
                }
            }
        }

		#endregion public methods

		#region Event handlers

		private void buttonClick(object sender, EventArgs eventArgs)
		{
			// The wait cursor is shown while the handler runs, and the default cursor is restored
			// afterwards.
			Cursor = System.Windows.Forms.Cursors.WaitCursor;
			DXMenuItem menuItem;
			// A click does nothing when there is no default or the default item is disabled.
			if (menuItems.TryGetValue(defaultMenuId, out menuItem) &&
			    menuItem.Enabled)
			{
				ButtonPressedEventHandler handler = eventHandlers[menuItem];
				handler(this, new SimpleButtonPressedEventArgs(defaultMenuId, eventArgs));
			}
            Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// The sender is the clicked DXMenuItem, so it is found by reference among the stored
		/// items. It becomes the default and then runs as though the button itself had been
		/// clicked.
		/// </summary>
		private void popupClick(object sender, EventArgs eventArgs)
		{
			foreach (var item in menuItems)
			{
				if (item.Value == sender)
				{
					DefaultMenuItemId = item.Key;
					buttonClick(sender,eventArgs);
					break;
				}
			}
		}

		#endregion Event handlers


    }

    /// <summary>
    /// Carries the id of the new default item to DefaultMenuItemChanged listeners.
    /// </summary>
    public class DefaultMenuItemChangedEventArgs:EventArgs
    {
        private readonly Guid menuId;

        public DefaultMenuItemChangedEventArgs(Guid menuId)
        {
            this.menuId = menuId;
        }

        public Guid MenuId
        {
            get { return menuId; }
        }
    }

    /// <summary>
    /// Carries the id of the item being run and the click arguments of the button or menu item that
    /// started it.
    /// </summary>
    public class SimpleButtonPressedEventArgs : EventArgs
    {
        public Guid MenuId;
        public EventArgs OriginalEventArgs;
        public SimpleButtonPressedEventArgs(Guid menuId, EventArgs originalEventArgs)
        {
            MenuId = menuId;
            OriginalEventArgs = originalEventArgs;
        }
    }
}

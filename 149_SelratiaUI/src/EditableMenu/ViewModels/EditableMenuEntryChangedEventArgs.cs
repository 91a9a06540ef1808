/*
 * Carries the affected entry for the editable menu's changed, added and removed events.
 */
using System;

using Selratia.Ui.EditableMenu.Models;

namespace Selratia.Ui.EditableMenu.ViewModels
{
    public class EditableMenuEntryChangedEventArgs : EventArgs
    {
        public EditableMenuEntry MenuEntry { get; set; }
    }
}

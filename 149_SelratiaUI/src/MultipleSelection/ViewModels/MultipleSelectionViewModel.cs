/*
 * Holds a list of selectable items and offers commands to select all, clear all, or toggle one
 * item by identifier. Initialize must run first with a non-empty list, because every command reads
 * SelectionModels. Each command changes the items in place and then raises a change notification
 * for the whole list, since SelectionModel raises none itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.Architecture;
using Selratia.Ui.MultipleSelection.Models;
using ObriLin.Core.Commands;

namespace Selratia.Ui.MultipleSelection.ViewModels
{
    public class MultipleSelectionViewModel : ColibriViewModel
    {
        public void Initialize(List<SelectionModel> newSelectionModels)
        {
            // The list is checked for null or empty and then stored as is, so later commands
            // change the caller's own SelectionModel instances.
            Check.ArgumentListIsNotNullOrEmpty(newSelectionModels, nameof(newSelectionModels));
            SelectionModels = newSelectionModels;
        }

        private List<SelectionModel> selectionModels;

        public List<SelectionModel> SelectionModels
        {
            get => selectionModels;
            private set => SetValue(ref selectionModels, value);
        }

        private void SetIsSelectedTo(bool aValue)
        {
            SelectionModels.ForEach(s => s.IsSelected = aValue);
            OnPropertyChanged(nameof(SelectionModels));
        }

        [RamphastosCommand]
        public void SelectAll()
        {
            SetIsSelectedTo(true);
        }

        [RamphastosCommand]
        public void UnselectAll()
        {
            SetIsSelectedTo(false);
        }

        [RamphastosCommand]
        public void Select(Guid oid)
        {
            var model = SelectionModels.FirstOrDefault(s => s.Oid == oid);
            if (model == null) return;
            // This toggles rather than sets, so calling it twice with the same id restores the
            // original state. An unknown id returns early with no notification.
            model.IsSelected = !model.IsSelected;
            OnPropertyChanged(nameof(SelectionModels));
        }
    }
}

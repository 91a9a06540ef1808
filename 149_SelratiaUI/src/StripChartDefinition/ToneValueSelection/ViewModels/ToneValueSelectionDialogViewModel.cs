/*
 * Drives a modal dialog whose tabs each list selectable tone values, reusing one
 * MultipleSelectionViewModel for every tab. Initialize stores the tab models, the result callback
 * and the preview elements, then opens tab 0. SelectTab re-initializes the shared selection view
 * model with that tab's entries. OkCommand gathers the selected Oids across all tabs, passes them
 * to the callback and raises Close. CloseCommand raises Close without calling the callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.Architecture;
using Selratia.Ui.Modal;
using Selratia.Ui.MultipleSelection.ViewModels;
using Selratia.Ui.StripChartDefinition.ToneValueSelection.Models;
using ObriLin.Core.Commands;

namespace Selratia.Ui.StripChartDefinition.ToneValueSelection.ViewModels
{
    public class
        ToneValueSelectionDialogViewModel : ColibriViewModel, IClosableModalDialogViewModel
    {
        private string title;
        private Action<IReadOnlyCollection<Guid>, List<IPreviewElement>> okAction;
        private int tabIndex;
        private MultipleSelectionViewModel currentSelectionViewModel;
        private List<ToneValueSelectionModel> toneValueSelectionModels;
        private List<IPreviewElement> previewElements;

        public ToneValueSelectionDialogViewModel(MultipleSelectionViewModel multipleSelectionViewModel)
        {
            CurrentSelectionViewModel = multipleSelectionViewModel;
        }

        public void Initialize(string newTitle, List<ToneValueSelectionModel> newToneValueSelectionModels,
            List<IPreviewElement> newPreviewElements,
            Action<IReadOnlyCollection<Guid>, List<IPreviewElement>> newOkAction)
        {
            // ShowTabs, SelectTab and OkCommand depend on a non-empty model list and a callback.
            Check.ArgumentListIsNotNullOrEmpty(newToneValueSelectionModels, nameof(newToneValueSelectionModels),
                nameof(Initialize));
            Check.ArgumentNullCheck(newOkAction, nameof(newOkAction), nameof(Initialize));

            Title = newTitle;
            ToneValueSelectionModels = newToneValueSelectionModels;
            previewElements = newPreviewElements;
            okAction = newOkAction;
            // The tab models must be stored before this call, because it reads them.
            SelectTab(0);
            OnPropertyChanged(nameof(ShowTabs));
        }

        public bool ModalModeActive => true;

        public string Title
        {
            get => title;
            private set => SetValue(ref title, value);
        }

        public event Action Close;

        /// <summary>
        /// Tabs appear only with two or more models, so a single model hides them. Reading this
        /// before Initialize would dereference a null list.
        /// </summary>
        public bool ShowTabs => ToneValueSelectionModels.Count > 1;

        public int TabIndex
        {
            get => tabIndex;
            private set => SetValue(ref tabIndex, value);
        }

        public MultipleSelectionViewModel CurrentSelectionViewModel
        {
            get => currentSelectionViewModel;
            private set => SetValue(ref currentSelectionViewModel, value);
        }

        public List<ToneValueSelectionModel> ToneValueSelectionModels
        {
            get => toneValueSelectionModels;
            private set => SetValue(ref toneValueSelectionModels, value);
        }

        [RamphastosCommand]
        public void OkCommand()
        {
            // Flattens the selection in tab order, then entry order. For example, tab 0 with A
            // selected and tab 1 with B and C selected yields [A, B, C].
            var selectedColorIds = ToneValueSelectionModels.SelectMany(s =>
                    s.SelectionModels.Where(t => t.IsSelected)
                        .Select(t => t.Oid)
                )
                .ToList();
            okAction.Invoke(selectedColorIds, previewElements);
            OnClose();
        }

        [RamphastosCommand]
        public void SelectTab(int newTabIndex)
        {
            // With two tabs, an index of 2 or higher throws before TabIndex changes.
            if (newTabIndex >= ToneValueSelectionModels.Count)
            {
                throw new Exception("Invalid Index");
            }

            TabIndex = newTabIndex;
            CurrentSelectionViewModel.Initialize(ToneValueSelectionModels[newTabIndex].SelectionModels);
        }

        [RamphastosCommand]
        public void CloseCommand()
        {
            OnClose();
        }

        private void OnClose()
        {
            // With no subscriber, closing does nothing.
            Close?.Invoke();
        }
    }
}

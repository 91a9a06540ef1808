/*
 * Coordinates a two-step accordion: a layout-definition step and a patch-definition step, each
 * backed by a child view model passed to the constructor. Initialize hands callbacks and settings
 * to both children, and the Update methods forward later changes to them. The patch step's title
 * is kept here. It shows generic text until a single patch is addressed, then names that patch by
 * row label and column number. One command collapses and expands the layout step.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Ui.StripChartDefinition.LayoutDefinition.Models;
using Selratia.Ui.StripChartDefinition.LayoutDefinition.ViewModels;
using Selratia.Ui.StripChartDefinition.PatchDefinition.Interfaces;
using Selratia.Ui.StripChartDefinition.PatchDefinition.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.Files;

namespace Selratia.Ui.StripChartDefinition.Accordion.ViewModels {
    public class AccordionViewModel : ColibriViewModel {
        private readonly INumberToLetterConverter numberToLetterConverter;

        /// <summary>
        /// Both child view models are set only here, since their setters are private. The layout
        /// step starts expanded.
        /// </summary>
        public AccordionViewModel(LayoutDefinitionViewModel layoutDefinitionViewModel,
            PatchDefinitionViewModel patchDefinitionViewModel,
            INumberToLetterConverter numberToLetterConverter) {
            LayoutDefinitionViewModel = layoutDefinitionViewModel;
            PatchDefinitionViewModel = patchDefinitionViewModel;
            this.numberToLetterConverter = numberToLetterConverter;
            IsLayoutStepCollapsed = false;
        }

        /// <summary>
        /// Call this before the Update methods. The CGATS load and clear-all callbacks go to the
        /// layout child. The measure, CxF, CIELab, database-import and single-patch clear callbacks
        /// go to the patch child. chartOrPatchCannotBeModified goes to both.
        /// </summary>
        public void Initialize(LayoutModel layoutModel, Action<IList<FileLoadResult>> loadFromCGatsFileAction,
            Action clearAllPatchesAction, Action measureAction, Action<IList<FileLoadResult>> loadFromCxFAction,
            Action cieLabDefinitionAction, Func<Task> importFromDatabaseAsyncFunc, Action clearPatchAction,
            JobAttributeSettings jobAttributeSettings, JobVisibilitySettings jobVisibilitySettings,
            bool aIsTemplateFlag, bool chartOrPatchCannotBeModified) {
            LayoutDefinitionViewModel.Initialize(layoutModel, loadFromCGatsFileAction, clearAllPatchesAction,
                chartOrPatchCannotBeModified);
            PatchDefinitionViewModel.Initialize(measureAction, loadFromCxFAction, cieLabDefinitionAction,
                importFromDatabaseAsyncFunc, clearPatchAction, jobAttributeSettings, jobVisibilitySettings,
                aIsTemplateFlag, chartOrPatchCannotBeModified);
        }

        public void UpdateLayoutDefinitionViewModel(LayoutModel layoutModel) {
            LayoutDefinitionViewModel.Update(layoutModel);
        }

        /// <summary>
        /// Used when no single patch is addressed: the title is reset to the plain patch-definition
        /// text before the child refreshes.
        /// </summary>
        public void UpdatePatchDefinition() {
            PatchDefinitionViewModelTitle = LiteralsResx.PatchDefinition;

            PatchDefinitionViewModel.Update();
        }

        public void UpdatePatchTypeAndInkDefinition() {
            PatchDefinitionViewModel.UpdatePatchTypeAndInkDefinition();
        }

        public void UpdatePatchValidation() {
            PatchDefinitionViewModel.UpdatePatchValidation();
        }

        /// <summary>
        /// The title shows the converter's label for rowIndex and a 1-based column number. For
        /// example, rowIndex 0 and columnIndex 2 give the converter's label for 0 and column 3.
        /// </summary>
        public void UpdatePatchDefinition(IPatchModel patchModel, int columnIndex, int rowIndex) {
            PatchDefinitionViewModelTitle = string.Format(
                LiteralsResx.PatchDefinition0_1,
                NumberToRowLabel(rowIndex),
                columnIndex + 1
            );

            PatchDefinitionViewModel.Update(patchModel);
        }

        public bool IsLayoutStepCollapsed {
            get => isLayoutStepCollapsed;
            private set => SetValue(ref isLayoutStepCollapsed, value, nameof(IsLayoutStepCollapsed));
        }
        private bool isLayoutStepCollapsed;

        public void UpdateVisibility(JobVisibilitySettings jobVisibilitySettings) {
            patchDefinitionViewModel.UpdateVisibility(jobVisibilitySettings);
        }

        public void UpdateAttributeSettings(JobAttributeSettings jobAttributeSettings) {
            PatchDefinitionViewModel.UpdateAttributeSettings(jobAttributeSettings);
        }
        
        /// <summary>
        /// rowIndex is passed unchanged, so any shift from a zero-based index to a label is left to
        /// the converter.
        /// </summary>
        private string NumberToRowLabel(int rowIndex) => numberToLetterConverter.Convert(rowIndex);

        /// <summary>
        /// Flips the layout step between collapsed and expanded. Within this class, only this
        /// command changes the flag after construction.
        /// </summary>
        [RamphastosCommand]
        public void ToggleCollapseState() {
            IsLayoutStepCollapsed = !IsLayoutStepCollapsed;
        }

        #region Properties

        /// <summary>
        /// Fixed text with no setter, so it raises no change notification.
        /// </summary>
        public string LayoutDefinitionViewModelTitle => LiteralsResx.ChartDefinition;

        public LayoutDefinitionViewModel LayoutDefinitionViewModel {
            get => layoutDefinitionViewModel;
            private set => SetValue(ref layoutDefinitionViewModel, value, nameof(LayoutDefinitionViewModel));
        }
        private LayoutDefinitionViewModel layoutDefinitionViewModel;

        public string PatchDefinitionViewModelTitle {
            get => patchDefinitionViewModelTitle;
            private set => SetValue(ref patchDefinitionViewModelTitle, value, nameof(PatchDefinitionViewModelTitle));
        }
        private string patchDefinitionViewModelTitle;

        public PatchDefinitionViewModel PatchDefinitionViewModel {
            get => patchDefinitionViewModel;
            private set => SetValue(ref patchDefinitionViewModel, value, nameof(PatchDefinitionViewModel));
        }
        private PatchDefinitionViewModel patchDefinitionViewModel;
        #endregion
    }
}

/*
 * Backs a modal dialog shown while CGATS data is imported. The user confirms how the detected
 * patch count is laid out in rows and columns, and which illuminant-observer pair to use.
 * Initialize checks its inputs and proposes a grid, taken from the descriptor's row count or else
 * from a near-square split. It also builds the illuminant-observer choices from the given job
 * conditions. OkCommand rejects a grid with fewer slots than detected patches, maps the chosen ID
 * back to a job condition, calls the caller's callback and raises Close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Modal;
using ObriLin.Core.Commands;

namespace Selratia.Ui.StripChartDefinition.CgatsImportDefinition.ViewModels {
    /// <summary>
    /// Presents layout and illuminant-observer related options during CGATS data import
    /// </summary>
    public class CgatsImportDefinitionViewModel : ColibriViewModel, IClosableModalDialogViewModel {
        /// <summary>
        /// Set by Initialize, read when the grid is proposed, and handed back unchanged to
        /// okAction.
        /// </summary>
        private IIso12642Descriptor iso12642Descriptor;

        private IReadOnlyCollection<JobCondition> conditions;
        /// <summary>
        /// Receives the descriptor, the chosen condition, then the column count and the row count,
        /// in that order.
        /// </summary>
        private Action<IIso12642Descriptor, JobCondition, int, int> okAction;

        /// <summary>
        /// Must run before either command. Layout values are set before the illuminant-observer
        /// values.
        /// </summary>
        public void Initialize(JobCondition defaultCondition,
            IReadOnlyCollection<JobCondition> newConditions,
            StdIlluminantObserver illuminantObserver,
            IIso12642Descriptor newIso12642Descriptor,
            Action<IIso12642Descriptor, JobCondition, int, int> newOkAction) {
            Check.ArgumentNullCheck(defaultCondition, "defaultCondition", "Initialize");
            Check.ArgumentListIsNotNullOrEmpty(newConditions, "newConditions", "Initialize");
            Check.ArgumentNullCheck(newIso12642Descriptor, "newIso12642Descriptor", "Initialize");
            // This check is what allows the later NumberOfDataSet!.Value to be read without a null
            // test.
            Check.ArgumentNullCheck(newIso12642Descriptor.NumberOfDataSet, "NumberOfDataSet", "Initialize");
            Check.ArgumentNullCheck(newOkAction, "newOkAction", "Initialize");

            iso12642Descriptor = newIso12642Descriptor;
            okAction = newOkAction;
            InitializeLayoutRelatedValues();

            DetectedIlluminantObserver = illuminantObserver;
            InitializeIlluminantObserverRelatedValues(defaultCondition, newConditions);
        }

        #region ClosableModalDialog contract

        public bool ModalModeActive => true;

        public string Title => LiteralsResx.CgatsImportDefinitionTile;

        public event Action Close;

        #endregion
        #region layout related properties and methods
        
        private void InitializeLayoutRelatedValues() {
            DetectedNumberOfTargets = iso12642Descriptor.NumberOfDataSet!.Value;
            DetectedNumberOfRows = iso12642Descriptor.NumberOfRows;

            //If number of rows has been detected
            if (iso12642Descriptor.NumberOfRows != null && iso12642Descriptor.NumberOfRows > 1){
                NumberOfRows = iso12642Descriptor.NumberOfRows!.Value;
                NumberOfColumns = (int)Math.Ceiling((double)DetectedNumberOfTargets / NumberOfRows);
                OnPropertyChanged(nameof(NumberOfTargets));

                return;
            }

            //Try to approximate something like a square by going through 20 posibilities and seeing which pair
            //can be turned into a square by multplying the row by their quotient
            for (var i = Math.Min(20, DetectedNumberOfTargets); i > 0; i--){
                if (DetectedNumberOfTargets % i == 0 && i <= DetectedNumberOfTargets / i){
                    NumberOfColumns = DetectedNumberOfTargets / i;
                    NumberOfRows = i;
                    OnPropertyChanged(nameof(NumberOfTargets));

                    return;
                }
            }
        }

        public int DetectedNumberOfTargets {
            get => detectedNumberOfTargets;
            private set => SetValue(ref detectedNumberOfTargets, value, nameof(DetectedNumberOfTargets));
        }
        private int detectedNumberOfTargets;

        public int? DetectedNumberOfRows {
            get => detectedNumberOfRows;
            private set => SetValue(ref detectedNumberOfRows, value, nameof(DetectedNumberOfRows));
        }
        private int? detectedNumberOfRows;

        public int NumberOfRows {
            get => numberOfRows;
            set{
                // NumberOfTargets and InvalidNumberOfTargets derive from rows and columns, so both
                // are re-announced on every change.
                SetValue(ref numberOfRows, value, nameof(NumberOfRows));
                OnPropertyChanged(nameof(NumberOfTargets));
                OnPropertyChanged(nameof(InvalidNumberOfTargets));
            }
        }
        private int numberOfRows;

        public int NumberOfColumns{
            get => numberOfColumns;
            set{
                SetValue(ref numberOfColumns, value, nameof(NumberOfColumns));
                OnPropertyChanged(nameof(NumberOfTargets));
                OnPropertyChanged(nameof(InvalidNumberOfTargets));
            }
        }
        private int numberOfColumns;

        public int NumberOfTargets => numberOfColumns * numberOfRows;

        /// <summary>
        /// True when the grid has too few slots: 4 rows by 5 columns gives 20, which is below 24
        /// detected.
        /// </summary>
        public bool InvalidNumberOfTargets => NumberOfTargets < DetectedNumberOfTargets;
        
        #endregion
        #region Illuminant-observer related properties and methods

        private void InitializeIlluminantObserverRelatedValues(JobCondition defaultCondition, IReadOnlyCollection<JobCondition> newConditions) {
            conditions = newConditions;

            // One entry per job condition, in the collection's order. Each entry is built from
            // that condition's illuminant and observer.
            IlluminantObservers = [..
                conditions.Select(c => StdIlluminantObserver.TryFromIllAndObs(c.StdIlluminant, c.StdObserver))
            ];

            // The initial selection comes from the default condition's illuminant-observer pair.
            SelectedIlluminantObserverId = StdIlluminantObserver.TryFromIllAndObs(
                defaultCondition.StdIlluminant,
                defaultCondition.StdObserver
            ).Id;

            OnPropertyChanged(nameof(SelectedIlluminantObserverId));
        }

        public StdIlluminantObserver DetectedIlluminantObserver {
            get => detectedIlluminantObserver;
            private set => SetValue(ref detectedIlluminantObserver, value, nameof(DetectedIlluminantObserver));
        }
        private StdIlluminantObserver detectedIlluminantObserver;

        /// <summary>
        /// A plain field, not a notifying property. Initialize fills it before the selected ID is
        /// announced.
        /// </summary>
        public List<StdIlluminantObserver> IlluminantObservers;

        public int SelectedIlluminantObserverId {
            get => selectedIlluminantObserverId;
            set => SetValue(ref selectedIlluminantObserverId, value, nameof(SelectedIlluminantObserverId));
        }

        private int selectedIlluminantObserverId;

        #endregion
        #region Command handlers

        [RamphastosCommand]
        public void OkCommand() {
            // Returns without closing, so the dialog stays open until the grid has enough slots.
            if (InvalidNumberOfTargets) {
                return;
            }

            // Find the selected illuminant observer by its ID
            var selectedIlluminantObserver =
                IlluminantObservers.FirstOrDefault(i => i.Id == SelectedIlluminantObserverId) ??
                throw new Exception("Invalid illuminant observer Id.");

            // Find a matching job condition 
            var selectedCondition = conditions.First(c =>
                c.StdIlluminant == selectedIlluminantObserver.Illuminant &&
                c.StdObserver == selectedIlluminantObserver.Observer
            );

            // okAction runs before Close is raised.
            okAction(iso12642Descriptor, selectedCondition, numberOfColumns, numberOfRows);
            OnClose();
        }

        [RamphastosCommand]
        public void CloseCommand() {
            OnClose();
        }

        private void OnClose() {
            // Does nothing when no handler is attached to Close.
            Close?.Invoke();
        }
        #endregion
    }
}

/*
 * Delta widget view model that shows one colorimetry grid per job condition of its data source,
 * each with a title taken from that condition's illuminant and observer. The grids are built by
 * the injected ColorimetryViewModel. Initialize subscribes to the data source's selected-sequence
 * and recipe-prediction events, and both rebuild the grids and titles through the same update.
 * Dispose removes those subscriptions. The widget keeps no settings of its own.
 */
using System;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.Colorimetry.App;
using Selratia.Ui.Widgets.Colorimetry.ViewModels;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Grid.ViewModels;

namespace Selratia.Ui.Widgets.Delta.ViewModels
{
    public class DeltaViewModel : DataContextWidgetViewModel<Guid, IHasColorimetryData>, IDeltaWidget
    {
        #region fields

        private readonly ColorimetryViewModel colorimetryViewModel;
        private ImprovedObservableCollection<GenericGridViewModel<ColorimetryRowModel>> gridViewModels;
        private ImprovedObservableCollection<string> gridTitles;

        #endregion

        #region ctor

        public DeltaViewModel(ColorimetryViewModel colorimetryViewModel)
        {
            this.colorimetryViewModel = colorimetryViewModel;
        }

        #endregion

        #region public interface

        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            // The handlers are attached before the first update, so a change after this point also
            // triggers a rebuild.
            DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
            DataSource.RecipePredictionChanged += DataSourceOnRecipePredictionChanged;
            UpdateFromDataSource();
            WatchPropertyChanges = false;
        }

        public ImprovedObservableCollection<GenericGridViewModel<ColorimetryRowModel>> GridViewModels
        {
            get => gridViewModels; 
            private set => SetValue(ref gridViewModels, value);
        }

        public ImprovedObservableCollection<string> GridTitles
        {
            get => gridTitles;
            private set => SetValue(ref gridTitles, value);
        }

        public override IWidgetSettingsModel GetSettings()
        {
            // The widget has no settings to persist, so it returns null.
            return null;
        }

        public override string Title => LiteralsResx.Delta;

        public override void Dispose()
        {
            // Without a data source there is nothing to unsubscribe from.
            if (DataSource == null)
            {
                return;
            }
            DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
            DataSource.RecipePredictionChanged -= DataSourceOnRecipePredictionChanged;
        }

        #endregion

        #region private methods

        private void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
        {
            UpdateFromDataSource();
        }

        private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
        {
            UpdateFromDataSource();
        }

        /// <summary>
        /// Builds fresh collections and assigns them only once they are complete, so
        /// GridViewModels[i] and GridTitles[i] always describe the same job condition. For example,
        /// two job conditions give two grids and two titles in the same order, and no job
        /// conditions give two empty collections.
        /// </summary>
        private void UpdateFromDataSource()
        {
            var viewModels = new ImprovedObservableCollection<GenericGridViewModel<ColorimetryRowModel>>();
            var titles = new ImprovedObservableCollection<string>();
            foreach (var jobCondition in DataSource.JobConditions)
            {
                viewModels.Add(colorimetryViewModel.CreateGridViewModelFromJobCondition(jobCondition, DataSource, false));
                // The grid title is the display name of the illuminant and observer pair for this
                // condition.
                var illAndObs = Selratia.Domain.Constants.StdIlluminantObserver.TryFromIllAndObs(jobCondition.StdIlluminant, jobCondition.StdObserver);
                titles.Add(illAndObs.DisplayName);
            }
            // Both properties are replaced through SetValue instead of being cleared and refilled,
            // so the old collections are never modified.
            GridViewModels = viewModels;
            GridTitles = titles;
        }

        #endregion
    }
}

/*
 * Holds the spectral data widget's state: the settings it was handed and a spectral data tuple
 * taken from its data source. Initialize stores the settings and then fetches the tuple for the
 * default condition. GetSettings returns that same settings object, and TargetSpectralData reads
 * through the tuple.
 */
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.Common.ViewModels;
using System;

namespace Selratia.Ui.Widgets.SpectralData.ViewModels
{
    public class SpectralDataWidgetViewModel : DataContextWidgetViewModel<Guid, IHasSpectralDataForWidget>, ISpectralDataWidget
    {
        private IWidgetSettingsModel settings;
        public IWidgetSettingsModel Settings
        {
            get => settings;
            private set => SetValue(ref settings, value);
        }

        private SpectralDataTuple spectralDataTuple;
        public SpectralDataTuple SpectralDataTuple
        {
            get => spectralDataTuple;
            private set => SetValue(ref spectralDataTuple, value);
        }

        /// <summary>
        /// Yields null while SpectralDataTuple is unset, for example before Initialize has run.
        /// </summary>
        public Selratia.Domain.DataContext.WidgetDataSource.SpectralData TargetSpectralData => SpectralDataTuple?.TargetSpectralData;

        public override void Dispose()
        {
        }

        /// <summary>
        /// Both properties are assigned only here, because their setters are private.
        /// </summary>
        public override void Initialize(IWidgetSettingsModel widgetSettings)
        {
            Settings = widgetSettings;
            SpectralDataTuple = DataSource.GetSpectralDataTupleForDefaultCondition();
        }

        public override IWidgetSettingsModel GetSettings()
        {
            return Settings;
        }

        public override string Title => LiteralsResx.SPECTRAL_DATA;
    }
}

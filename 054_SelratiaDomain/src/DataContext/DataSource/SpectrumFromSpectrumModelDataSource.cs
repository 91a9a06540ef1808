/*
 * Turns a set of spectrum models into spectral curves and a standard-deviation curve for display,
 * and serves them as a data source whose condition selection is fixed and empty. SetSpectrum is
 * the entry point: it builds both curve collections through the spectral curve service, stores the
 * min and max spectral values, raises property change notifications and then signals a sequence
 * change. The accessor methods return the stored results and ignore their Guid argument. Until
 * SetSpectrum runs, the curve collections are null and the min and max values are NaN.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Notification;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using System;
using System.Linq;

namespace Selratia.Domain.DataContext.DataSource
{
    public class SpectrumFromSpectrumModelDataSource
    : NotifyingObject, IDataSource, IHasSpectralCurvesConditionNameAndOidListAndDefaultConditionOid, IHasJobVisibilitySettings
    {
        private readonly IColibriLoggerSingleton logger;
        private readonly ISpectralCurveService spectralCurveService;

        private ImprovedObservableCollection<ISpectralCurve> spectralCurves;
        private ImprovedObservableCollection<ISpectralCurve> deviationCurves;
        private double maxSpectralValue = double.NaN;
        private double minSpectralValue = double.NaN;
        private bool transmissionMode = false;

        /// <summary>
        /// One settings instance is created with the object, and VisibilitySettings returns that
        /// same instance for the object's whole lifetime.
        /// </summary>
        private readonly JobVisibilitySettings visibility = new JobVisibilitySettings();

        public SpectrumFromSpectrumModelDataSource(IColibriLoggerSingleton logger, ISpectralCurveService spectralCurveService)
        {
            this.logger = logger;
            this.spectralCurveService = spectralCurveService;
        }

        public virtual void Initialize() { }
        public virtual void Dispose() { }

        public void SetSpectrum(System.Collections.Generic.ICollection<SpectrumModel> spectrumModels, bool onlyShowAverage)
        {
            // The out parameters write straight into the fields, so the min, max and transmission
            // values match the curves built in the same call.
            spectralCurves = CreateSpectralCurves(spectrumModels, onlyShowAverage, out this.maxSpectralValue, out this.minSpectralValue, out this.transmissionMode);
            // Deviation is computed from all models, whatever onlyShowAverage says.
            deviationCurves = CreateDeviationSpectralCurves(spectrumModels);
            OnPropertyChanged("SpectralCurves");
            OnPropertyChanged("DeviationCurves");

            // Raised last, after both collections and fields are replaced; it carries Guid.Empty
            // rather than a sequence id.
            SelectedSequenceChanged?.Invoke(new SelectedJobSequenceChangedEventArgs(Guid.Empty));
        }

        [DoNotSerializeToUi]
        public ImprovedObservableCollection<ISpectralCurve> SpectralCurves(Guid a)
        {
            return spectralCurves;
        }

        [DoNotSerializeToUi]
        public ImprovedObservableCollection<ISpectralCurve> DeviationCurves(Guid a)
        {
            return deviationCurves;
        }

        [DoNotSerializeToUi]
        public double MaxSpectralValue(Guid a)
        {
            return maxSpectralValue;
        }

        [DoNotSerializeToUi]
        public double MinSpectralValue(Guid a)
        {
            return minSpectralValue;
        }

        [DoNotSerializeToUi]
        public bool TransmissionMode
        {
            get
            {
                return transmissionMode;
            }
        }

        private ImprovedObservableCollection<ISpectralCurve> CreateSpectralCurves(
            System.Collections.Generic.ICollection<SpectrumModel> spectrumModels,
            bool onlyShowAverage,
            out double aMaxSpectralValue,
            out double aMinSpectralValue,
            out bool aTransmissionMode)
        {
            // Callers see these defaults of 0 to 1 and non-transmission when the input is null or
            // empty.
            aMinSpectralValue = 0;
            aMaxSpectralValue = 1;
            aTransmissionMode = false;

            if (spectrumModels == null || !spectrumModels.Any())
            {
                return new ImprovedObservableCollection<ISpectralCurve>();
            }

            var spectralCurves = new ImprovedObservableCollection<ISpectralCurve>();

            foreach (var spectrumModel in spectrumModels)
            {
                // With onlyShowAverage set, measurement spectra are skipped and only Average
                // entries become curves; otherwise every model is added.
                if (spectrumModel.SpectrumType != SpectrumType.Average && onlyShowAverage)
                {
                    continue;
                }
                spectralCurveService.AddSpectralCurvesFromSpectralData(spectralCurves, spectrumModel.Name, spectrumModel.Oid, SpectrumCurveType.Physical, spectrumModel.SpectralData, SpectralCurveSpecularEnum.Undefined);
            }
            
            // The range is taken from the curves actually added, so skipped measurements do not
            // widen it.
            spectralCurveService.GetMinMaxSpectralValues(out double minSpectralValue, out double maxSpectralValue, spectralCurves);

            aMinSpectralValue = minSpectralValue;
            aMaxSpectralValue = maxSpectralValue;

            logger.DebugFormat("SpectrumFromSpectrumModel Added '{0}' spectra.", spectralCurves.Count);

            return spectralCurves;
        }

        private ImprovedObservableCollection<ISpectralCurve> CreateDeviationSpectralCurves(System.Collections.Generic.ICollection<SpectrumModel> spectrumModels)
        {
            var deviationCurves = new ImprovedObservableCollection<ISpectralCurve>();

            // At least three models including an Average are needed; with one Average this means
            // two or more measurements, so the n-1 divisor below is at least one.
            if (spectrumModels == null || spectrumModels.Count < 3 || spectrumModels.Count(s => s.SpectrumType == SpectrumType.Average) == 0)
            {
                return deviationCurves;
            }

            // The first Average model is the reference; its length sets how many points are
            // compared, and each measurement is read at the same indices.
            double[] averageData = spectrumModels.FirstOrDefault(s => s.SpectrumType == SpectrumType.Average).SpectralData;
            double[] deviationData = new double[averageData.Length];

            foreach (var measurement in spectrumModels.Where(s => s.SpectrumType != SpectrumType.Average))
            {
                for (int index = 0; index < averageData.Length; index++)
                {
                    double difference = measurement.SpectralData[index] - averageData[index];
                    deviationData[index] += difference * difference;
                }
            }

            // Every model except one Average counts as a measurement, and dividing by
            // measurementCount - 1 gives the sample standard deviation. Example: average 0.5 with
            // measurements 0.4 and 0.6 gives a sum of 0.02 and a count of 2, so the result is
            // sqrt(0.02 / 1) ≈ 0.141.
            int measurementCount = spectrumModels.Count - 1;
            for (int index = 0; index < averageData.Length; index++)
            {
                deviationData[index] = Math.Sqrt(deviationData[index] / (measurementCount - 1));
            }

            spectralCurveService.AddDeviationCurvesFromSpectralData(deviationCurves, LiteralsResx.StandardDeviation, deviationData, SpectralCurveSpecularEnum.Undefined);

            return deviationCurves;
        }

        public event SelectedJobSequenceChangedEventHandler SelectedSequenceChanged;

        /// <summary>
        /// Input record for SetSpectrum: Oid and Name label the curve, SpectralData holds the
        /// values, and SpectrumType decides whether the entry is a reference average or a
        /// measurement.
        /// </summary>
        public struct SpectrumModel
        {
            public readonly Guid? Oid;
            public readonly string Name;
            public readonly double[] SpectralData;
            public SpectrumType SpectrumType;
            public SpectrumModel(
                Guid? oid,
                string name,
                double[] spectralData,
                SpectrumType spectrumType)
            {
                Oid = oid;
                Name = name;
                SpectralData = spectralData;
                SpectrumType = spectrumType;
            }
        }

        public enum SpectrumType
        {
            Measurement = 0,
            Average = 1
        }

        /// <summary>
        /// Each read returns a new empty list, so condition filtering through the extension methods
        /// finds nothing for this source.
        /// </summary>
        [DoNotSerializeToUi]
        public System.Collections.Generic.IList<IEvaluationConditionWithConditionOidAndName> ConditionNameAndOidList => new System.Collections.Generic.List<IEvaluationConditionWithConditionOidAndName>();

        [DoNotSerializeToUi]
        public Guid DefaultConditionOid => Guid.Empty;

        [DoNotSerializeToUi]
        public bool ConditionSelectionEnabled => false;
        public bool IsTemplate => false;
        public JobVisibilitySettings VisibilitySettings => visibility;
    }
}

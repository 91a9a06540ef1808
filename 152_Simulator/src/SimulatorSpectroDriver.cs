using System;
using System.Data;
using System.Drawing;
using System.IO;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.Colorimetry;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.Events;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Spectrometer.Legacy.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.Abstractions;
using Selratia.Spectrometer.Windows.OnTheWayOut.UI;

namespace Simulator
{
    /// <summary>
    /// The program's own instrument: it measures spectra without a device. A measurement takes
    /// the spectrum chosen in the local trigger window (NextY) or a new random one, varies it by
    /// the randomness, shifts its colour by the offsets and adds it to the driver's spectrum once
    /// per angle, under conditions built from the simulator's configuration (format, geometry,
    /// mode, identity).
    /// </summary>
    public class SimulatorSpectroDriver : DriverBase, ISpectroDriver, IDisposable, IHasSpectroDriverConfiguration
    {
        public static readonly InstrumentType MasterInstrumentType = InstrumentType.SIMULATOR;

        private readonly IObjectFactory objectFactory;
        private readonly Random random = new Random();
        private SimulationConfigDS configurationDs = null!;
        private LocalTriggerForm? localTriggerForm;
        private int randomness;

        public SimulatorSpectroDriver(IObjectFactory objectFactory) : base(objectFactory)
        {
            this.objectFactory = objectFactory;
            InitDriver();
        }

        public static string DisplayName => MasterInstrumentType.DisplayName;

        public override string DriverDisplayName => DisplayName;

        protected override InstrumentType DriverMasterInstrumentType => MasterInstrumentType;

        #region Values set by the local trigger window

        /// <summary>
        /// The spectrum the next measurement starts from; used once. Without it the measurement
        /// starts from a new random spectrum.
        /// </summary>
        public double[]? NextY { get; set; }

        /// <summary>
        /// The spectrum the last measurement started from (the very array, so the window can tell
        /// a spectrum of its history measured again).
        /// </summary>
        public double[]? Y { get; private set; }

        /// <summary>
        /// Colour offsets (CIE L*, a*, b*, C*, h) every spectrum of a measurement is shifted by.
        /// </summary>
        public double LOffset { get; set; }
        public double AOffset { get; set; }
        public double BOffset { get; set; }
        public double COffset { get; set; }
        public double HOffset { get; set; }

        /// <summary>
        /// Colour offsets the angles after the first are shifted by in addition.
        /// </summary>
        public double LOffsetMultiAngle { get; set; }
        public double AOffsetMultiAngle { get; set; }
        public double BOffsetMultiAngle { get; set; }
        public double COffsetMultiAngle { get; set; }
        public double HOffsetMultiAngle { get; set; }

        /// <summary>
        /// The window's "alignment white chart" choice, handed on with each measurement.
        /// </summary>
        public bool AddMelveNexValues { get; set; }

        /// <summary>
        /// Number of spectra (angles) a measurement gives; 0 or less: as many as the configured
        /// geometry has.
        /// </summary>
        public int ScanningMode { get; set; }

        /// <summary>
        /// How much each measured value varies around the spectrum it starts from: 0 to 100, a
        /// tenth of a percent of the value per step (10 gives up to ±1 %).
        /// </summary>
        public void SetRandomness(int value)
        {
            randomness = Math.Max(0, Math.Min(100, value));
        }

        #endregion

        public DataSet ConfigurationDS
        {
            get => configurationDs;
            set
            {
                // Merging keeps the instance the configuration control and the trigger window
                // work on.
                if (!ReferenceEquals(configurationDs, value))
                {
                    configurationDs.Clear();
                    configurationDs.Merge(value);
                }

                EnsureLocalTriggerSettings();
                randomness = configurationDs.Configuration[0].Randomness;
                InitSpectrumConditions();
            }
        }

        public ConfigurationControlBase ConfigurationControl => new ConfigurationControl(configurationDs);

        /// <summary>
        /// The simulator has no picture of its own.
        /// </summary>
        public Image? InstrumentImage => null;

        public override string SerialNumber => configurationDs.Configuration[0].SerialNumber;

        public bool Measure()
        {
            var config = configurationDs.Configuration[0];
            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.BeginMeasure);

            var start = NextY != null ? ToFormat(NextY, config.StartWL, config.NoOfDatapoints) : RandomSpectrum(config.NoOfDatapoints);
            // The window's choice is used once; without a new one the next measurement is random.
            Y = NextY ?? start;
            NextY = null;

            var numberOfSpectra = ScanningMode > 0 ? ScanningMode : Math.Max(1, config.noSpectra);
            for (var sequence = 1; sequence <= numberOfSpectra; sequence++)
            {
                var values = Vary(start);
                values = ShiftColour(values, LOffset, AOffset, BOffset, COffset, HOffset);
                if (sequence > 1)
                {
                    values = ShiftColour(values, LOffsetMultiAngle, AOffsetMultiAngle, BOffsetMultiAngle, COffsetMultiAngle, HOffsetMultiAngle);
                }

                SpectrumBo.AddSpectrum(values, sequence, sequence == numberOfSpectra);
            }

            FireMeasureStatus(MeasureStatusEventArgs.MeasurementStatus.EndMeasure);
            return true;
        }

        /// <summary>
        /// The simulator needs no calibration.
        /// </summary>
        public void Calibrate()
        {
        }

        public bool IsLocalTrigger() => configurationDs.Configuration[0].LocalTrigger;

        /// <summary>
        /// With local trigger on, opens the trigger window, from which the user measures.
        /// </summary>
        public bool InitLocalTrigger()
        {
            var config = configurationDs.Configuration[0];
            if (!config.LocalTrigger)
            {
                return false;
            }

            if (localTriggerForm == null)
            {
                localTriggerForm = new LocalTriggerForm(
                    objectFactory.Create<ISpectrometerPathService>(),
                    objectFactory.Create<ISpectroMessageBoxHelper>(),
                    objectFactory.Create<IColibriClipboardService>(),
                    this);
                localTriggerForm.Randomness = config.Randomness;
                localTriggerForm.NoSpectra = config.noSpectra;
            }

            localTriggerForm.Show();
            return true;
        }

        public override void StopLocalTrigger()
        {
            if (localTriggerForm == null)
            {
                return;
            }

            localTriggerForm.Cleanup();
            localTriggerForm.Close();
            localTriggerForm.Dispose();
            localTriggerForm = null;
        }

        public void Dispose()
        {
            StopLocalTrigger();
        }

        #region Configuration

        private void InitDriver()
        {
            var fileName = SpectrometerPathService.GetConfigFileFullFileName(InstrumentDriverId);
            configurationDs = new SimulationConfigDS();
            if (File.Exists(fileName))
            {
                configurationDs.ReadXml(fileName);
            }

            if (configurationDs.Configuration.Count == 0)
            {
                CreateDefaultConfiguration();
            }

            EnsureLocalTriggerSettings();
            randomness = configurationDs.Configuration[0].Randomness;
            IsInitialized = true;
            InitSpectrumConditions();
        }

        /// <summary>
        /// Single D8 reflectance with specular included, 31 points from 400 nm, randomness 10
        /// (the configuration control's defaults), no local trigger.
        /// </summary>
        private void CreateDefaultConfiguration()
        {
            configurationDs.Configuration.AddConfigurationRow(
                true, GeometryType.GEOMETRY_D8.Code, true, 31, 10, 400, 1, 10, false, string.Empty,
                MasterInstrumentType.InstrumentSupplier, MasterInstrumentType.InstrumentId, string.Empty, 0);
        }

        /// <summary>
        /// The trigger window reads and writes the first settings row; a configuration written
        /// before it had none gets one with no offsets, pure random and one spectrum.
        /// </summary>
        private void EnsureLocalTriggerSettings()
        {
            if (configurationDs.LocalTriggerSettings.Count == 0)
            {
                configurationDs.LocalTriggerSettings.AddLocalTriggerSettingsRow(
                    0, 0, 0, 0, 0, 1, false, false, 0, string.Empty, Guid.Empty, false);
            }
        }

        private void InitSpectrumConditions()
        {
            var config = configurationDs.Configuration[0];
            var geometry = !config.Reflectance
                ? GeometryType.GEOMETRY_TRANSMISSION.Code
                : config.IsGeometryNull() || config.Geometry.Length == 0 ? GeometryType.GEOMETRY_D8.Code : config.Geometry;
            var specular = config.IsSpecularIncludedNull() ? "NA" : config.SpecularIncluded ? "SPIN" : "SPEX";

            SpectrumConditionsBo.Clear();
            SpectrumConditionsBo.SpectrumConditions.AddSpectrumConditionsRow(
                SequentialGuidCreator.NewGuid(),
                /*Mode*/config.Reflectance ? "Reflectance" : "Transmission",
                /*GeometryType*/geometry,
                /*Specular*/specular,
                /*L0*/config.StartWL,
                /*Incr*/config.Resolution,
                /*Points*/config.NoOfDatapoints,
                /*XUnit*/"nm",
                /*YUnit*/"absolute",
                /*DataType*/(string)SpectrumOriginType.Measured,
                /*Supplier*/config.IsInstrumentSupplierNull() || config.InstrumentSupplier.Length == 0 ? SupplierName : config.InstrumentSupplier,
                /*InstrumentType*/config.IsInstrumentTypeNull() || config.InstrumentType.Length == 0 ? InstrumentDriverId : config.InstrumentType,
                /*InstrumentSerialNo*/config.IsSerialNumberNull() ? string.Empty : config.SerialNumber,
                /*ReferenceTileCode*/string.Empty,
                /*Aperture*/config.IsApertureNull() ? string.Empty : config.Aperture,
                /*CutoffFilterPosition*/config.IsCutOffNull() ? 0 : config.CutOff,
                /*BandpassCorrectedState*/(int)BandpassCorrectedState.Corrected);
        }

        #endregion

        #region Spectra

        /// <summary>
        /// A smooth reflectance curve between 2 % and 98 %: a level, a step somewhere in the
        /// spectrum and a band, each at random.
        /// </summary>
        private double[] RandomSpectrum(int count)
        {
            var level = 0.05 + 0.6 * random.NextDouble();
            var step = (random.NextDouble() - 0.5) * 0.8;
            var stepAt = random.NextDouble();
            var band = (random.NextDouble() - 0.5) * 0.6;
            var bandAt = random.NextDouble();

            var values = new double[count];
            for (var i = 0; i < count; i++)
            {
                var x = count > 1 ? (double)i / (count - 1) : 0;
                var value = level
                            + step / (1 + Math.Exp(-(x - stepAt) / 0.06))
                            + band * Math.Exp(-Math.Pow((x - bandAt) / 0.12, 2));
                values[i] = Clamp(value);
            }

            return values;
        }

        /// <summary>
        /// The two formats the simulator offers are 31 points from 400 nm and 36 from 380 nm, both
        /// every 10 nm. A spectrum of the other format is cut to 400-700 nm or extended to
        /// 380-730 nm by repeating its end values.
        /// </summary>
        private static double[] ToFormat(double[] values, int startWavelength, int count)
        {
            if (values.Length == count)
            {
                return values;
            }

            var valuesStart = values.Length == 36 ? 380 : 400;
            var result = new double[count];
            for (var i = 0; i < count; i++)
            {
                var index = (startWavelength + 10 * i - valuesStart) / 10;
                result[i] = values[Math.Max(0, Math.Min(values.Length - 1, index))];
            }

            return result;
        }

        private double[] Vary(double[] values)
        {
            var result = new double[values.Length];
            for (var i = 0; i < values.Length; i++)
            {
                result[i] = Math.Max(0, values[i] * (1 + randomness / 1000.0 * (2 * random.NextDouble() - 1)));
            }

            return result;
        }

        /// <summary>
        /// Shifts the colour of the spectrum (default calculation condition) by the offsets:
        /// L*, a*, b* first, then chroma and hue around the result. Three smooth changes of the
        /// curve (level, blue against red, green against both) are solved for the target in a few
        /// Newton steps.
        /// </summary>
        private static double[] ShiftColour(double[] values, double dL, double da, double db, double dC, double dh)
        {
            if (dL == 0 && da == 0 && db == 0 && dC == 0 && dh == 0)
            {
                return values;
            }

            var lab = Lab(values);
            var targetL = lab[0] + dL;
            var a = lab[1] + da;
            var b = lab[2] + db;
            var chroma = Math.Sqrt(a * a + b * b) + dC;
            var hue = Math.Atan2(b, a) + dh * Math.PI / 180;
            var target = new[] { targetL, chroma * Math.Cos(hue), chroma * Math.Sin(hue) };

            var basis = Basis(values.Length);
            var current = (double[])values.Clone();
            for (var iteration = 0; iteration < 8; iteration++)
            {
                var now = Lab(current);
                var error = new[] { target[0] - now[0], target[1] - now[1], target[2] - now[2] };
                if (Math.Abs(error[0]) + Math.Abs(error[1]) + Math.Abs(error[2]) < 0.01)
                {
                    break;
                }

                // Jacobian of L*a*b* over the three changes, by small steps.
                const double delta = 0.005;
                var jacobian = new double[3, 3];
                for (var k = 0; k < 3; k++)
                {
                    var moved = Lab(Apply(current, basis[k], delta));
                    for (var j = 0; j < 3; j++)
                    {
                        jacobian[j, k] = (moved[j] - now[j]) / delta;
                    }
                }

                var step = Solve(jacobian, error);
                if (step == null)
                {
                    break;
                }

                for (var k = 0; k < 3; k++)
                {
                    current = Apply(current, basis[k], step[k]);
                }
            }

            return current;
        }

        private static double[][] Basis(int count)
        {
            var basis = new double[3][];
            for (var k = 0; k < 3; k++)
            {
                basis[k] = new double[count];
            }

            for (var i = 0; i < count; i++)
            {
                var x = count > 1 ? (double)i / (count - 1) : 0;
                basis[0][i] = 1;
                basis[1][i] = x - 0.5;
                basis[2][i] = Math.Exp(-Math.Pow((x - 0.45) / 0.15, 2)) - 0.3;
            }

            return basis;
        }

        private static double[] Apply(double[] values, double[] direction, double amount)
        {
            var result = new double[values.Length];
            for (var i = 0; i < values.Length; i++)
            {
                result[i] = Math.Max(0, values[i] + amount * direction[i]);
            }

            return result;
        }

        private static double[] Lab(double[] values)
        {
            var colorCoordinate = ColorCoordinateEx.GetColorCoordinateDs(
                values,
                SpectrumDescriptorImpl.DEFAULT_NO_GLOSS,
                CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
                BandpassCorrectedState.NotCalculated).ColorCoordinate[0];
            return new[] { colorCoordinate.L, colorCoordinate.a, colorCoordinate.b };
        }

        /// <summary>
        /// Cramer's rule; null when the changes do not move the colour independently.
        /// </summary>
        private static double[]? Solve(double[,] m, double[] r)
        {
            double Det(double[,] x) =>
                x[0, 0] * (x[1, 1] * x[2, 2] - x[1, 2] * x[2, 1])
                - x[0, 1] * (x[1, 0] * x[2, 2] - x[1, 2] * x[2, 0])
                + x[0, 2] * (x[1, 0] * x[2, 1] - x[1, 1] * x[2, 0]);

            var determinant = Det(m);
            if (Math.Abs(determinant) < 1e-12)
            {
                return null;
            }

            var result = new double[3];
            for (var k = 0; k < 3; k++)
            {
                var replaced = (double[,])m.Clone();
                for (var j = 0; j < 3; j++)
                {
                    replaced[j, k] = r[j];
                }

                result[k] = Det(replaced) / determinant;
            }

            return result;
        }

        private static double Clamp(double value) => Math.Max(0.02, Math.Min(0.98, value));

        #endregion
    }
}

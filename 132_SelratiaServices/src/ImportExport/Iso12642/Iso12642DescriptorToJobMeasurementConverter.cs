/*
 * Turns an Iso12642 descriptor into a list of job measurements, one per data set, and maps its
 * illumination and observer fields to a standard illuminant-observer pair. Convert drives the
 * flow: for each data set it builds a measurement with a spectrum taken or rebuilt from the set's
 * values, names it, classifies it from its CMYK composition and places it on a grid of rows and
 * columns. During the loop, primary patches are collected per ink in a bundle of accumulators.
 * Only after every set has been seen are the tone-value patches linked to their ink's full-tone
 * id.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Domain.Tracking;
using Selratia.Framework;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Services.ImportExport.Iso12642;

/// <inheritdoc/>
public class Iso12642DescriptorToJobMeasurementConverter : IIso12642DescriptorToJobMeasurementConverter
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IColorCoordinateCalculator coordinateCalculator;
    private readonly IArtificialSpectrumCalculator artificialSpectrumCalculator;
    private readonly IJobMeasurementFactory jobMeasurementFactory;
    private readonly IJobMeasurementDataFactory jobMeasurementDataFactory;
    private readonly IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory;

    /// <summary>
    /// Initializes a new instance of the class.
    /// </summary>
    /// <param name="logger">An logger.</param>
    /// <param name="coordinateCalculator">The coordinateCalculator.</param>
    /// <param name="artificialSpectrumCalculator">The artificial spectrum calculator.</param>
    /// <param name="jobMeasurementFactory">A measurement factory.</param>
    /// <param name="jobMeasurementDataFactory">A measurement data factory.</param>
    /// <param name="jobMeasurementMetaDataCmykPrintFactory">A measurement meta data factory.</param>
    public Iso12642DescriptorToJobMeasurementConverter(IColibriLoggerSingleton logger, IColorCoordinateCalculator coordinateCalculator, IArtificialSpectrumCalculator artificialSpectrumCalculator, IJobMeasurementFactory jobMeasurementFactory, IJobMeasurementDataFactory jobMeasurementDataFactory, IJobMeasurementMetaDataCmykPrintFactory jobMeasurementMetaDataCmykPrintFactory)
    {
        this.logger = logger;
        this.jobMeasurementFactory = jobMeasurementFactory;
        this.jobMeasurementDataFactory = jobMeasurementDataFactory;
        this.jobMeasurementMetaDataCmykPrintFactory = jobMeasurementMetaDataCmykPrintFactory;
        this.coordinateCalculator = coordinateCalculator;
        this.artificialSpectrumCalculator = artificialSpectrumCalculator;
    }

    /// <inheritdoc/>
    public StdIlluminantObserver GetIlluminantObserver(IIso12642Descriptor iso12642Descriptor)
    {
        // A missing illumination or observer angle is not an error: the caller gets null and no
        // lookup is tried. Only a value that is present but unknown throws.
        if (string.IsNullOrWhiteSpace(iso12642Descriptor.Illumination) || !iso12642Descriptor.ObserverAngle.HasValue)
        {
            return null;
        }

        StdIlluminant illuminant;
        // Matching ignores case through ToUpper, so "d50" maps like "D50". A name outside these
        // nine logs an error and throws ArgumentOutOfRangeException rather than falling back to a
        // default.
        switch (iso12642Descriptor.Illumination.ToUpper())
        {
            case "D50":
                illuminant = StdIlluminant.D50;
                break;
            case "D55":
                illuminant = StdIlluminant.D55;
                break;
            case "D65":
                illuminant = StdIlluminant.D65;
                break;
            case "D75":
                illuminant = StdIlluminant.D75;
                break;
            case "A":
                illuminant = StdIlluminant.A;
                break;
            case "C":
                illuminant = StdIlluminant.C;
                break;
            case "F2":
                illuminant = StdIlluminant.F2;
                break;
            case "F7":
                illuminant = StdIlluminant.F7;
                break;
            case "F11":
                illuminant = StdIlluminant.F11;
                break;
            default:
                logger.ErrorFormat("unsupported Illumination: {0} (ObserverAngle {1})", iso12642Descriptor.Illumination, iso12642Descriptor.ObserverAngle);
                throw new ArgumentOutOfRangeException(nameof(iso12642Descriptor.Illumination), iso12642Descriptor.Illumination, null);
        }

        StdObserver stdObserver;
        // Only 2 and 10 degrees are accepted; for example an angle of 4 is logged and throws.
        switch (iso12642Descriptor.ObserverAngle.Value)
        {
            case 2:
                stdObserver = StdObserver.TwoDegree;
                break;
            case 10:
                stdObserver = StdObserver.TenDegree;
                break;
            default:
                logger.ErrorFormat("unsupported ObserverAngle: {0} (Illumination {1})", iso12642Descriptor.ObserverAngle, iso12642Descriptor.Illumination);
                throw new ArgumentOutOfRangeException(nameof(iso12642Descriptor.ObserverAngle), iso12642Descriptor.ObserverAngle, null);
        }

        return StdIlluminantObserver.TryFromIllAndObs(illuminant, stdObserver);
    }

    /// <inheritdoc/>
    public IList<JobMeasurement> Convert(IIso12642Descriptor iso12642Descriptor, int numberOfColumns, JobCondition condition)
    {
        // A null descriptor and one reporting zero data sets both give null, not an empty list, so
        // callers must check for null.
        if (iso12642Descriptor is null || iso12642Descriptor.NumberOfDataSet == 0)
        {
            return null;
        }

        var jobMeasurements = new List<JobMeasurement>();
        var fullToneToneValuesDescriptors = new FullToneToneValuesDescriptors();
        // These counters run across the whole loop. id is advanced inside CreateJobMeasurement
        // through ref, so measurements get 0, 1, 2 and so on in data set order.
        var id = 0;
        var xCoord = 0;
        var yCoord = 0;

        foreach (var dataSet in iso12642Descriptor.DataSets)
        {
            // The measurement comes back with empty metadata, which the next steps fill with name
            // and classification.
            var jobMeasurement = this.CreateJobMeasurement(ref id, dataSet, condition);
            jobMeasurement.Name = GetName(dataSet);
            var jobMeasurementMetaDataCmykPrint = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
            // Classification must be set here, before the Primary test below that reads it.
            SetClassification(dataSet, jobMeasurementMetaDataCmykPrint);

            // Only Primary patches are grouped; gray balance, secondary, tertiary and undefined
            // patches never get a full-tone link.
            if (PrintMeasurementClassification.Primary == jobMeasurementMetaDataCmykPrint.Classification)
            {
                // Group Fulltone and ToneValues from same ink
                AddToDescriptors(jobMeasurementMetaDataCmykPrint, fullToneToneValuesDescriptors, jobMeasurement);
            }

            // The column wraps once xCoord reaches numberOfColumns, so each row holds
            // numberOfColumns patches (for example 0 to 9 when numberOfColumns is 10).
            jobMeasurementMetaDataCmykPrint.XCoord = xCoord++;
            jobMeasurementMetaDataCmykPrint.YCoord = yCoord;
            // With numberOfColumns at zero or below, this test is true after every patch, so each
            // patch lands in column 0 of its own row.
            if (xCoord >= numberOfColumns)
            {
                yCoord++;
                xCoord = 0;
            }

            jobMeasurements.Add(jobMeasurement);
        }

        // Linking waits until after the loop because a full tone may come after its tone values in
        // the file; linking inside the loop would miss tone values seen earlier.
        AttachToneValuesToFullTones(fullToneToneValuesDescriptors);

        return jobMeasurements;
    }

    /// <summary>
    /// Sends the patch to the first ink whose IsPrimaryPure check passes, tested in cyan, magenta,
    /// yellow, black order. A patch passing none of them stays out of every group.
    /// </summary>
    private static void AddToDescriptors(JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint, FullToneToneValuesDescriptors fullToneToneValuesDescriptors, JobMeasurement jobMeasurement)
    {
        if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureCyan())
        {
            AddToDescriptor(fullToneToneValuesDescriptors.Cyan, jobMeasurement, jobMeasurementMetaDataCmykPrint);
            return;
        }

        if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureMagenta())
        {
            AddToDescriptor(fullToneToneValuesDescriptors.Magenta, jobMeasurement, jobMeasurementMetaDataCmykPrint);
            return;
        }

        if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureYellow())
        {
            AddToDescriptor(fullToneToneValuesDescriptors.Yellow, jobMeasurement, jobMeasurementMetaDataCmykPrint);
            return;
        }

        if (jobMeasurementMetaDataCmykPrint.IsPrimaryPureBlack())
        {
            AddToDescriptor(fullToneToneValuesDescriptors.Black, jobMeasurement, jobMeasurementMetaDataCmykPrint);
            return;
        }
    }

    /// <summary>
    /// The first full tone per ink wins: a later full tone of the same ink leaves FullToneId
    /// unchanged, so the tone values link to the earliest one. Every other patch of the ink is
    /// collected as a tone value, in data set order.
    /// </summary>
    private static void AddToDescriptor(FullToneToneValuesDescriptor fullToneToneValuesDescriptor, JobMeasurement jobMeasurement, JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
    {
        if (jobMeasurementMetaDataCmykPrint.IsFullTone())
        {
            if (fullToneToneValuesDescriptor.FullToneId is null)
            {
                fullToneToneValuesDescriptor.FullToneId = jobMeasurement.Id;
            }
        }
        else
        {
            fullToneToneValuesDescriptor.ToneValues.Add(jobMeasurement);
        }
    }

    /// <summary>
    /// Copies the CMYK composition into the metadata, treating a missing channel as 0, then
    /// classifies by the gray balance list or by how many channels are set.
    /// </summary>
    private static void SetClassification(IIso1264DataSet dataSet, JobMeasurementMetaDataCmykPrint jobMeasurementMetaDataCmykPrint)
    {
        if (dataSet.HasComposition())
        {
            jobMeasurementMetaDataCmykPrint.Cyan = dataSet.CmykC ?? 0;
            jobMeasurementMetaDataCmykPrint.Magenta = dataSet.CmykM ?? 0;
            jobMeasurementMetaDataCmykPrint.Yellow = dataSet.CmykY ?? 0;
            jobMeasurementMetaDataCmykPrint.Black = dataSet.CmykK ?? 0;

            var colorPattern = new Cmyk(jobMeasurementMetaDataCmykPrint.Cyan, jobMeasurementMetaDataCmykPrint.Magenta, jobMeasurementMetaDataCmykPrint.Yellow, jobMeasurementMetaDataCmykPrint.Black);

            // The list is checked before channels are counted because its entries would otherwise
            // be classed by count. For example, 50/40/40/0 would become Tertiary and 0/0/0/53
            // would become Primary.
            if (GrayBalanceDefaultList.Any(i => i.IsEquivalent(colorPattern)))
            {
                jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.GrayBalance;
                return;
            }
            // A channel above double.Epsilon counts as set. For example, 100/0/0/0 gives 1 and
            // Primary, 100/100/0/0 gives 2 and Secondary, and four set channels give Undefined.
            var count = 0;

            if (jobMeasurementMetaDataCmykPrint.Cyan > double.Epsilon)
            {
                count++;
            }

            if (jobMeasurementMetaDataCmykPrint.Magenta > double.Epsilon)
            {
                count++;
            }

            if (jobMeasurementMetaDataCmykPrint.Yellow > double.Epsilon)
            {
                count++;
            }

            if (jobMeasurementMetaDataCmykPrint.Black > double.Epsilon)
            {
                count++;
            }

            // All channels at zero gives a count of 0, which is also classed as GrayBalance.
            jobMeasurementMetaDataCmykPrint.Classification = count switch
            {
                0 => PrintMeasurementClassification.GrayBalance,
                1 => PrintMeasurementClassification.Primary,
                2 => PrintMeasurementClassification.Secondary,
                3 => PrintMeasurementClassification.Tertiary,
                _ => PrintMeasurementClassification.Undefined,
            };
        }
        else
        {
            // Without a composition the patch is Undefined, and its CMYK fields keep the values
            // the empty metadata was created with.
            jobMeasurementMetaDataCmykPrint.Classification = PrintMeasurementClassification.Undefined;
        }
    }

    /// <summary>
    /// Builds one measurement from a data set. Its spectrum comes from the first source available,
    /// in this order: measured spectrum, Lab, XYZ, then RGB. The colorimetric sources become an
    /// artificial spectrum with the value count of SpectrumFormat.R3801036, under the condition's
    /// illuminant, observer and bandpass state.
    /// </summary>
    private JobMeasurement CreateJobMeasurement(ref int id, IIso1264DataSet dataSet, JobCondition condition)
    {
        double[] spectrum = null;
        if (dataSet.HasSpectrum())
        {
            spectrum = dataSet.Spectrum.ToArray();
        }
        else if (dataSet.HasLabValues())
        {
            spectrum = this.artificialSpectrumCalculator.GetArtificialSpectrum(dataSet.LabL.Value, dataSet.LabA.Value, dataSet.LabB.Value, condition.StdIlluminant, condition.StdObserver, SpectrumFormat.R3801036.ValuesCount, condition.BandpassCorrectedState.ConvertToSpectrometer());
        }
        else if (dataSet.HasXyzValues())
        {
            // XYZ is turned first into XYZxy and then into Lab under the condition's illuminant
            // and observer, so the result depends on the condition as well as on the values.
            var labCh = this.coordinateCalculator.LabChFromXYZxy(this.coordinateCalculator.XYZxyFromXYZ(dataSet.XyzX.Value, dataSet.XyzY.Value, dataSet.XyzZ.Value), condition.StdIlluminant, condition.StdObserver, condition.BandpassCorrectedState.ConvertToSpectrometer());
            spectrum = this.artificialSpectrumCalculator.GetArtificialSpectrum(labCh.L, labCh.a, labCh.b, condition.StdIlluminant, condition.StdObserver, SpectrumFormat.R3801036.ValuesCount, condition.BandpassCorrectedState.ConvertToSpectrometer());
        }
        else if (dataSet.HasRgbValues())
        {
            // RGB goes to Lab without the condition's illuminant or observer; only the spectrum
            // step below uses them.
            var labCh = this.coordinateCalculator.LabChFromRGB(dataSet.R.Value, dataSet.G.Value, dataSet.B.Value);
            spectrum = this.artificialSpectrumCalculator.GetArtificialSpectrum(labCh.L, labCh.a, labCh.b, condition.StdIlluminant, condition.StdObserver, SpectrumFormat.R3801036.ValuesCount, condition.BandpassCorrectedState.ConvertToSpectrometer());
        }

        AbstractJobMeasurementData data;
        // A data set with none of the four sources still yields a measurement, with empty data
        // from CreateEmpty.
        if (spectrum is null)
        {
            data = this.jobMeasurementDataFactory.CreateEmpty(condition);
        }
        else
        {
            // Whichever branch gave the spectrum, it is stored with origin type Reconstructed.
            // Specular, geometry, instrument, aperture and filter settings come from the
            // condition.
            data = this.jobMeasurementDataFactory.CreateSingle(
                spectrum,
                condition.SpecularType.ToColorQualitySpecularTypeEnum(),
                condition.GeometryType.ToColorQualityGeometryType(),
                ColorQualitySpectrumOriginType.Reconstructed,
                condition.InstrumentType,
                condition.InstrumentSerialNumber,
                condition.Aperture,
                condition.ColorQualityFilterType,
                null,
                null,
                null,
                condition.BandpassCorrectedState);
        }

        var metaData = this.jobMeasurementMetaDataCmykPrintFactory.CreateEmpty();
        // Every measurement is created as a Reference of sample kind Standard with an empty custom
        // property dictionary. id++ passes the current value and then advances the caller's
        // counter.
        var jobMeasurement = this.jobMeasurementFactory.Create(
            data,
            metaData,
            null,
            null,
            MeasurementClassification.Reference,
            null,
            id++,
            null,
            null,
            null,
            null,
            SeSampleKind.Standard,
            null,
            new Dictionary<string, ColorQualityJobMeasurementDomainCustomProperty>(),
            null);

        return jobMeasurement;
    }

    /// <summary>
    /// Each ink is linked on its own; an ink without a full tone or without tone values is left
    /// untouched.
    /// </summary>
    private static void AttachToneValuesToFullTones(FullToneToneValuesDescriptors fullToneToneValuesDescriptors)
    {
        AttachToneValuesToFullTones(fullToneToneValuesDescriptors.Cyan);
        AttachToneValuesToFullTones(fullToneToneValuesDescriptors.Magenta);
        AttachToneValuesToFullTones(fullToneToneValuesDescriptors.Yellow);
        AttachToneValuesToFullTones(fullToneToneValuesDescriptors.Black);
    }

    private static void AttachToneValuesToFullTones(FullToneToneValuesDescriptor fullToneToneValuesDescriptor)
    {
        if (!fullToneToneValuesDescriptor.FullToneId.HasValue || !fullToneToneValuesDescriptor.ToneValues.Any())
        {
            return;
        }

        foreach (var jobMeasurement in fullToneToneValuesDescriptor.ToneValues)
        {
            var jobMeasurementMetaDataCmykPrint = jobMeasurement.GetMetaData<JobMeasurementMetaDataCmykPrint>();
            // Any FulltoneId already on the tone value is overwritten with the ink's chosen
            // full-tone id.
            jobMeasurementMetaDataCmykPrint.FulltoneId = fullToneToneValuesDescriptor.FullToneId.Value;
        }
    }

    /// <summary>
    /// Per-ink accumulator filled during Convert. It holds the id of the first full-tone patch,
    /// which stays null until one is seen, and every tone-value patch of that ink.
    /// </summary>
    private class FullToneToneValuesDescriptor
    {
        public readonly List<JobMeasurement> ToneValues;
        public int? FullToneId;

        public FullToneToneValuesDescriptor()
        {
            this.ToneValues = new List<JobMeasurement>();
        }
    }

    /// <summary>
    /// One accumulator per process ink. A new bundle is created for each Convert call, so no
    /// grouping state carries over between calls.
    /// </summary>
    private class FullToneToneValuesDescriptors
    {
        public readonly FullToneToneValuesDescriptor Cyan;
        public readonly FullToneToneValuesDescriptor Magenta;
        public readonly FullToneToneValuesDescriptor Yellow;
        public readonly FullToneToneValuesDescriptor Black;

        public FullToneToneValuesDescriptors()
        {
            this.Cyan = new FullToneToneValuesDescriptor();
            this.Yellow = new FullToneToneValuesDescriptor();
            this.Magenta = new FullToneToneValuesDescriptor();
            this.Black = new FullToneToneValuesDescriptor();
        }
    }

    public class Cmyk
    {
        /// <summary>
        /// A channel that is set in the reference matches within 0.5 either way. For example, a
        /// reference of 40.9 accepts values strictly between 40.4 and 41.4.
        /// </summary>
        private const double Tolerance = 0.5;

        private readonly double cyan;
        private readonly double magenta;
        private readonly double yellow;
        private readonly double black;

        public Cmyk(double cyan, double magenta, double yellow, double black)
        {
            this.cyan = cyan;
            this.magenta = magenta;
            this.yellow = yellow;
            this.black = black;
        }

        /// <summary>
        /// Compares channel by channel, with this instance as the reference, and all four channels
        /// must match. A channel above 0 here uses the tolerance; a zero or negative one is
        /// compared with the Equal extension instead. The test is not symmetric, so it matters
        /// which side is the list entry.
        /// </summary>
        public bool IsEquivalent(Cmyk cmyk)
        {
            bool calc;

            if (this.cyan > 0)
            {
                calc = (Math.Abs(cmyk.cyan - this.cyan) < Tolerance);
            }
            else
            {
                calc = this.cyan.Equal(cmyk.cyan);
            }

            if (this.magenta > 0)
            {
                calc = calc && (Math.Abs(cmyk.magenta - this.magenta) < Tolerance);
            }
            else
            {
                calc = calc && this.magenta.Equal(cmyk.magenta);
            }

            if (this.yellow > 0)
            {
                calc = calc && (Math.Abs(cmyk.yellow - this.yellow) < Tolerance);
            }
            else
            {
                calc = calc && this.yellow.Equal(cmyk.yellow);
            }

            if (this.black > 0)
            {
                calc = calc && (Math.Abs(cmyk.black - this.black) < Tolerance);
            }
            else
            {
                calc = calc && this.black.Equal(cmyk.black);
            }

            return calc;
        }
    }

    /// <summary>
    /// Reference patterns checked against each composition in SetClassification; a match makes the
    /// patch GrayBalance. Nine entries use cyan, magenta and yellow with no black, and three use
    /// black alone.
    /// </summary>
    private static readonly List<Cmyk> GrayBalanceDefaultList = new ()
    {
        new Cmyk(25, 18.4, 18.6, 0),
        new Cmyk(50, 40.9, 40.1, 0),
        new Cmyk(75, 68.9, 69.9, 0),
        new Cmyk(25, 19, 19, 0),
        new Cmyk(50, 40, 40, 0),
        new Cmyk(75, 66, 66, 0),
        new Cmyk(10, 8, 8, 0),
        new Cmyk(30, 42, 24, 0),
        new Cmyk(50, 42, 42, 0),
        new Cmyk(0, 0, 0, 27),
        new Cmyk(0, 0, 0, 53),
        new Cmyk(0, 0, 0, 76),
    };

    /// <summary>
    /// A blank or whitespace sample name falls back to the text of the sample id, so every
    /// measurement gets a name.
    /// </summary>
    private static string GetName(IIso1264DataSet dataSet)
    {
        if (string.IsNullOrWhiteSpace(dataSet.SampleName))
        {
            return dataSet.SampleId.ToString();
        }

        return dataSet.SampleName;
    }
}

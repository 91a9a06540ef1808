/*
 * Presents one spectrum row of a sample dataset as a legacy spectrum object, deriving wavelengths,
 * values, white base and color coordinates from that row and its spectrum conditions. The row
 * itself is looked up by OID on every access. The wavelength array, value array, wavelength
 * lookup, color coordinate dataset and SpectrumBO are computed on first use and kept in fields for
 * the object's lifetime. YData sets the white base length and feeds the wavelength lookup and both
 * color paths. ColorCoordinateDs backs Lab and RGB, whereas GetIColorCoordinate builds a fresh
 * result with the white base on every call.
 */
using System.Data;
using System.Drawing;
using System.Text;

using Selratia.BusinessLayer;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Biz.Spectrum;
using Selratia.Colorimetry;
using Selratia.Computation.SpectrumCalc;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using ISpectrumConditions = Selratia.Biz.Interfaces.ISpectrumConditions;
using Selratia.Framework.Collections;
using Selratia.Spectrometer.Abstractions.Constants;

 namespace Selratia.BusinessObject
{
    // ReSharper disable once UnusedMember.Global
    public class SpectrumImpl : BOImpl, ISpectrumLegacy
    {
        public SpectrumImpl(SampleImpl sample, Guid spectrumOid)
        {
            this.sample = sample;
            this.spectrumOid = spectrumOid;
        }

        private readonly SampleImpl sample;
        private readonly Guid spectrumOid;

        /// <summary>
        /// Filled on first read of SpectrumDS and reused afterwards.
        /// </summary>
        private SpectrumBO? spectrumBo;

        private double[]? xdata;
        private double[]? ydata;
        private ColorCoordinateDS? colorCoordinateDs;
        private MDictionary<int, double>? spectrumDictionary;
        public override bool IsNew => sample.IsNew;
        public override DataRowState RowState => SpectrumRow.RowState;

        private SampleDS SampleDs => sample.SampleBO;

        public SpectrumDS SpectrumDS
        {
            get
            {
                // Built once: the business object is filled from the sample dataset for this
                // spectrum OID with encryption switched off, then returned on later reads.
                if (spectrumBo == null)
                {
                    spectrumBo = new SpectrumBO();
                    spectrumBo.EncryptSpectrum = false;
                    spectrumBo.SetSpectrum(SampleDs, spectrumOid, false, true, true);
                }

                return spectrumBo;
            }
        }

        public SampleDS.SpectrumRow SpectrumRow
        {
            get
            {
                // The row is looked up on every access rather than cached, so an OID missing from
                // the dataset's Spectrum table surfaces here as an ApplicationException naming
                // that OID.
                return SampleDs.Spectrum.FindBySpectrum_OID(this.spectrumOid) ??
                       throw new ApplicationException("Cannot access entity Spectrum_OID " + this.spectrumOid);
            }
        }


        public double[] WhiteBaseSpectrum => GetWhiteBaseSpectrum(-1);

        /// <summary>
        /// Starts from the default white base. If the sample has a WhiteBase, it is replaced by the
        /// Y values of a compatible over-white spectrum, and the result is then resampled to
        /// YData's length. WhiteBaseSpectrum and GetIColorCoordinate pass -1, which is forwarded
        /// unchanged to the measurement lookup.
        /// </summary>
        public double[]
            GetWhiteBaseSpectrum(int
                sequence)
        {
            // if no overwhite is available, take default
            double[] whiteBase = Selratia.Domain.Constants.Constants.DEFAULT_WHITEBASE();

            int requiredWhiteBaseValueCount = YData.Length;

            if (sample.WhiteBase != null)
            {
                whiteBase = GetOverWhiteSpectrum(sample.WhiteBase, whiteBase, this.SpectrumConditions, sequence);
            }

            if (whiteBase.Length != requiredWhiteBaseValueCount)
            {
                whiteBase = SpectrumHelper.ConvertSpectrumFormat(whiteBase, requiredWhiteBaseValueCount);
            }

            return whiteBase; //all fine
        }

        /// <summary>
        /// Falls back to defaultSpectrum when no measurement of the white-base sample matches the
        /// conditions, or when the matching measurement has no over-white spectrum for the
        /// sequence.
        /// </summary>
        private static double[] GetOverWhiteSpectrum(ISample sample, double[] defaultSpectrum,
            ISpectrumConditions cond, int sequence)
        {
            //search for white base!
            ISpectrumMeas? overWhiteMeas = sample.SpectrumMeasCollection.GetMeasurement(cond);

            if (overWhiteMeas != null)
            {
                ISpectrumLegacy? overWhite = overWhiteMeas.GetOverWhiteSpectrum(sequence);
                if (overWhite != null)
                {
                    return overWhite.YData;
                }
            }

            return defaultSpectrum;
        }

        /// <summary>
        /// Transmission geometry overrides the sample's own colorimetry type; every other geometry
        /// uses the sample attribute.
        /// </summary>
        public ColorimetrySampleType ColorimetrySampleType => Geometry == GeometryType.GEOMETRY_TRANSMISSION
            ? ColorimetrySampleType.TRANSMISSION
            : sample.ColorimetrySampleTypeAttribute;

        public Guid SampleOid => sample.OID;

        /// <summary>
        /// Reads the cached default-condition coordinates and formats each with N2 on its own line,
        /// e.g. L* 52.3 gives "L*:52.30".
        /// </summary>
        public string Lab => new StringBuilder("L*:")
            .Append(ColorCoordinateRow.L.ToString("N2")).Append(Environment.NewLine)
            .Append("a*:").Append(ColorCoordinateRow.a.ToString("N2")).Append(Environment.NewLine)
            .Append("b*:").Append(ColorCoordinateRow.b.ToString("N2")).ToString();

        public string GetValue(int wavelength)
        {
            return GetValue(wavelength, "N2");
        }

        /// <summary>
        /// Looks the wavelength up in the integer-keyed dictionary and shows the stored fraction as
        /// a percentage. For example, 0.4567 at 550 with N2 gives "550" + XUnit + ": 45.67%", and a
        /// wavelength with no entry gives a dash.
        /// </summary>
        public string GetValue(int wavelength, string precision)
        {
            StringBuilder sb = new StringBuilder(wavelength + SpectrumConditions.XUnit + ": ");
            if (SpectrumDictionary.ContainsKey(wavelength))
            {
                sb.Append((SpectrumDictionary.Get(wavelength) * 100).ToString(precision)).Append("%");
            }
            else
            {
                sb.Append("-");
            }

            return sb.ToString();
        }

        public GeometryType Geometry => GeometryType.GetGeometryType(SpectrumConditions.SpectrumConditionsRow.Geometry);

        public ColorCoordinateDS ColorCoordinate =>
            GetColorCoordinate(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);

        public ColorCoordinateDS
            GetColorCoordinate(
                ICoordCalcCondition coordCalcCondition)
        {
            return GetColorCoordinate(coordCalcCondition, ColorDepthLevel.DEFAULT);
        }

        public ColorCoordinateDS
            GetColorCoordinate(
                ICoordCalcCondition coordCalcCondition, ColorDepthLevel targetColorDepth)
        {
            return GetIColorCoordinate(
                coordCalcCondition,
                targetColorDepth
            ).ColorCoordinateDS;
        }

        public IColorCoordinateLegacy GetIColorCoordinate(
            ICoordCalcCondition coordCalcCondition)
        {
            return GetIColorCoordinate(coordCalcCondition, ColorDepthLevel.DEFAULT);
        }

        public IColorCoordinateLegacy
            GetIColorCoordinate(
                ICoordCalcCondition coordCalcCondition, ColorDepthLevel targetColorDepth)
        {
            // The white base has been resampled to YData's length, so spectrum and white base
            // reach ColorCoordinateImpl with matching value counts. The bandpass state falls back
            // to the enum default when the conditions row yields none.
            double[] whiteBase = GetWhiteBaseSpectrum(-1);
            double[] spectrum = YData;

            ISpectrumDescriptor specDesc = new SpectrumDescriptorImpl(this);

            return new ColorCoordinateImpl(spectrum, specDesc,
                coordCalcCondition,
                whiteBase,
                targetColorDepth,
                SpectrumRow?.SpectrumConditionsRow?.GetBandpassCorrectedState() ??
                default);
        }

        public ISpectrumConditions SpectrumConditions
        {
            get
            {
                // A new wrapper is created on each read from the conditions row the spectrum row
                // references. The setter only rewrites that reference, so already cached XData,
                // YData and color data keep the values computed from the earlier conditions.
                Guid sc = SpectrumRow.SpectrumConditions_OID;
                return new SpectrumConditionsImpl(sample.SampleDS.SpectrumConditions.FindBySpectrumConditions_OID(
                        sc));
            }
            set => SpectrumRow.SpectrumConditions_OID = value.OID;
        }

        public double[] XData
        {
            get
            {
                if (xdata == null)
                {
                    // Wavelengths are generated, not stored: FirstValue plus i steps. For example,
                    // FirstValue 400, Step 10 and ValuesCount 31 give 400, 410, … 700.
                    ISpectrumConditionsRow row = SpectrumConditions.SpectrumConditionsRow;

                    xdata = new double[row.ValuesCount];

                    double x = row.FirstValue;
                    for (int i = 0; i < xdata.Length; i++)
                    {
                        xdata[i] = x;
                        x += row.Step;
                    }
                }

                return xdata;
            }
        }

        public double[] YData
        {
            get
            {
                if (ydata != null)
                {
                    return ydata;
                }

                // Values come from the row's string form. An empty string is replaced by
                // ValuesCount zeros, which are also written back to the row so the stored spectrum
                // is no longer empty.
                ydata = SpectrumHelper.SpectrumStringToArray(SpectrumRow.YData);
                ISpectrumConditionsRow sc = SpectrumConditions.SpectrumConditionsRow;
                if (ydata.Length == 0)
                {
                    ydata = new double[sc.ValuesCount];
                    SpectrumRow.YData = SpectrumHelper.SpectrumArrayToString(ydata);
                }

                // Nothing is converted when the conditions give no count or the counts already
                // agree. Otherwise the array is converted from the format implied by its own
                // length to the one implied by ValuesCount, and only the cached copy changes, not
                // the row string.
                if (sc.IsValuesCountNull() || ydata.Length == sc.ValuesCount)
                {
                    return ydata;
                }

                SpectrumFormat formatFrom = SpectrumHelper.GetSpectrumFormat(ydata.Length);
                SpectrumFormat formatTo = SpectrumHelper.GetSpectrumFormat(sc.ValuesCount);
                ydata = SpectrumHelper.ConvertSpectrumFormat(ydata, formatFrom, formatTo);

                return ydata;
            }
        }

        private MDictionary<int, double> SpectrumDictionary
        {
            get
            {
                // Pairs XData[i] with YData[i], so YData needs at least as many values as XData.
                // Wavelengths are truncated to int keys, e.g. 412.5 becomes key 412.
                if (spectrumDictionary == null)
                {
                    spectrumDictionary = new MDictionary<int, double>(XData.Length);
                    int i = 0;
                    foreach (double d in XData)
                    {
                        spectrumDictionary.Add((int)d, YData[i]);
                        i++;
                    }
                }

                return spectrumDictionary;
            }
        }

        public int RGB
        {
            get
            {
                // Packs the cached default-condition R, G and B into one ARGB integer;
                // Color.FromArgb with three arguments sets alpha to 255.
                return Color.FromArgb(ColorCoordinateRow.R, ColorCoordinateRow.G, ColorCoordinateRow.B)
                    .ToArgb();
            }
        }

        private ColorCoordinateDS.ColorCoordinateRow? ColorCoordinateRow
        {
            get
            {
                // Only the first coordinate row is used; an empty table gives null.
                if (ColorCoordinateDs.ColorCoordinate.Count > 0)
                    return ColorCoordinateDs.ColorCoordinate[0];
                return null;
            }
        }

        private ColorCoordinateDS ColorCoordinateDs
        {
            get
            {
                // Computed once with the default coordinate condition and the conditions' bandpass
                // setting, with no white base argument, and kept for Lab, RGB and the first-row
                // lookup.
                if (colorCoordinateDs == null)
                {
                    ISpectrumDescriptor specDesc = new SpectrumDescriptorImpl(this);
                    colorCoordinateDs = ColorCoordinateEx.GetColorCoordinateDs(YData,
                        specDesc,
                        CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
                        SpectrumConditions.GetBandpassCorrected());
                }

                return colorCoordinateDs;
            }
        }

        /// <summary>
        /// Null angle columns become empty strings rather than null.
        /// </summary>
        public string IlluminationAngle =>
            SpectrumRow.IsIlluminationAngleNull() ? "" : SpectrumRow.IlluminationAngle;

        public string DetectionAngle => SpectrumRow.IsDetectionAngleNull() ? "" : SpectrumRow.DetectionAngle;

        public int Sequence => SpectrumRow.Sequence;

        /// <summary>
        /// The display name comes from the geometry for this spectrum's sequence, or is empty when
        /// no geometry is resolved.
        /// </summary>
        public string Name => Geometry?.GetDisplayString(Sequence) ?? "";

        public override Guid OID
        {
            [System.Diagnostics.DebuggerStepThrough]
            get => spectrumOid;
        }

        /// <summary>
        /// Saves the whole sample dataset the spectrum row belongs to, not just this row, and
        /// reports true whenever the call returns without throwing.
        /// </summary>
        public override bool Save()
        {
            SelratiaPersistenceManager.Instance.Save(SampleDs);
            return true;
        }
    }
}

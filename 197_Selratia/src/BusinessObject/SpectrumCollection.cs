/*
 * Two types live here: a holder for metamerism and color-inconstancy results, each paired with an
 * illuminant name, and a collection that turns a sample's spectrum rows into ordered spectrum
 * objects. The collection rebuilds its sorted list of spectra on every access to Spectrum.
 * GetSpectrum, the color-coordinate methods and the color preview each enumerate that freshly
 * built list, so they all see spectra in the same key order. The indicator given at construction
 * decides whether each spectrum OID comes from the row itself or from its first child spectrum
 * row.
 */
using log4net;
using System;
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Colorimetry;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Utils.Converters;

namespace Selratia.BusinessObject
{
	public class MetamerismParameters : IMetamerismParameters
	{

        private double metamerism1 = 0.0;
        private double metamerism2 = 0.0;
        private double colorInconstancy1 = 0.0;
        private double colorInconstancy2 = 0.0;
        /// <summary>
        /// The single constructor overwrites all four illuminant names, so these initial illuminant
        /// values never outlive construction; only the four numeric results keep their 0.0 start
        /// values until set.
        /// </summary>
        private string metamerismLight1 = StdIlluminant.A.ToString();
        private string metamerismLight2 = StdIlluminant.F11.ToString();
        private string colorInconstancyLight1 = StdIlluminant.A.ToString();
        private string colorInconstancyLight2 = StdIlluminant.F11.ToString();

        public MetamerismParameters(string metamerismLight1, string metamerismLight2, string colorInconstancyLight1, string colorInconstancyLight2)
        {
            this.metamerismLight1 = metamerismLight1;
            this.metamerismLight2 = metamerismLight2;
            this.colorInconstancyLight1 = colorInconstancyLight1;
            this.colorInconstancyLight2 = colorInconstancyLight2;
        }

        /// <summary>
        /// Copies all eight fields, including the computed metamerism and inconstancy values, from
        /// another instance. C# allows reading another instance's private fields of the same class.
        /// </summary>
        public void Assign(MetamerismParameters metamerismParams)
		{
	        metamerismLight1 = metamerismParams.metamerismLight1;
			metamerismLight2 = metamerismParams.metamerismLight2;
			metamerism1 = metamerismParams.metamerism1;
			metamerism2 = metamerismParams.metamerism2;

			colorInconstancyLight1 = metamerismParams.colorInconstancyLight1;
			colorInconstancyLight2 = metamerismParams.colorInconstancyLight2;
			colorInconstancy1 = metamerismParams.colorInconstancy1;
			colorInconstancy2 = metamerismParams.colorInconstancy2;
		}

        public double ColorInconstancy1
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return colorInconstancy1; }
            [System.Diagnostics.DebuggerStepThrough]
			set { colorInconstancy1 = value; }
		}

		public double ColorInconstancy2
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return colorInconstancy2; }
            [System.Diagnostics.DebuggerStepThrough]
			set { colorInconstancy2 = value; }
		}

		public string ColorInconstancyLight1
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return colorInconstancyLight1; }
            [System.Diagnostics.DebuggerStepThrough]
			set { colorInconstancyLight1 = value; }
		}

		public string ColorInconstancyLight2
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return colorInconstancyLight2; }
            [System.Diagnostics.DebuggerStepThrough]
			set { colorInconstancyLight2 = value; }
		}

		public double Metamerism1
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return metamerism1; }
            [System.Diagnostics.DebuggerStepThrough]
			set { metamerism1 = value; }
		}

		public double Metamerism2
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return metamerism2; }
            [System.Diagnostics.DebuggerStepThrough]
			set { metamerism2 = value; }
		}

		public string MetamerismLight1
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return metamerismLight1; }
            [System.Diagnostics.DebuggerStepThrough]
			set { metamerismLight1 = value; }
		}

		public string MetamerismLight2
		{
            [System.Diagnostics.DebuggerStepThrough]
			get { return metamerismLight2; }
            [System.Diagnostics.DebuggerStepThrough]
			set { metamerismLight2 = value; }
		}
	}

    public class SpectrumCollectionImpl : ISpectrumCollection
    {

        private readonly SampleImpl sample;
        private readonly SampleDS.Sample_SpectrumRow sampleSpectrumRow;
        /// <summary>
        /// Compared against SAMPLE in the Spectrum getter to choose where each spectrum OID is read
        /// from.
        /// </summary>
        private readonly SPECTRUM_SEQUENCE overWhiteBlackIndicator;

        public SpectrumCollectionImpl(SampleImpl sample, SampleDS.Sample_SpectrumRow sampleSpectrumRow, SPECTRUM_SEQUENCE spectrumIndicator)
        {
            this.sample = sample;
            this.sampleSpectrumRow = sampleSpectrumRow;
            overWhiteBlackIndicator = spectrumIndicator;
        }

        /// <summary>
        /// Returns the sample's SampleBO dataset, not a copy made here.
        /// </summary>
        public SampleDS SampleDs => sample.SampleBO;

        /// <summary>
        /// Built anew on each get: new SpectrumImpl objects are created every time, and nothing is
        /// cached between calls.
        /// </summary>
        public IList<ISpectrumLegacy> Spectrum
        {
            get
            {
                SampleDS.SpectrumRow[] spectrumRows = sampleSpectrumRow.GetSpectrumRows();
                var spectrumSoltedList = new SortedList<double, ISpectrumLegacy>(spectrumRows.Length);
                foreach (var spectrumRow in spectrumRows)
                {
                    Guid spectrumOID = Guid.Empty;

                    // The cast through int yields SAMPLE itself. In that case the row's own OID is
                    // used; otherwise the first child spectrum row supplies it, and a row with no
                    // children is skipped because the OID stays Guid.Empty.
                    if (overWhiteBlackIndicator == (SPECTRUM_SEQUENCE)((int)SPECTRUM_SEQUENCE.SAMPLE))
                    {
                        spectrumOID = spectrumRow.Spectrum_OID;
                    }
                    else
                    {
                        var spectrumRows1 = spectrumRow.GetSpectrumRows();
                        if (spectrumRows1.Length != 0)
                        {
                            spectrumOID = spectrumRows1[0].Spectrum_OID;
                        }
                    }
                    if (spectrumOID != Guid.Empty)
                    {
                        var spectrum = new SpectrumImpl(sample, spectrumOID);
                        // Angle strings that do not parse fall back to 0.0, so such a spectrum
                        // sorts as if measured at angle 0.
                        if (!double.TryParse(spectrum.IlluminationAngle, out double illuminationAngle))
                            illuminationAngle = 0.0;
                        if (!double.TryParse(spectrum.DetectionAngle, out double detectionAngle))
                            detectionAngle = 0.0;

                        // Sort key combining sequence, illumination angle and detection angle. For
                        // example, sequence 2, illumination 45 and detection 15 give 2,000,000 +
                        // 45,000 + 15 = 2,045,015. The order is sequence first and then angles
                        // only while detection stays below 1000 and illumination*1000+detection
                        // stays below 1,000,000.
                        double key = (spectrum.Sequence * 1000000) + (illuminationAngle * 1000.0) + detectionAngle;

                        // A later spectrum whose key matches an earlier one is dropped, so the
                        // first one in row order is kept.
                        if (!spectrumSoltedList.ContainsKey(key))
                            spectrumSoltedList.Add(key, spectrum);
                    }
                }
                return spectrumSoltedList.Values;
            }
        }

        public IEnumerator<ISpectrumLegacy> SpectrumEnum => Spectrum.GetEnumerator();

        /// <summary>
        /// Returns the first spectrum whose Sequence matches. With no match, it returns null when
        /// there are two or more spectra; with exactly one spectrum it returns that one; with none
        /// it returns null. For example, a single spectrum with sequence 0 asked for sequence 1 is
        /// still returned.
        /// </summary>
        public ISpectrumLegacy GetSpectrum(int sequence)
        {
            IEnumerator<ISpectrumLegacy> enumerator = SpectrumEnum;
            ISpectrumLegacy lastSpectrum = null;
            int spectrumCount = 0;
            while (enumerator.MoveNext())
            {
                ISpectrumLegacy i = enumerator.Current;
                if (i.Sequence == sequence)
                {
                    return i;
                }
                lastSpectrum = i;
                spectrumCount++;
            }

            if (spectrumCount > 1) { return null; }
            else { return lastSpectrum; }
        }

        public ColorCoordinateDS ColorCoordinate => GetColorCoordinate(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);

        /// <summary>
        /// Merges each spectrum's ColorCoordinate table into one new dataset, spectrum by spectrum
        /// in key order.
        /// </summary>
        public ColorCoordinateDS GetColorCoordinate(ICoordCalcCondition coordCalcCondition)
        {
            var coordDS = new ColorCoordinateDS();

            IEnumerator<ISpectrumLegacy> enumerator = SpectrumEnum;

            while (enumerator.MoveNext())
            {
                ISpectrumLegacy i = enumerator.Current;
                var tmpDS = i.GetColorCoordinate(coordCalcCondition);
                coordDS.ColorCoordinate.Merge(tmpDS.ColorCoordinate);
            }
            return coordDS;
        }

        /// <summary>
        /// Uses the default calculation condition through GetColorCoordinateList().
        /// </summary>
        public string ColorPreview => SpectrumConverterDS.GetColorPreview(GetColorCoordinateList());

        public string GetColorPreview(ICoordCalcCondition coordCalcCondition)
        {
            return SpectrumConverterDS.GetColorPreview(GetColorCoordinateList(coordCalcCondition));
        }
        public string SampleName => sample.Name;
        public Guid SampleOid => sample.OID;

        public IList<IColorCoordinateLegacy> GetColorCoordinateList()
        {
            return GetColorCoordinateList(CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND);
        }

        /// <summary>
        /// Produces one coordinate per spectrum, in key order, each at the default color depth
        /// level.
        /// </summary>
        public IList<IColorCoordinateLegacy> GetColorCoordinateList(ICoordCalcCondition coordCalcCondition)
        {
            IEnumerator<ISpectrumLegacy> enumerator = SpectrumEnum;
            IList<IColorCoordinateLegacy> colorCoordinateList = new List<IColorCoordinateLegacy>();
            while (enumerator.MoveNext())
            {
                ISpectrumLegacy spectrum = enumerator.Current;
                var colorCoordinate = spectrum.GetIColorCoordinate(coordCalcCondition, ColorDepthLevel.DEFAULT);
                colorCoordinateList.Add(colorCoordinate);
            }
            return colorCoordinateList;
        }
    }
}

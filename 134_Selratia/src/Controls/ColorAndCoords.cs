/*
 * Keeps the color data of one sample for one calculation condition: its first default spectrum
 * measurement, the color preview of that measurement's over-white or over-black spectrum, and the
 * color coordinate row for the same backing. Everything is computed once in the constructor and
 * exposed read-only. Validity depends only on whether a coordinate row was returned.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using System.Collections.Generic;

namespace Selratia.Controls
{
    public class ColorAndCoords
    {
        private readonly string colorPreview;
        private readonly ColorCoordinateDS.ColorCoordinateRow coordinateRow;

        private readonly bool valid;

        private readonly ICoordCalcCondition coordCalcCondition;

        private readonly ISample sample;

        private readonly ISpectrumMeas spectrumMeas;

        /// <summary>
        /// Uses the over-white backing by default.
        /// </summary>
        public ColorAndCoords(ISample sample, ICoordCalcCondition myICoordCalcCondition)
            : this(sample, myICoordCalcCondition, true)
        { }

        public ColorAndCoords(ISample sample, ICoordCalcCondition myCoordCalcCondition, bool overWhite)
        {
            coordCalcCondition = myCoordCalcCondition;
            this.sample = sample;
            // Only the first measurement yielded by the default enumerator is kept, and MoveNext
            // must run before Current is read.
            IEnumerator<ISpectrumMeas> spectrumMeasEnum = sample.SpectrumMeasCollection.DefaultSpectrumMeasEnum;
            spectrumMeasEnum.MoveNext();
            this.spectrumMeas = spectrumMeasEnum.Current;
            // The same overWhite flag picks the spectrum for the preview and is passed to the
            // coordinate lookup, so both describe the same backing.
            ISpectrumCollection spectrumCollection = overWhite ? 
                spectrumMeas.OverWhiteSpectrum : spectrumMeas.OverBlackSpectrum;
            colorPreview = spectrumCollection.GetColorPreview(coordCalcCondition);
            coordinateRow = ColormatchShadePreview.GetColorCoordinates(
                sample,
                coordCalcCondition,
                overWhite);

            // If no row comes back, valid keeps its default of false, but the preview string is
            // still set.
            if (coordinateRow != null)
            {
                valid = true;
            }
        }

        public bool IsValid
        {
            get
            {
                return valid;
            }
        }

        public string ColorPreview
        {
            get
            {
                return colorPreview;
            }
        }

        public ColorCoordinateDS.ColorCoordinateRow CoordinateRow
        {
            get
            {
                return coordinateRow;
            }
        }

        public ICoordCalcCondition CoordCalcCondition
        {
            get
            {
                return coordCalcCondition;
            }
        }

        public ISample Sample
        {
            get
            {
                return sample;
            }
        }

        public ISpectrumMeas SpectrumMeas
        {
            get
            {
                return spectrumMeas;
            }
        }
    }
}

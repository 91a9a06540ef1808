/*
 * Keeps a named spectrum's y-values, with an optional folder and a Guid, alongside a display Color
 * derived from those values. The y-values are assigned only by the constructors and the YValues
 * setter, and each of them then calls CalculateColor. Color is the first colour coordinate's RGB,
 * computed with default descriptor and calculation conditions.
 */
using Selratia.Biz.Datasets;
using Selratia.Colorimetry;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Framework.SequentialGuids;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using System.Drawing;
using static Selratia.Biz.Datasets.SimulationConfigDS;

namespace Simulator
{
    internal class SimpleSpectrum
    {
        private double[] yValues;

        /// <summary>
        /// The name-and-values constructors chain here through this() to get a new sequential Guid.
        /// </summary>
        public SimpleSpectrum()
        {
            Guid = SequentialGuidCreator.NewGuid();
        }
        public SimpleSpectrum(string name, double[] yValues)
        :this()
        {
            Name = name;
            this.yValues = yValues;
            CalculateColor();
        }

        public SimpleSpectrum(string name, string folder, double[] yValues)
        : this()
        {
            Name = name;
            Folder = folder;
            this.yValues = yValues;
            CalculateColor();
        }

        /// <summary>
        /// This constructor does not chain to this(), so Guid is the stored row's Id and Folder
        /// stays null.
        /// </summary>
        public SimpleSpectrum(SpectrumHistoryRow spectrumHistoryRow)
        {
            Guid = spectrumHistoryRow.Id;
            Name = spectrumHistoryRow.Name;
            yValues = SpectrumEncryptDecrypt.SpectrumStringToArray(spectrumHistoryRow.YValues);
            CalculateColor();
        }

        private void CalculateColor()
        {
            // Null or empty values skip the colour calculation and give white.
            if (yValues == null || yValues.Length == 0)
            {
                Color = Color.White;
                return;
            }

            var colorCoordinateDs = ColorCoordinateEx.GetColorCoordinateDs(
                    yValues,
                    SpectrumDescriptorImpl.DEFAULT_NO_GLOSS,
                    CoordCalcConditionImpl.DEFAULT_COORD_CALC_COND,
                    BandpassCorrectedState.NotCalculated);

            Color = Color.FromArgb(
                    colorCoordinateDs.ColorCoordinate[0].R,
                    colorCoordinateDs.ColorCoordinate[0].G,
                    colorCoordinateDs.ColorCoordinate[0].B
                );
        }
        public Guid Guid { get; }
        public string Name { get; set; }
        public string Folder { get; set; }
        /// <summary>
        /// A directly assigned Color is replaced the next time YValues is set.
        /// </summary>
        public Color Color { get; set; }

        public double[] YValues
        {
            get => yValues;
            // Only assigning a new array recomputes Color; changing elements in place does not.
            set
            {
                yValues = value;
                CalculateColor();
            }
        }
    }
}

/*
 * Static helpers that read spectrum datasets. They find the spectrum format of a condition row,
 * build a comma-separated colour preview from RGB rows, parse the stored X and remission data
 * strings into double arrays, and pick a gloss result for a spectrum. The row overload of
 * GetSpectrumFormat copies the row into a fresh SpectrumConditionsDS, so both format paths end up
 * reading row 0 of a dataset. The data methods choose a parse format from the condition row's
 * ValuesCount before converting the string. The Gloss overloads narrow a row or a sequence number
 * down to an OverwhiteSpectrum handed to GlossComputer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Biz.Interfaces;
using Selratia.Domain;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Computation.SpectrumCalc;


namespace Selratia.Utils.Converters
{
    public class SpectrumConverterDS
    {
        /// <summary>
        /// Získá typ spektra ze spektrálních parametrů uloženě v datasetu spectrumConditionsDS.
        /// </summary>
        /// <param name="spectrumConditionsRow">Parametry spektra v datasetu.</param>
        /// <returns>Typ spektra.</returns>
        public static SpectrumFormat GetSpectrumFormat(ISpectrumConditionsRow spectrumConditionsRow)
        {
            // ImportRow copies the row, so the caller's dataset is left unchanged and the copy
            // becomes the row 0 that GetSpectrumFormatEnum reads.
            SpectrumConditionsDS tempCondDs = new SpectrumConditionsDS();
            tempCondDs.SpectrumConditions.ImportRow(spectrumConditionsRow.DataRow);
            return GetSpectrumFormat(tempCondDs);
        }

        /// <summary>
        /// Získá typ spektra ze spektrálních parametrů uloženě v datasetu spectrumConditionsDS.
        /// </summary>
        /// <param name="spectrumConditions">Parametry spektra v datasetu.</param>
        /// <returns>Typ spektra.</returns>
        public static SpectrumFormat GetSpectrumFormat(SpectrumConditionsDS spectrumConditions)
        {
            // GetSpectrumFormatEnum already returns a SpectrumFormat; that value is passed through
            // SpectrumFormat.GetSpectrumFormat before being returned.
            return Selratia.Spectrometer.Abstractions.Constants.SpectrumFormat.GetSpectrumFormat(GetSpectrumFormatEnum(spectrumConditions));
        }

        /// <summary>
        /// Get the color preview string from color coordinate ds.
        /// </summary>
        /// <param name="ccd"></param>
        /// <returns></returns>
        public static string GetColorPreview(ColorCoordinateDS ccd)
        {
            // Twelve characters per row fit the longest int text, eleven characters as in
            // -2147483648, plus its comma.
            StringBuilder renderedColors = new StringBuilder(12 * ccd.ColorCoordinate.Count);
            foreach (ColorCoordinateDS.ColorCoordinateRow colorCoordinateRow in ccd.ColorCoordinate)
            {
                // Negative channels are clamped to 0. Values above 255 are not clamped, and
                // Color.FromArgb throws ArgumentException for them.
                int r = Math.Max(0,colorCoordinateRow.R);
                int g = Math.Max(0,colorCoordinateRow.G);
                int b = Math.Max(0,colorCoordinateRow.B);
                // FromArgb with three arguments sets alpha to 255, so ToArgb gives a negative int:
                // r=255, g=0, b=0 gives 0xFFFF0000, written as -65536. Invariant culture keeps the
                // number format the same on every machine.
                renderedColors.Append(Color.FromArgb(r, g, b).ToArgb().ToString(CultureInfo.InvariantCulture)).Append(",");
            }
            // Only the trailing comma is removed; an empty table gives an empty string.
            return renderedColors.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Produces the same comma-separated ARGB list from a list of items, skips items whose
        /// ColorCoordinateRow is null, and formats each number with the current culture.
        /// </summary>
        public static string GetColorPreview(IList<IColorCoordinateLegacy> ccList)
        {
            StringBuilder renderedColors = new StringBuilder(12 * ccList.Count);
            foreach (IColorCoordinateLegacy colorCoordinateLegacy in ccList)
            {
                if (colorCoordinateLegacy.ColorCoordinateRow != null)
                {
                    int r = Math.Max(0, colorCoordinateLegacy.ColorCoordinateRow.R);
                    int g = Math.Max(0, colorCoordinateLegacy.ColorCoordinateRow.G);
                    int b = Math.Max(0, colorCoordinateLegacy.ColorCoordinateRow.B);
                    renderedColors.Append(Color.FromArgb(r, g, b).ToArgb().ToString()).Append(",");
                }
            }
            return renderedColors.ToString().TrimEnd(',');
        }

        public static SpectrumFormat GetSpectrumFormatEnum(SpectrumConditionsDS spectrumConditions)
        {
            // Only the first condition row is read. The dataset must hold at least one row, and
            // that row must implement IReadonlyCommonSpectrumCondition, or the index or the cast
            // throws.
            return ((IReadonlyCommonSpectrumCondition)spectrumConditions.SpectrumConditions[0]).GetSpectrumFormat();
        }

        /// <summary>
        /// Extracts a remission data from a SpectrumRow in a dataset and converts it to a double array.
        /// </summary>
        /// <param name="spectrumDs">spectrum dataset</param>
        /// <param name="spectrumSequence">sequence of spectrums</param>
        /// <returns>Remission data converted to a double array or null (if spectrumSequence not in a dataset).</returns>
        public static double[] GetRemissionData(SpectrumDS spectrumDs, int spectrumSequence)
        {
            double[] values = null;
            foreach (SpectrumDS.SpectrumRow spectrumRow in spectrumDs.Spectrum)
            {
                // Deleted rows are tested before Sequence is read, because a deleted DataRow
                // throws on field access. The first live row with a matching sequence wins, and
                // null is returned when none matches.
                if (spectrumRow.RowState != DataRowState.Deleted && spectrumRow.Sequence == spectrumSequence)
                {
                    values = GetRemissionData(spectrumRow);
                    break;
                }
            }
            return values;
        }

        /// <summary>
        /// Extracts a remission data from SpectrumRow and converts them to double array.
        /// </summary>
        /// <param name="spectrumRow"></param>
        /// <returns></returns>
        public static double[] GetRemissionData(SpectrumDS.SpectrumRow spectrumRow)
        {
            // ValuesCount of the linked condition row chooses the format that
            // SpectrumStringToArray uses to split the YData string.
            return SpectrumHelper.SpectrumStringToArray(SpectrumHelper.GetSpectrumFormat(spectrumRow.SpectrumConditionsRow.ValuesCount), spectrumRow.YData);
        }

        public static double[] GetXData(SpectrumDS spectrumDs, int rowIndex)
        {
            // rowIndex is a position in the Spectrum table, not a Sequence, and deleted rows are
            // not skipped here.
            return SpectrumHelper.SpectrumStringToArray(SpectrumHelper.GetSpectrumFormat(spectrumDs.Spectrum[rowIndex].SpectrumConditionsRow.ValuesCount),
                spectrumDs.Spectrum[rowIndex].XData);
        }

        public static bool Gloss(SampleDS.SpectrumRow spectrumRow)
        {
            // Geometry and Specular come from the condition row linked to this spectrum row.
            string geometry = spectrumRow.SpectrumConditionsRow.Geometry;
            string specular = spectrumRow.SpectrumConditionsRow.Specular;
            return (Gloss(geometry, specular, spectrumRow));
        }

        public static bool Gloss(string geometry, string specularType, object spectrumRowOrSequence)
        {
            // The geometry text is turned into a GeometryType before the shared overload runs.
            return (Gloss(GeometryType.GetGeometryType(geometry), specularType, spectrumRowOrSequence));
        }

        public static bool Gloss(GeometryType geometryType, string specularType, object spectrumRowOrSequence)
        {
            // Only Sequence is filled in on this new object before it goes to GlossComputer.
            Spectrum overwhiteSpectrum = new OverwhiteSpectrum();
            // A live SampleDS or SpectrumDS row supplies its Sequence, and a live DataRow of
            // another type leaves Sequence as the new object set it. A deleted row, like any value
            // that is neither a DataRow nor an int, falls to the else, so GlossComputer receives
            // null.
            if (spectrumRowOrSequence is DataRow && ((DataRow)spectrumRowOrSequence).RowState != DataRowState.Deleted)
            {
                if (spectrumRowOrSequence is SampleDS.SpectrumRow)
                    overwhiteSpectrum.Sequence = ((SampleDS.SpectrumRow)spectrumRowOrSequence).Sequence;
                else if (spectrumRowOrSequence is SpectrumDS.SpectrumRow)
                    overwhiteSpectrum.Sequence = ((SpectrumDS.SpectrumRow)spectrumRowOrSequence).Sequence;
            }
            else if (spectrumRowOrSequence is int)
            {
                // A boxed int is used directly as the sequence, so passing 3 gives Sequence 3.
                overwhiteSpectrum.Sequence = (int)spectrumRowOrSequence;
            }
            else
                overwhiteSpectrum = null;
            return GlossComputer.Gloss(geometryType, specularType, overwhiteSpectrum);
        }
    }
}

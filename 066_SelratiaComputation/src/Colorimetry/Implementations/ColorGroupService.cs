/*
 * Sorts colours into ColorGroup buckets by lightness, chroma and hue, and finds the most common
 * bucket across a set of calibration spectra. GetColorGroup turns a spectrum into XYZxy under the
 * global light from the coordinate calculator, then into LCh with that light's white point, and
 * classifies the result with ColorGroupFromLChSimple. The guessing method tallies those groups per
 * spectrum and returns the most frequent one along with all counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Computation.Colorimetry.Implementations
{
    public class ColorGroupService : IColorGroupService
    {
        private readonly IColibriLoggerSingleton log;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        public ColorGroupService(IColorCoordinateCalculator colorCoordinateCalculator, IColibriLoggerSingleton log)
        {
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.log = log;
        }
        /// <summary>
        /// Chroma is tested first, so any c up to 10 counts as neutral whatever the hue. Other
        /// colours fall into hue ranges whose upper bounds are inclusive. For h=45, c=15 gives
        /// DarkRedYellow and c=25 gives DeepRedYellow. A NaN hue with chroma above 10 matches no
        /// branch and returns None.
        /// </summary>
        public ColorGroup ColorGroupFromLChSimple(double l, double c, double h)
        {
            ColorGroup colorGroup = ColorGroup.None;

            // Exactly c=10 counts as neutral, and exactly l=50 goes to Low.
            if (c <= 10) //Neutrals
            {
                colorGroup = l > 50 ? ColorGroup.High : ColorGroup.Low;
            }

            else if ((h > 327.6) || (h <= 41.4))                    //Reds and Yellows
            {
                colorGroup = c < 20 ? ColorGroup.DarkRedYellow : ColorGroup.StandardRedYellow;
            }
            else if ((h > 41.4) && (h <= 68.4))                        //Reds and Yellows
            {
                colorGroup = c < 20 ? ColorGroup.DarkRedYellow : ColorGroup.DeepRedYellow;
            }
            else if ((h > 68.4) && (h <= 119.0))                    //Yellow-green, orange and brown
            {
                colorGroup = ColorGroup.YellowGreenOrangeBrown;
            }
            else if ((h > 119) && (h <= 216))                        //                Green
            {
                colorGroup = ColorGroup.Green;
            }
            else if ((h > 216) && (h <= 309.6))                        // Blue
            {
                colorGroup = ColorGroup.Blue;
            }
            else if ((h > 309.6) && (h <= 327.6))                    // Violet
            {
                colorGroup = ColorGroup.Purple;
            }
            return colorGroup;
        }

        public ColorGroup GetColorGroup(Spectrum spectrum)
        {
            var light = colorCoordinateCalculator.GetGlobalLight(spectrum);
            var xyz = colorCoordinateCalculator.XYZxyFromSpectrum(spectrum, light);
            var lch = colorCoordinateCalculator.LabChFromXYZxy(xyz, colorCoordinateCalculator.GetWhitePoint(light));
            var cg = ColorGroupFromLChSimple(lch.L, lch.C, lch.h);
            return cg;
        }

        /// <summary>
        /// Counts spectra per group and sorts the counts in descending order. The sort is stable,
        /// so on a tie the group the dictionary enumerates first wins.
        /// </summary>
        public Tuple<ColorGroup, List<KeyValuePair<ColorGroup, int>>> GuessIngredientColorGroupFromCalibrationSampleSpectra(
            IList<Spectrum> spectra)
        {
            var cmBeamFCSDict = new Dictionary<ColorGroup, int>();
            foreach (var spectrum in spectra)
            {
                var cmBeamFCS = GetColorGroup(spectrum);
                if (!cmBeamFCSDict.ContainsKey(cmBeamFCS))
                {
                    cmBeamFCSDict.Add(cmBeamFCS, 1);
                }
                else
                {
                    cmBeamFCSDict[cmBeamFCS] += 1;
                }
            }

            var cmMultList=cmBeamFCSDict.OrderByDescending(i=>i.Value).ToList();
            // Empty input leaves no counts, so the method logs a debug message and returns None
            // with an empty list.
            if (cmMultList.Count > 0)
            {
                var cm = cmMultList[0];
                return new Tuple<ColorGroup, List<KeyValuePair<ColorGroup, int>>>(cm.Key, cmMultList);
            }

            log.Debug("We could not find a ColorGroup!");
            return new Tuple<ColorGroup, List<KeyValuePair<ColorGroup, int>>>(ColorGroup.None, cmMultList);
        }

    }
}

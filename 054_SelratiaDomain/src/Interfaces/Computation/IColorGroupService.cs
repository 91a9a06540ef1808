/*
 * Maps colors to a ColorGroup, either from L, C, h coordinates or from a Spectrum, and guesses an
 * ingredient's group from calibration sample spectra.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;

namespace Selratia.Domain.Interfaces.Computation;

public interface IColorGroupService
{
    ColorGroup ColorGroupFromLChSimple(double l, double c, double h);
    ColorGroup GetColorGroup(Spectrum spectrum);

    Tuple<ColorGroup, List<KeyValuePair<ColorGroup, int>>> GuessIngredientColorGroupFromCalibrationSampleSpectra(
        IList<Spectrum> spectra);
}

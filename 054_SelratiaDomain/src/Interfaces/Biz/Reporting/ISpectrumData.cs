/*
 * Exposes one spectral value per wavelength from 380 to 730 in steps of 10, as 36 fixed read-only
 * properties rather than an array. Each value is nullable, so a missing point is distinct from a
 * measured zero.
 */
namespace Selratia.Domain.Interfaces.Biz.Reporting
{
    public interface ISpectrumData
    {
        /// <summary>
        /// Lowest point; extending the range means adding properties here and in every implementer.
        /// </summary>
        double? Wavelength380 { get; }
        double? Wavelength390 { get; }
        double? Wavelength400 { get; }
        double? Wavelength410 { get; }
        double? Wavelength420 { get; }
        double? Wavelength430 { get; }
        double? Wavelength440 { get; }
        double? Wavelength450 { get; }
        double? Wavelength460 { get; }
        double? Wavelength470 { get; }
        double? Wavelength480 { get; }
        double? Wavelength490 { get; }
        double? Wavelength500 { get; }
        double? Wavelength510 { get; }
        double? Wavelength520 { get; }
        double? Wavelength530 { get; }
        double? Wavelength540 { get; }
        double? Wavelength550 { get; }
        double? Wavelength560 { get; }
        double? Wavelength570 { get; }
        double? Wavelength580 { get; }
        double? Wavelength590 { get; }
        double? Wavelength600 { get; }
        double? Wavelength610 { get; }
        double? Wavelength620 { get; }
        double? Wavelength630 { get; }
        double? Wavelength640 { get; }
        double? Wavelength650 { get; }
        double? Wavelength660 { get; }
        double? Wavelength670 { get; }
        double? Wavelength680 { get; }
        double? Wavelength690 { get; }
        double? Wavelength700 { get; }
        double? Wavelength710 { get; }
        double? Wavelength720 { get; }
        /// <summary>
        /// Highest of the 36 points; counting from Wavelength380 at position 0, position i is 380 +
        /// 10 * i, so position 12 is Wavelength500.
        /// </summary>
        double? Wavelength730 { get; }
    }
}

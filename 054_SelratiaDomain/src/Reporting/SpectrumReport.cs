/*
 * Spreads a spectrum array over fixed wavelength properties at 10 nm spacing from 380 to 730 nm
 * for reporting. The constructor picks a start wavelength and a step from the array length. It
 * then walks the array, writing each value into the property for the current wavelength and
 * advancing by the step. Any property that receives no value stays null.
 */
namespace Selratia.Domain.Reporting;

public class SpectrumReport : Interfaces.Biz.Reporting.ISpectrumData
{
    /// <summary>
    /// All 36 slots start as null. As get-only auto-properties, they can only be filled inside the
    /// constructor.
    /// </summary>
    public double? Wavelength380 { get; } = null;
    public double? Wavelength390 { get; } = null;
    public double? Wavelength400 { get; } = null;
    public double? Wavelength410 { get; } = null;
    public double? Wavelength420 { get; } = null;
    public double? Wavelength430 { get; } = null;
    public double? Wavelength440 { get; } = null;
    public double? Wavelength450 { get; } = null;
    public double? Wavelength460 { get; } = null;
    public double? Wavelength470 { get; } = null;
    public double? Wavelength480 { get; } = null;
    public double? Wavelength490 { get; } = null;
    public double? Wavelength500 { get; } = null;
    public double? Wavelength510 { get; } = null;
    public double? Wavelength520 { get; } = null;
    public double? Wavelength530 { get; } = null;
    public double? Wavelength540 { get; } = null;
    public double? Wavelength550 { get; } = null;
    public double? Wavelength560 { get; } = null;
    public double? Wavelength570 { get; } = null;
    public double? Wavelength580 { get; } = null;
    public double? Wavelength590 { get; } = null;
    public double? Wavelength600 { get; } = null;
    public double? Wavelength610 { get; } = null;
    public double? Wavelength620 { get; } = null;
    public double? Wavelength630 { get; } = null;
    public double? Wavelength640 { get; } = null;
    public double? Wavelength650 { get; } = null;
    public double? Wavelength660 { get; } = null;
    public double? Wavelength670 { get; } = null;
    public double? Wavelength680 { get; } = null;
    public double? Wavelength690 { get; } = null;
    public double? Wavelength700 { get; } = null;
    public double? Wavelength710 { get; } = null;
    public double? Wavelength720 { get; } = null;
    public double? Wavelength730 { get; } = null;

    public SpectrumReport(double[] spectrum)
    {
        // The defaults fit a 36-value array: 380, 390 and so on up to 730 nm. Any other length not
        // matched below also starts at 380 nm with 10 nm steps. An empty array leaves every slot
        // null, and a null array throws at the Length check.
        var wavelength = 380;
        var step = 10;
        // With 31 values the walk starts at 400 nm in 10 nm steps and ends at 700 nm. The 380 and
        // 390 slots and everything above 700 stay null.
        if (spectrum.Length == 31)
        {
            wavelength = 400;
        }
        else if (spectrum.Length == 16)
        {
            // With 16 values the walk starts at 400 nm in 20 nm steps, filling 400, 420 and so on
            // up to 700. The in-between slots such as 410 stay null.
            wavelength = 400;
            step = 20;
        }

        foreach (var value in spectrum)
        {
            // A wavelength past 730 nm matches no case, so its value is dropped. A shorter array
            // simply leaves the upper slots null.
            switch (wavelength)
            {
                case 380: Wavelength380 = value; break;
                case 390: Wavelength390 = value; break;
                case 400: Wavelength400 = value; break;
                case 410: Wavelength410 = value; break;
                case 420: Wavelength420 = value; break;
                case 430: Wavelength430 = value; break;
                case 440: Wavelength440 = value; break;
                case 450: Wavelength450 = value; break;
                case 460: Wavelength460 = value; break;
                case 470: Wavelength470 = value; break;
                case 480: Wavelength480 = value; break;
                case 490: Wavelength490 = value; break;
                case 500: Wavelength500 = value; break;
                case 510: Wavelength510 = value; break;
                case 520: Wavelength520 = value; break;
                case 530: Wavelength530 = value; break;
                case 540: Wavelength540 = value; break;
                case 550: Wavelength550 = value; break;
                case 560: Wavelength560 = value; break;
                case 570: Wavelength570 = value; break;
                case 580: Wavelength580 = value; break;
                case 590: Wavelength590 = value; break;
                case 600: Wavelength600 = value; break;
                case 610: Wavelength610 = value; break;
                case 620: Wavelength620 = value; break;
                case 630: Wavelength630 = value; break;
                case 640: Wavelength640 = value; break;
                case 650: Wavelength650 = value; break;
                case 660: Wavelength660 = value; break;
                case 670: Wavelength670 = value; break;
                case 680: Wavelength680 = value; break;
                case 690: Wavelength690 = value; break;
                case 700: Wavelength700 = value; break;
                case 710: Wavelength710 = value; break;
                case 720: Wavelength720 = value; break;
                case 730: Wavelength730 = value; break;
            }

            // The step is added after every value, including values that matched no case, so each
            // value's position in the array alone decides its wavelength.
            wavelength += step;
        }
    }
}

/*
 * Declares three GetInstance overloads that build an ILight from a spectrum format, an observer,
 * an illuminant and a bandpass state. These can be given as ints and a string, as enums, or as
 * combined format and illuminant-observer values. Paired getters and setters let two double arrays
 * and two illuminant name lists be set and read back.
 */
using Selratia.Domain.Constants;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ILightFactory
{
    ILight GetInstance(int spectrumFormat, int observer, string illuminant, BandpassCorrectedState bandpassCorrected);
    ILight GetInstance(
        int spectrumFormat,
        StdObserver observer,
        StdIlluminant illuminant,
        BandpassCorrectedState bandpassCorrected);

    ILight GetInstance(
        SpectrumFormat spectrumFormat,
        StdIlluminantObserver stdIlluminantObserver,
        BandpassCorrectedState bandpassCorrected);

    void SetUd1(double[] li);

    double[] GetUd1();

    void SetUd2(double[] li);

    double[] GetUd2();

    string[] GetActiveIlluminants();

    void SetActiveIlluminants(string[] newActiveIlluminants);

    string[] GetAllIlluminants();

    void SetAllIlluminants(string[] newAllIlluminants);
}

/*
 * Declares conversion between spectrum strings and double arrays, with overloads for a target
 * SpectrumFormat, one row of a two-dimensional array and an encrypt flag. It also declares
 * string-level encrypt and decrypt calls and replacement of NaN entries with a default value.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Interfaces.Computation;

public interface ISpectrumEncrypter
{
    double[] SpectrumStringToArray(SpectrumFormat targetFormat, string spectrumString);

    double[] SpectrumStringToArray(string spectrumString);

    void MakeNonNaN(double[] doubles, double defValue);

    string DecryptSpectrumString(string spectrumString);

    string SpectrumArrayToString(SpectrumFormat targetFormat, double[] sourceSpectrum);

    string SpectrumArrayToString(double[] values);

    string SpectrumArrayToString(double[,] multiValues, int row);

    string EncryptSpectrumString(string valueString);

    string SpectrumArrayToString(double[] values, bool encrypt);
}

/*
 * Exposes spectrum text conversion and encryption through an injectable interface by forwarding
 * each call to the static SpectrumHelper or SpectrumEncryptDecrypt, and keeps no state of its own.
 * Both string-to-array overloads and the format-aware array-to-string call go to SpectrumHelper.
 * MakeNonNaN, encryption, decryption and the other array-to-string overloads go to
 * SpectrumEncryptDecrypt.
 */
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.SpectrumCalc;

public class SpectrumEncrypter : ISpectrumEncrypter
{
    public double[] SpectrumStringToArray(SpectrumFormat targetFormat, string spectrumString)
    {
        return SpectrumHelper.SpectrumStringToArray(targetFormat, spectrumString);
    }

    /// <summary>
    /// Even without a target format, parsing goes through SpectrumHelper rather than
    /// SpectrumEncryptDecrypt.
    /// </summary>
    public double[] SpectrumStringToArray(string spectrumString)
    {
        return SpectrumHelper.SpectrumStringToArray(spectrumString);
    }

    public void MakeNonNaN(double[] doubles, double defValue)
    {
        SpectrumEncryptDecrypt.MakeNonNaN(doubles, defValue);
    }

    public string DecryptSpectrumString(string spectrumString)
    {
        return SpectrumEncryptDecrypt.DecryptSpectrumString(spectrumString);
    }

    public string SpectrumArrayToString(SpectrumFormat targetFormat, double[] sourceSpectrum)
    {
        return SpectrumHelper.SpectrumArrayToString(targetFormat, sourceSpectrum);
    }

    public string SpectrumArrayToString(double[] values)
    {
        return SpectrumEncryptDecrypt.SpectrumArrayToString(values);
    }

    public string SpectrumArrayToString(double[,] multiValues, int row)
    {
        return SpectrumEncryptDecrypt.SpectrumArrayToString(multiValues, row);
    }

    public string EncryptSpectrumString(string valueString)
    {
        return SpectrumEncryptDecrypt.EncryptSpectrumString(valueString);
    }

    public string SpectrumArrayToString(double[] values, bool encrypt)
    {
        return SpectrumEncryptDecrypt.SpectrumArrayToString(values, encrypt);
    }
}

/*
 * Declares parsing a string of spectral data into a double array.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface ISpectralDataParser
{
    double[] GetDoublesFromString(string data);
}

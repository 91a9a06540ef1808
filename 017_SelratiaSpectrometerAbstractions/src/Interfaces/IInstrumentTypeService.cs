using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Spectrometer.Abstractions.Interfaces
{
    /// <summary>
    /// Finds the instrument type whose name is closest to the given name. The overload with
    /// maxDistance adds an upper bound on how far apart the names may be before a match is
    /// accepted.
    /// </summary>
    public interface IInstrumentTypeService
    {
        
        /// <summary>
        ///     Liefert dem am nächsten liegenden InstrumentType zurück.
        /// </summary>
        /// <param name="name">name</param>
        /// <returns>result</returns>
        InstrumentType GetClosestInstrumentType(string name);
        
        /// <summary>
        ///     Liefert dem am nächsten liegenden InstrumentType zurück.
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="maxDistance">maxDistance</param>
        /// <returns>result</returns>
        InstrumentType GetClosestInstrumentType(string name, int maxDistance);

        /// <summary>
        /// Edit distance between two instrument names after normalising them (alphanumerics
        /// only, lower case); 0 means the names are the same instrument.
        /// </summary>
        int GetMatchPoints(string name1, string name2);
    }
}

using System.IO;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Imports the proposed extended Iso12642 file format (ISO12642-2 or ISO13655). 
    /// For further important format details please consider <see cref="IIso12642Descriptor"/>
    /// </summary>
    public interface IIso12642Importer
    {
        /// <summary>
        /// Imports the proposed extended Iso12642 file format (ISO12642-2 or ISO13655).
        /// </summary>
        /// <param name="stream">stream with data</param>
        /// <returns>Read data</returns>
        IIso12642Descriptor Import(Stream stream);
    }
}

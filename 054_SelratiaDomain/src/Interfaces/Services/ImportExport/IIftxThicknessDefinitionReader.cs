using Selratia.Domain.ImportExport.Iftx;

using System.IO;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Interface for thickness definition import reader.
    /// </summary>
    public interface IIftxThicknessDefinitionReader
    {
        /// <summary>
        /// Read IFTX file from stream and turn into internal C# objects for a ang need thicknesses list, as provided e.g. by ThicknessDefinitionImporter.
        /// </summary>
        /// <param name="stream">data input stream.</param>
        /// <returns>The read iftx file, deserialized from json.</returns>
        InkFormulation Read(Stream stream);
    }
}

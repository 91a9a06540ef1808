using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.ImportExport.Ifsx;

using System.IO;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Ifsx reader service
    /// </summary>
    public interface IIfsxColorantSetReader
    {
        /// <summary>
        /// Reads an Ifsx file and returns an instance of type <see cref="InkFormulation"/>
        /// </summary>
        /// <param name="stream">Stream of ifsx file</param>
        /// <returns>Ifsx data model</returns>
        InkFormulation ReadInkFormulationFromStream(Stream stream);
    }
}

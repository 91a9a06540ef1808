using Selratia.Domain.ImportExport.DalvoLin;

using System.Collections.Generic;
using System.IO;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Converts elbenor ink files. Currently only the excel file format is supported
    /// </summary>
    public interface IDalvoLinConverter
    {
        /// <summary>
        /// Reads an excel file containing elbenor ink recipes
        /// </summary>
        /// <param name="stream">Excel file</param>
        /// <returns>List of recipes</returns>
        List<DalvoLinRecipe> ReadRecipesFromExcelFile(Stream stream);

        /// <summary>
        /// Writes elbenor ink recipes to a csv file
        /// </summary>
        /// <param name="dalvoLinRecipes">Recipes containing job metadata, ingredient information and spectrum data</param>
        /// <param name="stream">Csv file</param>
        /// <param name="delimiter">Delimiter for csv column fields</param>
        void WriteRecipesToCsvFile(List<DalvoLinRecipe> dalvoLinRecipes, Stream stream, string delimiter = ";");
    }
}

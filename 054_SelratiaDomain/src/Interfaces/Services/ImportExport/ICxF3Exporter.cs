using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.Interfaces.Biz.ImportExport;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// CxF3 exporter service
    /// </summary>
    public interface ICxF3Exporter
    {
        /// <summary>
        /// Exports samples to a CxF3 file
        /// </summary>
        /// <param name="cxF3ExportSettings">CxF3 export settings</param>
        /// <param name="samples">Export abstract samples</param>
        /// <param name="tagsCollection">If present, these tags will be assigned inside the standard section.</param>
        /// <param name="slot">Active slot</param>
        /// <param name="preferredInstrumentType">Preferred instrument id if set</param>
        /// <returns>CxF3 XML</returns>
        CxF Samples(CxF3ExportSettings cxF3ExportSettings, IReadOnlyCollection<IExportAbstractSample> samples,
        ICollection<KeyValuePair<string, string>> tagsCollection, IExportSlot slot, IExportInstrumentType preferredInstrumentType);

        /// <summary>
        /// Exports recipes to a CxF3 file
        /// </summary>
        /// <param name="cxF3ExportSettings">CxF3 export settings</param>
        /// <param name="recipes">Export recipes</param>
        /// <param name="tagsCollection">If present, these tags will be assigned inside the standard section.</param>
        /// <returns>CxF3 XML</returns>
        CxF Recipes(CxF3ExportSettings cxF3ExportSettings, IReadOnlyCollection<IExportRecipe> recipes,
        ICollection<KeyValuePair<string, string>> tagsCollection);

        /// <summary>
        /// Exports one recipes and uses the additional base correction recipe to build a CxF3 XML for a correction.
        /// 
        /// The recipe has to contain a base correction recipe containing the base values.
        /// </summary>
        /// <param name="cxF3ExportSettings">CxF3 export settings</param>
        /// <param name="recipes">Export recipe</param>
        /// <param name="tagsCollection">If present, these tags will be assigned inside the standard section.</param>
        /// <returns>CxF3 XML</returns>
        CxF BatchCorrection(CxF3ExportSettings cxF3ExportSettings, IReadOnlyCollection<IExportRecipe> recipes,
        ICollection<KeyValuePair<string, string>> tagsCollection);

        /// <summary>
        /// Exports a color quality object to a CxF3 XML.
        /// </summary>
        /// <param name="cxF3ExportSettings">CxF3 export settings</param>
        /// <param name="colorQuality">Color quality data model</param>
        /// <returns>CxF3 XML</returns>
        CxF ColorQuality(CxF3ExportSettings cxF3ExportSettings, ColorQuality colorQuality);
    }
}

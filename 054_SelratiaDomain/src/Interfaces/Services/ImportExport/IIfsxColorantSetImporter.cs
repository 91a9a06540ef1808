using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.FolderAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.ImportExport.Ifsx;
using Selratia.Domain.Tuples;
using Selratia.Specify.Domain.Models.SampleAggregate;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Ifsx colorant set importer service
    /// </summary>
    public interface IIfsxColorantSetImporter
    {
        /// <summary>
        /// Import standards from Ifsx file depending on a given folder and sample spectrum condition
        /// </summary>
        /// <param name="ifsx">Ifsx file with job tracking and colorant set information</param>
        /// <param name="targetFolder">Target folder for standard</param>
        /// <param name="substrateFolder">Target folder for substrate</param>
        /// <param name="thicknessInMm">Thickness of the substrates in millimeter</param>
        /// <param name="opticalContact">Optical contact</param>
        /// <param name="fallbackSpectrumCondition">Spectrum condition in case the imported one is invalid</param>
        /// <param name="persistDataInDb">Persist data in database as A15 Object</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <returns>List of standard samples including color points and spectral values</returns>
        Task<List<Standard>> ImportStandardsFromIfsxFileAsync(InkFormulation ifsx, Folder targetFolder, Folder substrateFolder, double thicknessInMm, bool opticalContact, SpectrumCondition fallbackSpectrumCondition, bool persistDataInDb = true, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new colorant set or overwrites existing colorant sets of a given Ifsx file.
        /// </summary>
        /// <param name="ifsx">Ifsx file with job tracking and recipe information</param>
        /// <param name="targetFolder">ColorantSet target folder</param>
        /// <param name="substrateFolder">Standard target folder</param>
        /// <param name="colormatchTemplateFolder">ColorMatchTemplate target folder</param>
        /// <param name="fallbackSpectrumCondition">Fallback spectrum condition</param>
        /// <param name="persistDataInDb">Persist the colorant set, optical data and so on</param>
        /// <param name="calculateAllOpticalData">Calculate optical data independent of the existing data</param>
        /// <param name="onlyImportColorantSetWithIndex">Only import a colorant set with a specific index</param>
        /// <param name="colorantSetImportSettingsTuple">User definable colorant set import settings like separator used in the ifsx file</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">CancellationToken in order to cancel the operation</param>
        /// <returns>Updated or created colorant sets</returns>
        Task<IList<ColorantSet>> ImportColorantSetFromIfsxFileAsync(InkFormulation ifsx, Folder targetFolder, Folder substrateFolder, Folder colormatchTemplateFolder, SpectrumCondition fallbackSpectrumCondition, bool persistDataInDb, bool calculateAllOpticalData, int? onlyImportColorantSetWithIndex, ColorantSetImportSettingsTuple colorantSetImportSettingsTuple, IProgress<ProgressInformation>? progress = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Try to get thickness information of an inkFormulation
        /// </summary>
        /// <param name="ifsx">Ifsx file with job tracking and recipe information</param>
        /// <returns>Thickness information</returns>
        Tuple<double, ThicknessUnit> TryGetThicknessInformation(InkFormulation ifsx);

        /// <summary>
        /// Get index and system name of contained colorant set.
        /// </summary>
        /// <param name="inkFormulation">Ifsx file with job tracking and recipe information</param>
        /// <returns>Index and system name of each contained colorant set</returns>
        Dictionary<int, string> GetIndexAndNameOfColorantSets(InkFormulation inkFormulation);

        /// <summary>
        /// Tells whether the ifsx data carries a viscosity calibration.
        /// </summary>
        bool HasViscosityCalibration(InkFormulation ifsx);

        /// <summary>
        /// Reads the sub-industry from the ifsx data. The Try prefix marks that the value may be
        /// missing.
        /// </summary>
        SubIndustryTypeSafe TryGetSubIndustry(InkFormulation ifsx);

        /// <summary>
        /// Sample viscosity from the ifsx data, or null when the file gives none.
        /// </summary>
        double? TryGetSampleViscosity(InkFormulation ifsx);

        /// <summary>
        /// Reads spectrum conditions and returns fallbackSpectrumCondition when the file's value is
        /// missing or invalid.
        /// </summary>
        SpectrumCondition TryGetSpectrumConditions(InkFormulation ifsx, SpectrumCondition fallbackSpectrumCondition);
    }
}

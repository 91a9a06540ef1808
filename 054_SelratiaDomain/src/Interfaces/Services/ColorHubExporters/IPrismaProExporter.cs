using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Framework.Enum;

namespace Selratia.Domain.Interfaces.Services.ColorHubExporters
{
    /// <summary>
    /// Unit type written to PRISMAPRO output; the StringValue attribute holds the text written to
    /// the file, not the member name.
    /// </summary>
    public enum UnitSpecificationType
    {
        /// <summary>
        /// LT
        /// </summary>
        [StringValue("LT")]
        LT,

        /// <summary>
        /// Kilogram
        /// </summary>
        [StringValue("KG")]
        KG
    }
    /// <summary>
    /// Unit name for PRISMAPRO export; the written text comes from StringValue, so LITER is written
    /// as "Liter" and GRAM as "gram".
    /// </summary>
    public enum UnitSpecificationName
    {
        /// <summary>
        /// ml
        /// </summary>
        [StringValue("ml")]
        ML,

        /// <summary>
        /// l
        /// </summary>
        [StringValue("Liter")]
        LITER,

        /// <summary>
        /// kg
        /// </summary>
        [StringValue("kg")]
        KG,

        /// <summary>
        /// Gramm
        /// </summary>
        [StringValue("gram")]
        GRAM,

        /// <summary>
        /// Shots
        /// </summary>
        [StringValue("Shots")]
        SHOTS,

        /// <summary>
        /// Other
        /// </summary>
        [StringValue("OTHER")]
        OTHER,

        // PRISMAPRO export targets
        PrismaPro, PrismaPro1Gallon, PrismaPro2_5Liter, Selvera, SelveraFormulaMixingMachine,
    }

    /// <summary>
    /// Specific Exporter for PRISMAPRO format
    /// </summary>
    public interface IPrismaProExporter
    {
        /// <summary>
        /// Export recipes to PRISMAPRO ASCII File
        /// </summary>
        /// <param name="recipeFolderOids">recipe Folder Oids</param>
        /// <param name="canFolderOids">can Folder Oids</param>
        /// <param name="prismaProFileStream">Output File StreamWriter</param>
        /// <param name="rejectedRecipesStream">RejectedRecipes Stream</param>
        /// <param name="unitSpecificationName">Unit Specification Name</param>
        /// <param name="unitSpecificationType">Unit Specification Type</param>
        /// <param name="ratio">Prisma Pro Product to Recipe Ratio / Factor</param>
        /// <param name="minimalDosageAmount">Minimal Dosage Factor</param>
        /// <param name="progress">Progress Display</param>
        /// <param name="cancellationToken">Cancellation Token</param>
        /// <param name="folderIgnorePrefix">Folder Ignore Prefix</param>
        /// <returns>Count of Recipes exported and Count of Recipes rejected</returns>
        Task<Tuple<int, int>> ExportRecipes(IList<Guid> recipeFolderOids, IList<Guid> canFolderOids, StreamWriter prismaProFileStream, Stream? rejectedRecipesStream, UnitSpecificationName unitSpecificationName, UnitSpecificationType unitSpecificationType, double ratio, double minimalDosageAmount, IProgress<ProgressInformation>? progress, CancellationToken cancellationToken, string folderIgnorePrefix);
    }
}

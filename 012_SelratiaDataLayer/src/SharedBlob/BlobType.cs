/*
 * Describes where each kind of shared blob is stored in the typed datasets: a type label plus the
 * names of its key column and its data column. It also maps a data row to the blob kinds that row
 * carries. Each instance is built once as a static from the columns of a new FolderDS, SampleDS or
 * ResultDS table. The instances are grouped into one list per row kind, and GetBlobTypesFor picks
 * a list by the row's runtime type.
 */
using System.Collections.Generic;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;

namespace Selratia.DataLayer.SharedBlob
{
    public class BlobType
    {
        public readonly string Type;
        public readonly string BlobKey; // the foreign relationship between the owned type and SharedBlob.ID
        public readonly string BlobData;

        /// <summary>
        /// Only the column names are copied out, so the dataset instances the statics create to
        /// reach these columns are not referenced after construction.
        /// </summary>
        private BlobType(string type, DataColumn blobKey, DataColumn blobData)
        {
            Type = type;
            BlobKey = blobKey.ColumnName;
            BlobData = blobData.ColumnName;
        }

        public static BlobType QcJob = new BlobType("QCJob",
            new FolderDS().Folder.SharedBlob_OIDColumn, new FolderDS().Folder.SharedBlobDataColumn);

        public static BlobType Sample = new BlobType("Sample",
            new SampleDS().Sample.SharedBlob_OIDColumn, new SampleDS().Sample.SharedBlobDataColumn);

        public static BlobType SampleFormulationParameters = new BlobType("Sample.FormulationParameters",
            new SampleDS().Sample.FormulationParametersOidColumn, new SampleDS().Sample.FormulationParametersColumn);


        public static BlobType ResultCalculationParameters = new BlobType("Result.CalculationParameters",
            new ResultDS().Result.CalculationParametersOidColumn, new ResultDS().Result.CalculationParametersColumn);

        public static BlobType ResultCombinatoricsParameters = new BlobType("Result.CombinatoricsParameters",
            new ResultDS().Result.CombinatoricsParametersOidColumn,
            new ResultDS().Result.CombinatoricsParametersColumn);

        public static BlobType ResultFormulationParameters = new BlobType("Result.FormulationParameters",
            new ResultDS().Result.FormulationParametersOidColumn,
            new ResultDS().Result.FormulationParametersColumn);

        public static BlobType ResultTemplateData = new BlobType("Result.TemplateData",
            new ResultDS().Result.TemplateDataOidColumn, new ResultDS().Result.TemplateDataColumn);

        public static BlobType ResultExpertSystemParameters =
            new BlobType("Result.ExpertSystemParameters",
                new ResultDS().Result.ExpertSystemParametersOidColumn,
                new ResultDS().Result.ExpertSystemParametersColumn);

        /// <summary>
        /// Static fields initialise in textual order, so these lists must stay below the instances
        /// they contain; if they were moved above them, they would hold nulls.
        /// </summary>
        private static readonly List<BlobType> FolderBlobTypes = new List<BlobType>
        {
            QcJob
        };

        private static readonly List<BlobType> SampleBlobTypes = new List<BlobType>
        {
            Sample,
            SampleFormulationParameters
        };

        private static readonly List<BlobType> ResultBlobTypes = new List<BlobType>
        {
            ResultCalculationParameters,
            ResultCombinatoricsParameters,
            ResultExpertSystemParameters,
            ResultFormulationParameters,
            ResultTemplateData
        };

        /// <summary>
        /// Returns the shared static list itself, not a copy, so a change a caller makes to it
        /// shows up in every later call. A null result means the row has no known blob kinds,
        /// either because its type is not handled or because the folder type does not qualify.
        /// </summary>
        public static IList<BlobType> GetBlobTypesFor(DataRow row)
        {
            if (row is FolderDS.FolderRow)
            {
                var f = row as FolderDS.FolderRow;
                // Only QC job and QC template folders carry a blob; any other folder type falls
                // through to the null return.
                if (f.FolderType == (int) FolderType.QcJob || f.FolderType == (int)FolderType.QcTemplate)
                {
                    return FolderBlobTypes;
                }
            }
            else if (row is SampleDS.SampleRow)
            {
                return SampleBlobTypes;
            }
            else if (row is ResultDS.ResultRow)
            {
                return ResultBlobTypes;
            }

            return null;
        }
    }
}

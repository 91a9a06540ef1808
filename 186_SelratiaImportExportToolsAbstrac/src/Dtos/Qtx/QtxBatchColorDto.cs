/*
 * Extends the QTX color record with the batch's standard color, which the constructor sets to a
 * new default instance so a fresh batch never starts without one.
 */
using Selratia.ImportExportTools.Abstractions;

namespace Selratia.ImportExportTools.Abstractions.Dtos.Qtx
{
    public record QtxBatchColorDto : QtxColorDto
    {
        /// <summary>
        /// Standard color of the batch
        /// </summary>
        public QtxStandardColorDto Standard { get; set; }

        public QtxBatchColorDto()
        {
            Standard = new QtxStandardColorDto();
        }
    }
}

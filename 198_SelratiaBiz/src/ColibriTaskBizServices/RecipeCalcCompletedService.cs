/*
 * Builds recipe calculation completed events and exports them. Create fills a factory-made event
 * with the current UTC time, task ID and status, plus a fresh info object from a second factory.
 * GetStringForClipboard walks the events once and writes every event whose status is not Ok twice.
 * One copy is tab-separated clipboard text and the other is comma-separated file text, each under
 * the same twenty-column header. The file text is then wrapped in a UTF-8 memory stream.
 */
using System.Globalization;
using System.Text;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColibriEvents;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Factory;

namespace Selratia.Biz.ColibriTaskBizServices;

public class RecipeCalcCompletedService : IRecipeCalcCompletedService
{
    private readonly IRecipeCalcCompletedFactory recipeCalcCompletedFactory;
    private readonly IRecipeCalcCompletedInfoFactory recipeCalcCompletedInfoFactory;

    public RecipeCalcCompletedService(
        IRecipeCalcCompletedFactory recipeCalcCompletedFactory,
        IRecipeCalcCompletedInfoFactory recipeCalcCompletedInfoFactory)
    {
        this.recipeCalcCompletedFactory = recipeCalcCompletedFactory;
        this.recipeCalcCompletedInfoFactory = recipeCalcCompletedInfoFactory;
    }

    /// <summary>
    /// Nothing here copies data into the new EventInfo, so its standard, color and counter fields
    /// hold whatever the info factory sets.
    /// </summary>
    public RecipeCalcCompleted Create(
        Guid colibriTaskOid,
        RecipeCalcStatus recipeCalcStatus)
    {
        var recipeCalcCompletedEvent =
            recipeCalcCompletedFactory
                .CreateRecipeCalcCompleted();

        // The time is stamped in UTC at the moment of creation, not taken from the caller.
        recipeCalcCompletedEvent.CreationTime = DateTime.UtcNow;
        recipeCalcCompletedEvent.ColibriTaskOid = colibriTaskOid;
        recipeCalcCompletedEvent.RecipeCalcStatus = recipeCalcStatus;

        recipeCalcCompletedEvent.EventInfo =
            recipeCalcCompletedInfoFactory.CreateRecipeCalcCompletedInfo();
        return recipeCalcCompletedEvent;
    }

    /// <summary>
    /// Item1 holds the clipboard text and Item2 the file stream. With an empty sequence, or when
    /// every event is Ok, both hold only the header row. Because the header is always written
    /// first, fileCsv is never empty, so the stream is always created.
    /// </summary>
    public Tuple<string?, MemoryStream?>
        GetStringForClipboard(
            IEnumerable<RecipeCalcCompleted>
                recipeCalcCompletedEvents)
    {
        var clipBoardCsvBuilder = new StringBuilder();
        var fileCsvBuilder = new StringBuilder();
        // The header quotes the same columns whose values are quoted in the rows: the standard
        // name, creation time, status and the three message texts. Header and rows must line up
        // column for column, so a new column has to be added to all four format strings and both
        // argument lists.
        fileCsvBuilder.AppendFormat("\"{0}\",{1},{2},{3},{4},{5},{6},\"{7}\",{8},\"{9}\",\"{10}\",\"{11}\",\"{12}\",{13},{14},{15},{16},{17},{18},{19}\n",
                                    "StandardName", "L", "A", "B", "C", "H", "StandardOid",
                                    "CreationTime", "ColibriTaskOid",
                                    "RecipeCalcStatus", "WarningMessage", "ErrorMessage",
                                    "ScientificEngineError",
                                    "NumDeltaELimitExceeded", "NumContrastLimitExceeded",
                                    "NumMi1LimitExceeded", "NumMi2LimitExceeded",
                                    "NumCostLimitExceeded",
                                    "NumPigmentLoadLimitExceeded",
                                    "NumPigmentLoadFixExceeded");

        // Same twenty column names and quoting as the file header, separated by tabs instead of
        // commas.
        clipBoardCsvBuilder
            .AppendFormat("\"{0}\"\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t\"{7}\"\t{8}\t\"{9}\"\t\"{10}\"\t\"{11}\"\t\"{12}\"\t{13}\t{14}\t{15}\t{16}\t{17}\t{18}\t{19}\n",
                          "StandardName", "L", "A", "B", "C", "H", "StandardOid",
                          "CreationTime", "ColibriTaskOid",
                          "RecipeCalcStatus", "WarningMessage", "ErrorMessage",
                          "ScientificEngineError",
                          "NumDeltaELimitExceeded", "NumContrastLimitExceeded",
                          "NumMi1LimitExceeded", "NumMi2LimitExceeded",
                          "NumCostLimitExceeded",
                          "NumPigmentLoadLimitExceeded",
                          "NumPigmentLoadFixExceeded");

        foreach (var recipeCalcCompleted in recipeCalcCompletedEvents)
        {
            // Events that finished Ok produce no row in either output.
            if (recipeCalcCompleted.RecipeCalcStatus !=
                RecipeCalcStatus.Ok)
            {
                // Text fields are wrapped in quotes but inner quotes, commas or tabs are not
                // escaped. File numbers use the invariant culture; the creation time and the
                // clipboard numbers use the current culture.
                fileCsvBuilder.AppendFormat(
                    CultureInfo.InvariantCulture,
                    "\"{0}\",{1:0.00},{2:0.00},{3:0.00},{4:0.00},{5:0.00},{6},\"{7}\",{8},\"{9}\",\"{10}\",\"{11}\",\"{12}\",{13},{14},{15},{16},{17},{18},{19}\n",
                    recipeCalcCompleted.EventInfo.StandardName
                                       .ToString(
                                           CultureInfo.InvariantCulture),
                    recipeCalcCompleted.EventInfo.L,
                    recipeCalcCompleted.EventInfo.A,
                    recipeCalcCompleted.EventInfo.B,
                    recipeCalcCompleted.EventInfo.C,
                    recipeCalcCompleted.EventInfo.H,
                    recipeCalcCompleted.EventInfo.StandardOid,
                    recipeCalcCompleted.CreationTime.ToString(CultureInfo.CurrentCulture),
                    recipeCalcCompleted.ColibriTaskOid,
                    recipeCalcCompleted.RecipeCalcStatus.DisplayString,
                    recipeCalcCompleted.EventInfo.WarningMessage,
                    recipeCalcCompleted.EventInfo.ErrorMessage,
                    recipeCalcCompleted.EventInfo.ScientificEngineError,
                    recipeCalcCompleted.EventInfo.NumDeltaELimitExceeded,
                    recipeCalcCompleted.EventInfo.NumContrastLimitExceeded,
                    recipeCalcCompleted.EventInfo.NumMi1LimitExceeded,
                    recipeCalcCompleted.EventInfo.NumMi2LimitExceeded,
                    recipeCalcCompleted.EventInfo.NumCostLimitExceeded,
                    recipeCalcCompleted.EventInfo
                                       .NumPigmentLoadLimitExceeded,
                    recipeCalcCompleted.EventInfo
                                       .NumPigmentLoadFixExceeded);

                // Under a culture with a comma decimal separator, L = 52.3 appears here as 52,30.
                // The tab separator keeps that value in one column, which the comma-separated file
                // row could not do without the invariant culture.
                clipBoardCsvBuilder.AppendFormat(
                    "\"{0}\"\t{1:0.00}\t{2:0.00}\t{3:0.00}\t{4:0.00}\t{5:0.00}\t{6}\t\"{7}\"\t{8}\t\"{9}\"\t\"{10}\"\t\"{11}\"\t\"{12}\"\t{13}\t{14}\t{15}\t{16}\t{17}\t{18}\t{19}\n",
                    recipeCalcCompleted.EventInfo.StandardName
                                       .ToString(
                                           CultureInfo.InvariantCulture),
                    recipeCalcCompleted.EventInfo.L,
                    recipeCalcCompleted.EventInfo.A,
                    recipeCalcCompleted.EventInfo.B,
                    recipeCalcCompleted.EventInfo.C,
                    recipeCalcCompleted.EventInfo.H,
                    recipeCalcCompleted.EventInfo.StandardOid,
                    recipeCalcCompleted.CreationTime,
                    recipeCalcCompleted.ColibriTaskOid,
                    recipeCalcCompleted.RecipeCalcStatus.DisplayString,
                    recipeCalcCompleted.EventInfo.WarningMessage,
                    recipeCalcCompleted.EventInfo.ErrorMessage,
                    recipeCalcCompleted.EventInfo.ScientificEngineError,
                    recipeCalcCompleted.EventInfo.NumDeltaELimitExceeded,
                    recipeCalcCompleted.EventInfo.NumContrastLimitExceeded,
                    recipeCalcCompleted.EventInfo.NumMi1LimitExceeded,
                    recipeCalcCompleted.EventInfo.NumMi2LimitExceeded,
                    recipeCalcCompleted.EventInfo.NumCostLimitExceeded,
                    recipeCalcCompleted.EventInfo
                                       .NumPigmentLoadLimitExceeded,
                    recipeCalcCompleted.EventInfo
                                       .NumPigmentLoadFixExceeded);
            }
        }

        var clipboardCsv = clipBoardCsvBuilder.ToString();
        var fileCsv = fileCsvBuilder.ToString();

        MemoryStream? memoryStream = null;
        if (!string.IsNullOrEmpty(fileCsv))
        {
            // GetBytes adds no byte order mark. The stream starts at position 0 and is not
            // disposed here, so the caller owns it.
            var fileMemoryStream =
                new MemoryStream(
                    Encoding.UTF8.GetBytes(fileCsv));
            memoryStream = fileMemoryStream;
        }

        var tuple =
            new Tuple<string?, MemoryStream?>(
                clipboardCsv, memoryStream);
        return tuple;
    }
}

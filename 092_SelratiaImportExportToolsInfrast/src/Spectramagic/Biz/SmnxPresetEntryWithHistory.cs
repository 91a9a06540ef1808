/*
 * Stores a history count beside a string array that stays null until set; nothing keeps the two
 * equal.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz;

public class SmnxPresetEntryWithHistory
{
    public int CountForPresetEntryHistory { get; set; }
    public string SupplementaryInformationTitle { get; set; }
    public int HistoryStringCount { get; set; }
    public string[] History { get; set; }
    public bool Numerical { get; set; }
}

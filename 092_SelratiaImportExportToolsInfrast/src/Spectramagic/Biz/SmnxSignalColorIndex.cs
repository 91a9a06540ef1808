/*
 * Holds a signal color index count, number and title as plain, unvalidated settable values.
 */
namespace Selratia.ImportExportTools.Infrastructure.Spectramagic.Biz
{
    public class SmnxSignalColorIndex
    {
        public int SignalColorIndexCount { get; set; }
        public int SignalColorIndexNumber { get; set; }
        public string SignalColorIndexTitle { get; set; }
    }
}

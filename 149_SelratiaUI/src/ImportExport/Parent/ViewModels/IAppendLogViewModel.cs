/*
 * Two progress contracts: a log that accepts entries, optionally time-stamped (off by default),
 * that can be cleared and that takes progress updates; and a current item counted against a
 * maximum.
 */
using Selratia.Domain;

namespace Selratia.Ui.ImportExport.Parent.ViewModels
{
    public interface IAppendLogViewModel
    {
        void AppendToLog(string protocolEntry, bool printCurrentTime = false);
        void ClearLog();
        void UpdateProgress(ProgressInformation progressInformation);
    }
    
    public interface IItemStatusLogViewModel
    {
        int CurrentItem { get; set; }
        int MaxNumItems { get; set; }
    }
}

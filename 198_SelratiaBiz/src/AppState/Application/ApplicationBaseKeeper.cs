/*
 * Holds one database connection and a live-edit flag, which code only in this assembly can read
 * and write.
 */
using Selratia.Domain.Interfaces.Persistence;

namespace Selratia.Biz.AppState.Application
{
    public class ApplicationBaseKeeper
    {
        internal IReadonlyColibriDbConnection Connection { get; set; }
        
        internal bool LiveEditModeEnabled { get; set; }
    }
}

/*
 * Abstract common base for targets, breakdowns and measurements; only subclasses can construct it.
 */
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public abstract class Jb5Sample
    {
        protected Jb5Sample()
        {
        }
    }
}

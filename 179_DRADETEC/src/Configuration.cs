using System.Runtime.InteropServices;

namespace DRADETEC
{
    /// <summary>
    /// The dispenser's configuration object, as IDispenser2.GetConfiguration hands it out; the code reads
    /// none of its members.
    /// </summary>
    public interface Configuration
    {
    }
}

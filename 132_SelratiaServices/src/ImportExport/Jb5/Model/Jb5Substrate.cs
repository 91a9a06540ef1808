/*
 * Measurement with a reference counter; trials can point to a substrate through
 * AssociatedSubstrate.
 */
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public class Jb5Substrate : Jb5Measurement
    {
        public int ReferenceCounter;
    }
}

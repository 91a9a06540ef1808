/*
 * Measurement that may point to the substrate associated with it.
 */
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public class Jb5Trial : Jb5Measurement
    {
        public Jb5Substrate AssociatedSubstrate;
    }
}

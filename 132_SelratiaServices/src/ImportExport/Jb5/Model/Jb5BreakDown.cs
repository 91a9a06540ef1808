/*
 * Sample holding a color standard, a sequence number and integer-keyed trials; the trial table is
 * created with each instance and filled in place.
 */
using System.Collections.Generic;
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public class Jb5BreakDown : Jb5Sample
    {
        public string ColorStandard;
        public readonly Dictionary<int, Jb5Trial> Measurements = new Dictionary<int, Jb5Trial>();
        public int Sequence;
    }
}

/*
 * Sample with its own data record and a list of samples of any subtype, created with the target
 * and filled in place.
 */
using System.Collections.Generic;

#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public class Jb5Target : Jb5Sample
    {
        public readonly Jb5SampleData SampleData = new Jb5SampleData();
        public readonly IList<Jb5Sample> Measurements = new List<Jb5Sample>();
    }
}

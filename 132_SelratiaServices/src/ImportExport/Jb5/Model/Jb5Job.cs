/*
 * Holds a job's name, two flags, and its targets, substrates and spectrum conditions; the three
 * lists are created with the job and filled in place, never replaced.
 */
using System.Collections.Generic;

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public class Jb5Job
    {
        public string Name;
        public bool IsPrinting;
        public bool ContainsPantoneLiveSamples;
        public readonly IList<Jb5Target> Targets = new List<Jb5Target>();
        public readonly IList<Jb5Substrate> Substrates = new List<Jb5Substrate>();
        public readonly List<Jb5SpectrumCondition> SpectrumConditions = new List<Jb5SpectrumCondition>();
    }
}

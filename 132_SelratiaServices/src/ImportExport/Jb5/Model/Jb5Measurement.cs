/*
 * Abstract sample with its own data record and a sequence number, the common base of substrates
 * and trials.
 */
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.Model
{
    public abstract class Jb5Measurement : Jb5Sample
    {
        public readonly Jb5SampleData SampleData = new Jb5SampleData();
        public int Sequence;
    }
}

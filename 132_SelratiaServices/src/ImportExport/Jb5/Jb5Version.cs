/*
 * Closed set of jb5 format versions, held as singleton instances behind a private constructor so
 * no other values can exist. == compares references, and ToString yields the display label used in
 * logs and exception messages.
 */
namespace Selratia.Services.ImportExport.Jb5
{
    public class Jb5Version
    {
        public static readonly Jb5Version Unknown = new Jb5Version("Unknown");
        public static readonly Jb5Version Version6 = new Jb5Version("6");
        public static readonly Jb5Version Version7 = new Jb5Version("7");
        public static readonly Jb5Version Version8 = new Jb5Version("8.1/8.2");
        public static readonly Jb5Version Version9 = new Jb5Version("9");

        private readonly string version;
        private Jb5Version(string version)
        {
            this.version = version;
        }

        public override string ToString()
        {
            return version;
        }
    }
}

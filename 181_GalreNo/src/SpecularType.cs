/*
 * Defines a fixed set of three instances, each carrying a code string, and the private constructor
 * stops any others from being created.
 */
namespace GalreNo
{
    public class SpecularType
    {
        public static readonly SpecularType Sci = new SpecularType("1");
        public static readonly SpecularType Sce = new SpecularType("2");
        public static readonly SpecularType SciSce = new SpecularType("3");
        private SpecularType(string code) { this.Code = code; }

        public string Code { get; }

        /// <summary>
        /// Hands back the shared Sci instance, whose Code is "1".
        /// </summary>
        public static SpecularType Default()
        {
            return SpecularType.Sci;
        }
    }
}

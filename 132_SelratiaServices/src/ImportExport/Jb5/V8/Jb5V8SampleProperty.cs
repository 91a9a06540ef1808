/*
 * Immutable name/value pair built from a sample's trailing strings, plus the fixed names that
 * lookups by property name use.
 */
#nullable disable

namespace Selratia.Services.ImportExport.Jb5.V8
{
    public class Jb5V8SampleProperty
    {
        /// <summary>
        /// Lookups compare names exactly, so case and spacing must match the stored name.
        /// </summary>
        public const string SubstratePropertyName = "Substrate";
        public const string ColorStandardPropertyName = "Color Standard";
        public const string TintLevelPropertyName = "Tint Level";


        private readonly string name;
        private readonly string value;


        public string Name => name;
        public string Value => value;


        public Jb5V8SampleProperty(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
    }
}

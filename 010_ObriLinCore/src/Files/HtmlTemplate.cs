using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace ObriLin.Core.Files
{
    /// <summary>
    /// A class that provides information about the html-template that is embedded in the assembly.
    /// </summary>
    public class HtmlTemplate : FileBase, IRamphastosType
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="assembly">The name of the assembly in which the html-file resides as an embedded resource.</param>
        /// <param name="resourceNamespace">The namespace in which the html-file resides.</param>
        /// <param name="file">The name of the html-file.</param>
        [JsonConstructor]
        public HtmlTemplate(string assembly, string resourceNamespace, string file) : base(assembly, resourceNamespace, file) { }

        /// <summary>
        /// This constructor should be used to specify that the css-file is not located in the root directory of the
        /// embedded assembly resources.
        /// </summary>
        /// <param name="assembly">The name fo the assembly in which the html-file resides as an embedded resource.</param>
        /// <param name="file">The name of the html-file.</param>
        public HtmlTemplate(string assembly, string file) : base(assembly, file) { }

        #region ISerializable Members

        /// <summary>
        /// When true, GetResourceString returns an empty string without reading the resource.
        /// </summary>
        public bool DoEmptyString { get; set; }

        public string RamphastosType
        {
            get { return HtmlTemplateIdentifier; }
        }

        /// <summary>
        /// Overrides the base method, so a call through a FileBase reference also writes the type tag.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("RamphastosType", RamphastosType);
            base.GetObjectData(info, context);
        }

        #endregion

        public override string GetResourceString()
        {
            if (DoEmptyString == true)
            {
                return "";
            }

            return RamphastosResourceGetter.GetResourceString(this);
        }

    }
}

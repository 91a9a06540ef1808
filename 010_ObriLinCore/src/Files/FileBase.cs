using System.Runtime.Serialization;

namespace ObriLin.Core.Files
{
    /// <summary>
    /// A base class for ramphastos-files, i.e. css, javaScript, images.
    /// </summary>
    public abstract class FileBase : RamphastosResource
    {
        /// <summary>
        /// Type tags stored under "RamphastosType" by the derived classes so the concrete class can
        /// be picked when reading.
        /// </summary>
        public const string HtmlTemplateIdentifier = "HtmlTemplate";
        public const string CssFileIdentifier = "CssFile";
        public const string JsFileIdentifier = "JsFile";



        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="assembly">The name of the assembly in which the html-file resides as an embedded resource.</param>
        /// <param name="resourceNamespace">The namespace in which the html-file resides.</param>
        /// <param name="file">The name of the html-file.</param>
        protected FileBase(string assembly, string resourceNamespace, string file)
            : base(assembly, resourceNamespace, file)
        {
        }

        /// <summary>
        /// This constructor should be used to specify that the css-file is not located in the root directory of the
        /// embedded assembly resources.
        /// </summary>
        /// <param name="assembly">The name fo the assembly in which the html-file resides as an embedded resource.</param>
        /// <param name="file">The name of the html-file.</param>
        protected FileBase(string assembly, string file)
            : base(assembly, file)
        {
        }



        #region ISerializable Members

        /// <summary>
        /// deserialization constructor.
        /// </summary>
        public FileBase(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion


        /// <summary>
        /// Virtual so a subclass can replace the text, as HtmlTemplate does for its empty mode.
        /// </summary>
        public virtual string GetResourceString()
        {
            return RamphastosResourceGetter.GetResourceString(this);
        }
    }
}
